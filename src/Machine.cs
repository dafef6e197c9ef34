/*
 * Sells an item for coins. While the player is in its trigger and has at least _coinsNeeded coins,
 * it shows the offer, and an action press unlocks the umbrella or oxygen mask through GameMaster,
 * removes the machine and subtracts the cost from score. Leaving the trigger or destroying the
 * machine clears both texts; turnOnMachine only swaps the parent's sprite.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Machine : MonoBehaviour
{
    public Sprite stateOnSprite;

    public string ItemName;
    public int _coinsNeeded;
    GameMaster _gameMaster;
    Player _player;
    // Use this for initialization
    public void Start()
    {
        _gameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
        _player = GameObject.FindGameObjectWithTag(Tags.Player.ToString()).GetComponent<Player>();
        // A price left at 0 in the Inspector becomes 5.
        if (_coinsNeeded == 0)
        {
            _coinsNeeded = 5;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!collision.CompareTag(Tags.Player.ToString()))
        {
            return;
        }

        // With too few coins, only a tooltip is shown. The trade offer goes on exit or purchase.
        if (_gameMaster.score >= _coinsNeeded)
        {
            _gameMaster.SetInfoText(string.Format("Wymień {0} monet na {1}", _coinsNeeded, TranslateItem()));
            if (_player.TimerAction == 0 && (CrossPlatformInputManager.GetButtonDown("Action") || Input.GetKeyDown(KeyCode.E)))
            {
                _player.TimerAction = 1;
                _player.ImageAction.sprite = _player.ImageActionActiveSprite;
                switch (ItemName)
                {
                    case "Umbrela":
                        _gameMaster.SwitchUmbrella(true);
                        // Destroy takes effect at the end of the frame, so the cost below is still
                        // subtracted.
                        Destroy(gameObject);
                        break;
                    case "OxygenMask":
                        _gameMaster.SwitchOxygenMask(true);
                        Destroy(gameObject);
                        break;
                }
                // Runs after the switch for any ItemName; for example, a score of 7 and a cost of
                // 5 leave 2.
                _gameMaster.score -= _coinsNeeded;
            }
        }
        else
        {
            _gameMaster.SetToolTipText("Nie masz wystarczjącej ilości monet");
        }
    }

    /// <summary>
    /// Gives the Polish display name for the two known items and the raw ItemName otherwise.
    /// </summary>
    private string TranslateItem()
    {
        switch (ItemName)
        {
            case "Umbrela":
                return "parasol";
            case "OxygenMask":
                return "maska";
            default:
                return ItemName;
        }
    }

    private void OnDestroy()
    {
        if (null != _gameMaster)
        {
            _gameMaster.SetToolTipText(string.Empty);
            _gameMaster.SetInfoText(string.Empty);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag(Tags.Player.ToString()))
        {
            _gameMaster.SetToolTipText(string.Empty);
            _gameMaster.SetInfoText(string.Empty);
        }
    }

    public void turnOnMachine()
    {
        gameObject.GetComponentInParent<SpriteRenderer>().sprite = stateOnSprite;
    }
}
