/*
 * Toggle switch that records its on/off state in GameMaster.SwitchState at index switchPostion.
 * While the player stays in its trigger it shows a tooltip chosen by GameMaster.isMobile. A press
 * then flips the state only if Player.TimerAction is zero and the Action button or the e key went
 * down this step. Leaving the trigger clears both texts.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public int switchPostion;
    public bool state = false;

    GameMaster _GameMaster;
    Animator _Animator;
    Player _Player;

    void Start()
    {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Animator = gameObject.GetComponent<Animator>();
        _Player = GameObject.FindWithTag(Tags.Player.ToString()).GetComponent<Player>();
        // Resetting here overrides any state value set in the inspector, so every switch starts
        // off.
        state = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            if (_GameMaster.isMobile())
                _GameMaster.SetToolTipText("Użyj przyisku rączki w celu interakcji. ");
            else
                _GameMaster.SetToolTipText("Użyj `e` w celu interakcji.");

            // The tooltip above is still shown while the timer blocks input.
            if (_Player.TimerAction != 0)
            {
                return;
            }

            if (!UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Action") &&
                !Input.GetKeyDown("e"))
            {
                return;
            }

            // A 0.2 timer keeps one press from toggling twice across successive stay callbacks.
            _Player.TimerAction = 0.2f;
            _Player.ImageAction.sprite = _Player.ImageActionActiveSprite;
            state = !state;
            _Animator.SetBool("state", state);
            // switchPostion must be a valid index into SwitchState, or this throws
            // IndexOutOfRangeException.
            _GameMaster.SwitchState[switchPostion] = state;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag(Tags.Player.ToString()))
        {
            return;
        }

        _GameMaster.SetInfoText(string.Empty);
        _GameMaster.SetToolTipText(string.Empty);
    }
}
