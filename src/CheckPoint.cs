using UnityEngine;

public class CheckPoint : MonoBehaviour, IInteractive, IThing
{

    GameMaster _GameMaster;
    IInteractive _InteractiveObject;
    Collider2D _Collider;
    Animator _Animator;

    public string Name
    {
        get;
        set;
    }

    // Use this for initialization
    void Start()
    {
        Name = "Checkpoint";
        _GameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
        _Collider = GetComponent<Collider2D>();
        _Animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString())
        {
            // The newest checkpoint entered becomes the respawn point.
            _GameMaster.CurrentCheckPoint = gameObject;
            // The collider is turned off so this checkpoint fires only once.
            _Collider.enabled = false;
            _Animator.SetBool("Wave", true);
        }
    }

    /// <summary>
    /// Method, that gets the interactive object, that is another gameobject that trigger this object on.
    /// </summary>
    /// <param name="interactiveObject">
    /// An interactive object, that is another gameobject that trigger this object on.
    /// </param>
    public void Interact(IInteractive interactiveObject)
    {
        // Only stores the caller; nothing shown reads it back.
        _InteractiveObject = interactiveObject;
    }
}
