/*
 * Final switch that unlocks a platform once the other switches are set correctly. While the player
 * stays in its trigger it shows a hint until it has been solved. An action press asks
 * GameMaster.CheckSwitchState, and a true answer animates this switch, lowers PlatformToActive and
 * removes the colliders listed in SwitchCollidersToDestory. GameMaster and Player are looked up by
 * tag in Start.
 */
using UnityEngine;

public class MainSwitch : MonoBehaviour
{
    GameMaster _GameMaster;
    public GameObject[] SwitchCollidersToDestory;
    public GameObject PlatformToActive;
    Player _Player;
    bool state;

    void Start()
    {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Player = GameObject.FindWithTag(Tags.Player.ToString()).GetComponent<Player>();
        state = false;
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString())
        {
            if (state)
            {
                _GameMaster.SetInfoText(string.Empty);
            }
            else
            {
                _GameMaster.SetInfoText("Sprawdź ułożenie");
            }


            // A press counts only while TimerAction is zero. Setting it to 1 here blocks repeats
            // for longer than the 0.2 that Switch uses.
            if (_Player.TimerAction == 0f
                && (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Action")
                || Input.GetKeyDown("e")))
            {
                _Player.TimerAction = 1f;
                _Player.ImageAction.sprite = _Player.ImageActionActiveSprite;
                // On a false result only the timer and sprite change, so the player can try again
                // once TimerAction is back at zero.
                if (_GameMaster.CheckSwitchState())
                {
                    state = true;
                    gameObject.GetComponent<Animator>().SetBool("state", state);
                    PlatformToActive.GetComponent<Animator>().SetBool("goDown", true);
                    // Destroy removes only the Collider2D component, so the listed objects stay in
                    // the scene.
                    foreach (GameObject g in SwitchCollidersToDestory)
                    {
                        Destroy(g.GetComponent<Collider2D>());
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString())
        {
            _GameMaster.SetInfoText(string.Empty);
        }
    }
}
