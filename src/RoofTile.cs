/*
 * Damaging tile under a parent that has a Rigidbody2D and an EdgeCollider2D. Any ICharacter it
 * touches takes dmgValue, until the tile reaches the ground, where it freezes the parent in place
 * and stops hurting.
 */
using UnityEngine;

public class RoofTile : MonoBehaviour
{
    public bool isDown;
    
    ICharacter _Character;

    public int dmgValue = 3;
    public bool hitable = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The ground check runs first, so a ground contact sets hitable to false before the check
        // below and never deals damage.
        if (collision.gameObject.tag == Tags.Ground.ToString())
        {
            Disable();
        }
        else if (!isDown)
        {
            hitable = true;
        }
        

        if (hitable && CheckIfHit(collision))
        {
            Hit();
        }
    }
    
    private void Disable()
    {
        isDown = true;
        hitable = false;
        var parent = this.gameObject.transform.parent;   
        var parentBody = parent.GetComponent<Rigidbody2D>();
        // hitable is false at this point, so the parent's edge collider becomes solid instead of a
        // trigger.
        parent.GetComponent<EdgeCollider2D>().isTrigger = hitable;
        parentBody.gravityScale = 0;
        parentBody.bodyType = RigidbodyType2D.Static;
    }

    private bool CheckIfHit(Collider2D col)
    {
        // The result is kept in _Character for Hit, so Hit must only follow a true CheckIfHit.
        _Character = col.GetComponent<ICharacter>();
        return _Character != null;
    }

    private void Hit()
    {
        _Character.Damage(dmgValue);
    }
}
