/*
 * Umbrella held by the parent Player. Each frame, a press of the Umbrela button or Z raises it, if
 * the player may use it and TimerUmbrella is zero. Raising sets isUp and Player.hasUmbrellaUp and
 * makes the circle collider solid. Releasing the input lowers it and turns the collider back into
 * a trigger. The local position is then snapped to one of two fixed offsets.
 */
using UnityEngine;

public class Umbrella: MonoBehaviour, IThing, IInteractive
{
    public string Name { get; set; }

    /// <summary>
    /// These are local offsets from the Player parent, so the umbrella moves with the player.
    /// </summary>
    private Vector3 _UmbrellaAboveHeadPosition = new Vector3(4.75f, 5.79f, 0f);
    private Vector3 _UmbrellaDownPosition = new Vector3(1.96f, -3.14f, 0f);

    public bool isUp = false;
    Player _Player;
    CircleCollider2D _CircleCollider;
    private IInteractive _InteractiveObject;
    GameMaster _GameMaster;

    // Start is called before the first frame update
    void Start()
    {
        Name = "Umbrella";
        // The umbrella must sit directly under a Player, or _Player is null and Update throws.
        _Player = transform.parent.GetComponent<Player>();
        _CircleCollider = GetComponent<CircleCollider2D>();
        _GameMaster = GameObject.FindWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_Player.CanUseUmbrela && _Player.TimerUmbrella == 0
            && (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Umbrela") || Input.GetKeyDown(KeyCode.Z)))
        {
            isUp = true;
            _Player.hasUmbrellaUp = isUp;
            _CircleCollider.isTrigger = false;
        }
        else
        {
            // The release check runs only in frames where no raise happened, and it ignores
            // TimerUmbrella.
            if (_Player.CanUseUmbrela)
            {
                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Umbrela") || Input.GetKeyUp(KeyCode.Z))
                {
                    isUp = false;
                    _Player.hasUmbrellaUp = isUp;
                    _CircleCollider.isTrigger = true;
                }
            }
        }

        // This runs every frame, so any other change to the local position is overwritten.
        transform.localPosition = isUp ? _UmbrellaAboveHeadPosition : _UmbrellaDownPosition;
    }

    public void Interact(IInteractive interactiveObject)
    {
        _InteractiveObject = interactiveObject;
    }
}
