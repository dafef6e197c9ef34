/*
 * While the player stays in this object's trigger, it shows textToolTip if a camera trigger object
 * is assigned. When the action button or E is released there, it activates that object. Leaving
 * the trigger clears the tooltip. Destroying this object also clears it, but only if the
 * GameMaster was fetched earlier.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Crowd : MonoBehaviour
{
    private GameMaster _gameMaster;
    public GameObject CameraTriggerToActive;
    public string textToolTip;

    private GameMaster GetGameMaster()
    {
        // The lookup is lazy. If no object carries the tag, the field stays null and the next call
        // tries again.
        if (null == _gameMaster)
        {
            var gameMasterObject = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString());
            if (gameMasterObject != null) { _gameMaster = gameMasterObject.GetComponent<GameMaster>(); }
        }
        return _gameMaster;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            if (CameraTriggerToActive != null)
            {
                GetGameMaster().SetToolTipText(textToolTip);
            }

            // Key-up rather than key-down, so the camera trigger activates when the button is
            // released.
            if (CrossPlatformInputManager.GetButtonUp("Action") || Input.GetKeyUp(KeyCode.E))
            {
                if (CameraTriggerToActive != null)
                {
                    CameraTriggerToActive.SetActive(true);
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Uses only the cached reference, so no scene search runs during destruction.
        if (_gameMaster != null) { _gameMaster.SetToolTipText(string.Empty); }
       
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            GetGameMaster().SetToolTipText(string.Empty);
        }
    }
}
