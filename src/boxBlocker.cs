/*
 * Sets a pushable box's Rigidbody2D constraints every frame. The box is fully frozen while the
 * player is airborne or has the mask. Otherwise it may slide along X, with MaxX and MinX enforced
 * while the player pushes toward them. Once x reaches DesiredXPos, it is frozen again every frame,
 * ObjectToActive is shown if set, and the GameMaster may finish the level. The trigger sets
 * Player.isPushing while the player moves against the box and is not above it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

//Class for sticking invenible Wall (BoxCollider) to ojbect (preasure-sensitive plate)
public class boxBlocker : MonoBehaviour
{
    public GameObject ObjectToActive;
    public float MinX;
    public float MaxX;
    public float DesiredXPos;

    private RigidbodyConstraints2D _startConstraints;
    private Player _player;

    private void Start()
    {
        _player = GameObject.FindWithTag("Player").GetComponent<Player>();
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation |
                                                  RigidbodyConstraints2D.FreezePositionY;
        // Captures the X-only movement set just above, which later steps restore whenever the box
        // may move.
        _startConstraints = GetComponent<Rigidbody2D>().constraints;
    }

    public void Update()
    {
        if (!_player.grounded || _player.hasMask)
        {
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            return;
        }
        GetComponent<Rigidbody2D>().constraints = _startConstraints;
        BlockXAxisMinMax();
        if (transform.position.x >= DesiredXPos)
        {
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            if (null != ObjectToActive)
            {
                ObjectToActive.SetActive(true);
            }   
            GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>().canFinishLevel = true;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && IsMoving() && !IsHigher() && !_player.hasMask)
        {
            _player.isPushing = true;
        }
        else
        {
            _player.isPushing = false;
        }
    }

    void BlockXAxisMinMax()
    {
        float hAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        // && binds before ||, so a held right arrow applies the MaxX check even when MaxX is 0,
        // while stick input needs a nonzero MaxX. The MinX check below works the same way.
        if (MaxX != 0 && hAxis > 0 || Input.GetKey("right"))
        {
            GetComponent<Rigidbody2D>().constraints = transform.position.x >= MaxX
                ? RigidbodyConstraints2D.FreezeAll
                : _startConstraints;
        }
        if (MinX != 0 && hAxis < 0 || Input.GetKey("left"))
        {
            GetComponent<Rigidbody2D>().constraints = transform.position.x <= MinX
                ? RigidbodyConstraints2D.FreezeAll
                : _startConstraints;
        }
    }

    /// <summary>
    /// A player above the box's pivot counts as standing on it, not pushing it.
    /// </summary>
    bool IsHigher()
    {
        return _player.gameObject.transform.position.y > transform.position.y;
    }

    static bool IsMoving()
    {
        var hAxis = CrossPlatformInputManager.GetAxis("Horizontal");
        return hAxis > 0 || hAxis < 0 || Input.GetKey("right") || Input.GetKey("left");
    }
}
