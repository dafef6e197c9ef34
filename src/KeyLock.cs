/*
 * Ends the level at the exit lock. Once partQuest reaches 4, the player in the trigger sees a
 * wait-for-grandma tooltip, and an action press while canFinishLevel is set finishes the level,
 * stops the timer through end, shows _Panel and saves level 2 as reached. Leaving the trigger
 * clears both texts.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class KeyLock : MonoBehaviour {
    GameMaster _GameMaster;
    Player _Player;
    public GameObject _Panel;
    // Use this for initialization
    void Start()
    {
        
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Player = GameObject.FindWithTag(Tags.Player.ToString()).GetComponent<Player>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (_GameMaster.partQuest == 4)
        {
            if (collision.tag == Tags.Player.ToString())
            {
                _GameMaster.SetToolTipText("Zaczekaj na babcię i wtedy bedziesz mógł ukończyć poziom");

                // The press is consumed through TimerAction even when canFinishLevel is still
                // false, so nothing happens until the condition holds and the action is pressed
                // again.
                if (_Player.TimerAction == 0 && (CrossPlatformInputManager.GetButtonDown("Action") || Input.GetKeyDown(KeyCode.E)))
                {
                    _Player.TimerAction = 1;
                    _Player.ImageAction.sprite = _Player.ImageActionActiveSprite;
                    if (_GameMaster.canFinishLevel)
                    {
                        _GameMaster.FinishLevel();
                        _GameMaster.end = true;
                        _Panel.SetActive(true);
                        Save.SaveGame.SaveGameLvl(2);
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        _GameMaster.SetInfoText(string.Empty);
        _GameMaster.SetToolTipText(string.Empty);
        if (_GameMaster.partQuest == 4)
        {
            if (collision.tag == Tags.Player.ToString())
            {
                _GameMaster.SetInfoText(string.Empty);
                _GameMaster.SetToolTipText(string.Empty);
            }
        }
    }
}
