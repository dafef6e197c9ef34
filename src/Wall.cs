/*
 * Wall that makes a touching player slide down. While in contact, the player's vertical velocity
 * is forced to -1 and the horizontal velocity is kept.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{

    private Player _Player;
    private Rigidbody2D _PlayerR2D;

    // Start is called before the first frame update
    void Start()
    {
        var player = GameObject.FindWithTag(Tags.Player.ToString());
        _Player = player.GetComponent<Player>();
        // The Rigidbody2D is taken from the Player found by tag, not from the collision.
        _PlayerR2D = player.GetComponent<Rigidbody2D>();
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Tags.Player.ToString())
        {
            _PlayerR2D.velocity = new Vector2(_PlayerR2D.velocity.x, -1);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == Tags.Player.ToString())
        {
        }
    }
}
