/*
 * Runs a four-step quest with a street-carer NPC, keyed on the GameMaster's partQuest. While the
 * player stays in the trigger, each step shows its own tooltip, which is blanked while cutscene
 * text is showing. An action press, once the player's action cooldown is zero, advances the step
 * if its condition holds: 0 always; 1 when the switches check true; 2 when the grandma is by the
 * carer; 3 when the player may use the umbrella. Each advance turns on scene objects such as
 * camera triggers. Leaving the trigger clears both the info text and the tooltip.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class StreetCarer : MonoBehaviour
{
    public GameObject Player;
    public GameObject FirstCameraTrigger;
    public GameObject SecondCameraTrigger;
    public GameObject ThirdCameraTrigger;
    public GameObject roofSpawnStopTrigger;
    public GameObject CameraTriggerToEnableFirstPart;
    public GameObject GrandmaTrigger;
    public GameObject Grandma;
    private GameMaster _GameMaster;
    public GameObject UmbrelaMachine;
    private Player _Player;

    private void Start()
    {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Player = Player.GetComponent<Player>();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            // Re-evaluated on every stay callback, so the tooltip follows cutscene and switch
            // state as they change. partQuest values above 3 leave the tooltip as it was.
            switch(_GameMaster.partQuest) 
            {
                case 0:
                    if (_GameMaster.showCutSceneText == false)
                    {
                        _GameMaster.SetToolTipText("Porozmawiaj");
                    }
                    else
                        _GameMaster.SetToolTipText(string.Empty);
                    break;

                case 1:
                    // Prompts only when CheckSwitchState is true, which is the same condition this
                    // step needs in order to advance.
                    if (_GameMaster.showCutSceneText == false && _GameMaster.CheckSwitchState())
                    {
                        _GameMaster.SetToolTipText("Mariusz: Ustawiłem dźwignie!");
                    }
                    else
                        _GameMaster.SetToolTipText(string.Empty);
                    break;

                case 2:
                    if (_GameMaster.showCutSceneText == false && _GameMaster.grandmaIsBySteetCarer)
                    {
                        _GameMaster.SetToolTipText("Mariusz: Przyszedłem z babcią.");
                    }
                    else
                        _GameMaster.SetToolTipText(string.Empty);
                    break;

                case 3:
                    if (_GameMaster.showCutSceneText == false)
                    {
                        // Mobile and desktop get different control hints.
                        if (_GameMaster.isMobile())
                        {
                            _GameMaster.SetToolTipText("PRZYTRZYMAJ PRZYCISK PARASOLKI W CELU OTWARCIA JEJ I OCHRONY BABCI \n Mariusz: Jestem gotów do drogi.");
                        }
                        else
                        {
                            _GameMaster.SetToolTipText("PRZYTRZYMAJ KLAWISZ [Z] W CELU OTWARCIA PARASOLKI I OCHRONY BABCI \n Mariusz: Jestem gotów do drogi.[E]");
                        }

                    }
                    else
                        _GameMaster.SetToolTipText(string.Empty);
                    break;
            }

            // Setting TimerAction to 1 s, which Player counts down, keeps one press from advancing
            // two steps across repeated stay callbacks.
            if (_Player.TimerAction == 0f && (CrossPlatformInputManager.GetButtonDown("Action") || Input.GetKeyDown(KeyCode.E)))
            {
                _Player.TimerAction = 1f;
                _Player.ImageAction.sprite = _Player.ImageActionActiveSprite;

                switch (_GameMaster.partQuest)
                {
                    case 0:
                        FirstCameraTrigger.SetActive(true);
                        // Incremented before the message is built, so the step-1 tooltip appears
                        // on the next stay.
                        _GameMaster.partQuest++;
                        string message;
                        // The loop is bounded by SwitchState.Length but reads SwitchCode. So
                        // SwitchState may have at most four entries, and SwitchCode needs at least
                        // that many.
                        var leverDirections = new string[4];

                        for (var i = 0; i < _GameMaster.SwitchState.Length; i++)
                        {
                            // A true entry picks the first label and false the second.
                            leverDirections[i] = _GameMaster.SwitchCode[i] ? "na dół" : "do góry";
                        }

                        // If the switches already check true, the message points back to the carer
                        // instead of listing the lever positions.
                        if (_GameMaster.CheckSwitchState() == false)
                        {
                            message = "UŁOŻENIE DŻWIGNI : \n "
                                   +"Pierwsza " + leverDirections[0] + " \n "
                                   +"Druga " + leverDirections[1] + " \n "
                                   +"Trzecia " + leverDirections[2] + " \n "
                                   +"Czwarta " + leverDirections[3] + " \n "
                                   +"IDŹ W LEWO";
                        }
                        else
                        {
                            message = "Wróć do dozorcy";
                        }

                        _GameMaster.setMeshRenderer(message);

                        break;

                    case 1:
                        // If the condition fails, the press only uses up the action cooldown; the
                        // same holds for steps 2 and 3.
                        if (_GameMaster.CheckSwitchState())
                        {
                            SecondCameraTrigger.SetActive(true);
                            _GameMaster.partQuest++;
                            CameraTriggerToEnableFirstPart.SetActive(true);
                            GrandmaTrigger.SetActive(true);
                            _GameMaster.setMeshRenderer("PRZESUŃ SKRZYNIE \n ŻEBY ZNISZCZYĆ \n SZKŁO NA DRODZE");
                        }
                        break;

                    case 2:
                        if (_GameMaster.grandmaIsBySteetCarer)
                        {
                            ThirdCameraTrigger.SetActive(true);
                            _GameMaster.partQuest++;
                            // Enables the machine's collider before turning the machine on.
                            UmbrelaMachine.GetComponent<BoxCollider2D>().enabled = true;
                            UmbrelaMachine.GetComponent<Machine>().turnOnMachine();
                        }
                        break;
                    case 3:
                        // The step waits on the player's CanUseUmbrela flag, which this class only
                        // reads.
                        if (_Player.CanUseUmbrela == true)
                        {
                            _GameMaster.partQuest++;
                            // Starts the grandma's walk to the finish and turns on roof spawning
                            // together.
                            Grandma.GetComponent<GrandmaBehavior>().goToFinish();
                            _GameMaster.spawnRoof = true;
                            roofSpawnStopTrigger.SetActive(true);
                            _GameMaster.setMeshRenderer("Pamiętaj o wyborach!");
                        }
                        break;
                    // From partQuest 4 onward, a press only starts the action cooldown.
                    default:
                        break;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Only the player's exit clears the texts; other colliders leaving are ignored.
        if (!collision.CompareTag(Tags.Player.ToString()))
        {
            return;
        }
        _GameMaster.SetInfoText(string.Empty);
        _GameMaster.SetToolTipText(string.Empty);
    }
}
