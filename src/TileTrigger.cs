/*
 * Trigger that drops a sibling roof tile. Start finds the child tagged "RoofTile" in the same
 * parent, and Update keeps this trigger 5 units below that tile. When the player enters, the
 * tile's gravity scale becomes fallingSpeed at once; for Grandma this happens after
 * waitForGrandmaOffsetSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileTrigger : MonoBehaviour
{
    /// <summary>
    /// With the default of 0 the tile does not fall, so a scene must set this value for anything to
    /// happen.
    /// </summary>
    public float fallingSpeed = 0;
    public float waitForGrandmaOffsetSeconds = 2;

    GameObject _FallingRoofTile;
    Transform _RoofTileChildGroup;

    // Start is called before the first frame update
    void Start()
    {
        _RoofTileChildGroup = transform.parent;
        // If several children carry the tag, the last one in order wins.
        foreach (Transform child in _RoofTileChildGroup)
        {
            if (child.gameObject.tag == "RoofTile")
            {
                _FallingRoofTile = child.gameObject;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject != null && _FallingRoofTile.gameObject != null)
        {
            // Example: with the tile at y = 12, this trigger sits at y = 7 with its own x and z
            // unchanged.
            transform.position = new Vector3(transform.position.x, _FallingRoofTile.gameObject.transform.position.y - 5f,
                transform.position.z);
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator trigger handler as a coroutine, so the yield below delays only
    /// this handler.
    /// </summary>
    IEnumerator OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString() || collision.tag == Tags.Grandma.ToString())
        {
            if (collision.tag == Tags.Grandma.ToString())
            {
                yield return new WaitForSeconds(waitForGrandmaOffsetSeconds);
            }

            _FallingRoofTile.GetComponent<Rigidbody2D>().gravityScale = fallingSpeed;
        }
    }
}
