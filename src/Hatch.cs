/*
 * Opens a hatch with the key. While the player stands in the trigger it shows a tooltip, and on an
 * action press with a key it uses up the key, plays the parent's Open animation, activates the
 * linked objects and removes the blocking box. The component then destroys itself, so the hatch
 * can be opened only once, and OnDestroy clears the tooltip.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Hatch : MonoBehaviour {
    public GameObject blockBox;
    public GameObject[] gameObjectToActive;

    private GameMaster _GameMaster;
    private Player _Player;

    
	void Start () {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Player = GameObject.FindWithTag(Tags.Player.ToString()).GetComponent<Player>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            var state = _GameMaster.hasKey;
            if (!state)
            {
                _GameMaster.SetToolTipText("Żeby otworzyć klapę potrzbujesz klucz.");
            }
            else
            {
                if (state)
                {
                    _GameMaster.SetToolTipText("Wciśnij przycisk akcji, żeby otworzyć właz.");
                    // TimerAction == 0 acts as an input gate shared with other interactables;
                    // setting it to 1 marks this press as used.
                    if(_Player.TimerAction == 0 && (CrossPlatformInputManager.GetButtonDown("Action") || Input.GetKeyDown("e")))
                    {
                        _Player.TimerAction = 1;
						_Player.ImageAction.sprite = _Player.ImageActionActiveSprite; 
                            _GameMaster.hasKey = false;
                        GetComponentInParent<Animator>().SetBool("Open", true);

                        foreach(GameObject obj in gameObjectToActive)
                        {
                            obj.SetActive(true);
                        }
                        Destroy(blockBox);
                        _GameMaster.SetToolTipText(string.Empty);
                        // Destroy(this) removes only this component, leaving the hatch object and
                        // its animation in place.
                        Destroy(this);
                    }
                }
            }
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _GameMaster.SetToolTipText(string.Empty);
        }
    }

    private void OnDestroy()
    {
        if(null != _GameMaster)
        {
            _GameMaster.SetToolTipText(string.Empty);
        }
    }
}
