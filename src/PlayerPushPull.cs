using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerPushPull : MonoBehaviour
{
    /// <summary>
    /// isPushing is true only while touching a "Pushable" with the horizontal axis off zero or a
    /// left/right arrow held. Any other staying collider clears it. The touched box's BoxPull
    /// follows the push state.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        float moveHorizontalInput = CrossPlatformInputManager.GetAxis("Horizontal");

        if (collision.tag == "Pushable")
        {
            if (moveHorizontalInput > 0  || moveHorizontalInput < 0 || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
            {
                gameObject.GetComponent<Player>().isPushing = true;
            }
            else
                gameObject.GetComponent<Player>().isPushing = false;
            SetBeingPushed(collision, gameObject.GetComponent<Player>().isPushing);
        }
        else
           gameObject.GetComponent<Player>().isPushing = false;
    }

    /// <summary>
    /// A box the player leaves is no longer pushed, so its BoxPull pins it again.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        SetBeingPushed(collision, false);
    }

    static void SetBeingPushed(Collider2D box, bool state)
    {
        var boxPull = box.GetComponent<BoxPull>();
        if (boxPull != null)
        {
            boxPull.beingPushed = state;
        }
    }
}
