/*
 * In each physics step, destroys its own object once its y position falls below PostionYToDestroy.
 */
using UnityEngine;

public class DropTrigger : MonoBehaviour
{
    public float PostionYToDestroy;

    private void FixedUpdate()
    {
        if (transform.position.y < PostionYToDestroy)
        {
            Destroy(gameObject);
        }
    }
}
