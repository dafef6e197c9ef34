/*
 * A one-shot trigger. When the player enters and the grandma has not arrived, it starts her
 * walking and unfreezes the assigned box so it can slide horizontally, then destroys itself.
 */
using UnityEngine;

public class GrandmaTrigger : MonoBehaviour
{
    public GrandmaBehavior Grandma;
    public GameObject BoxToDestoryGlass;

    void Start()
    {
        // Replaces any Grandma set in the inspector with the object tagged "Grandma".
        Grandma = GameObject.FindWithTag("Grandma").GetComponent<GrandmaBehavior>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && Grandma.arrivedToTarget == false)
        {
            Grandma.isMoving = true;
            Grandma.canMove = true;

            if (BoxToDestoryGlass != null)
            {
                // After this pair of assignments, only Y position and rotation stay frozen, so the
                // box can move along x.
                BoxToDestoryGlass.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                BoxToDestoryGlass.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            }

            Destroy(gameObject);
        }
    }
}
