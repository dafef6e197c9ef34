/*
 * Level-ending switch. While the player stays in the trigger and GameMaster.canFinishLevel is
 * true, it shows a prompt. On action it clears hasKey, starts the water tower's FillWater
 * animation and the parent's switchOn animation, shows Panel, sets GameMaster.end and saves the
 * level progress.
 */
using System.Collections;
using UnityEngine;

public class SwitchOnWaterTower : MonoBehaviour
{
    public GameObject WaterTower;
    GameMaster _GameMaster;
    public GameObject Panel;

    void Start()
    {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Player" && _GameMaster.canFinishLevel)
        {
            _GameMaster.SetToolTipText("Wciśnij przycisk akcji, żeby włączyć wieże z wodą.");
            // Unlike GetKeyDown in the other switches, GetKey stays true while E is held, so the
            // whole block can run again on every stay callback.
            if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Action") || Input.GetKey(KeyCode.E))
            {
                _GameMaster.hasKey = false;
                WaterTower.GetComponent<Animator>().SetBool("FillWater", true);
                GetComponentInParent<Animator>().SetBool("switchOn", true);
                _GameMaster.SetToolTipText(string.Empty);

                Wait(); 

                Panel.SetActive(true);
                _GameMaster.end = true;
                Save.SaveGame.SaveGameLvl(3);
            }
        }
    }

    IEnumerator Wait()
    {
        print(Time.time);
        yield return new WaitForSeconds(5);
        print(Time.time);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _GameMaster.SetToolTipText(string.Empty);
        }
    }

    /// <summary>
    /// Clears a prompt that might otherwise stay visible. The null check covers destruction before
    /// Start has found GameMaster.
    /// </summary>
    private void OnDestroy()
    {
        if (_GameMaster != null)
        {
            _GameMaster.SetToolTipText(string.Empty);
        }
    }
}
