/*
 * Opens a gate with the key during the early quest. While partQuest is at most 1 and the player is
 * in the trigger, it shows a tooltip for having or lacking the key. Releasing the action with the
 * key hides the block, activates the camera trigger, swaps the sprite, uses up the key and moves
 * partQuest to 2, which stops further handling. Start hides StartCollider by scaling it to zero.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class gate : MonoBehaviour {
    GameMaster _gameMaster;
    public GameObject CameraTriggerToActive;
    public GameObject BlockToHide;
    public GameObject StartCollider;
    public string TextToolTip;
    public Sprite mySprite;
    bool _startColliderHidden = false;
    Transform _startScale = null;

    public void Start()
    {
        _gameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();

        // Start runs once per component, so _startColliderHidden is always false here.
        if (_startColliderHidden)
            return;
        _startScale = StartCollider.transform;
        StartCollider.transform.localScale = Vector3.zero;
        _startColliderHidden = true;
    }

    /// <summary>
    /// Looks up GameMaster again when the cached field is null, and returns null if no tagged
    /// object exists.
    /// </summary>
    private GameMaster GetGameMaster()
    {
        if(null == _gameMaster)
        {
            var gameMasterObj = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString());
            if(gameMasterObj != null)
            {
                _gameMaster = gameMasterObj.GetComponent<GameMaster>();
            }
        }

        return _gameMaster;
    }



    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.CompareTag(Tags.Player.ToString()))
        {
            return;
        }
        
        if(_gameMaster.partQuest > 1)
        {
            return;
        }
        if (_gameMaster.hasKey)
        {
            _gameMaster.SetToolTipText("Otwórz bramę.");
        }
        if (!_gameMaster.hasKey)
        {
            _gameMaster.SetToolTipText("Zdobądź klucz żeby otworzyć bramę.");
        }

        // Reacts to the release of the button or key, not the press used by the other
        // interactables.
        if (CrossPlatformInputManager.GetButtonUp("Action")   || Input.GetKeyUp("e"))
        {
            if (_gameMaster.hasKey)
            {
                BlockToHide.SetActive(false);
                CameraTriggerToActive.SetActive(true);
                // Setting 2 makes the partQuest check above return early from then on.
                _gameMaster.partQuest = 2;
                GetComponent<SpriteRenderer>().sprite = mySprite;
                _gameMaster.hasKey = false;
            }
        }
    }

    private void OnDestroy()
    {
        GetGameMaster().SetToolTipText(string.Empty);
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            GetGameMaster().SetToolTipText(string.Empty);
        }
    }
}
