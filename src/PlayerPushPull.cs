using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerPushPull : MonoBehaviour
{
    /// <summary>
    /// isPushing is true only while touching a "Pushable" with the vertical axis off zero or a
    /// left/right arrow held. Any other staying collider clears it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        float moveVerticalInput = CrossPlatformInputManager.GetAxis("Vertical");

        if (collision.tag == "Pushable")
        {
            if (moveVerticalInput > 0  || moveVerticalInput < 0 || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow))
            {
                gameObject.GetComponent<Player>().isPushing = true;
            }
            else
                gameObject.GetComponent<Player>().isPushing = false;
        }
        else
           gameObject.GetComponent<Player>().isPushing = false;
    }
}
