/*
 * Tracks whether the player stands on ground: entering a Ground-tagged trigger sets grounded and
 * resets the jump, and leaving one clears grounded. Player must be on the same object.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour {

    Player _Player;

    // Use this for initialization
    void Start ()
    {
        _Player = gameObject.GetComponent<Player>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == Tags.Ground.ToString())
        {
               _Player.grounded = true;
                _Player.ResetJump();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == Tags.Ground.ToString())
        {
            _Player.grounded = false;
        }
    }

}
