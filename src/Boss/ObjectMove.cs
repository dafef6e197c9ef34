/*
 * While CanMove is true, moves this object each frame with SmoothDamp from StartMarker toward
 * EndMarker. The damping speed is kept in Velocity between frames. BossMovingAttack sets the
 * markers and switches CanMove.
 */
using UnityEngine;

namespace Boss
{
    public class ObjectMove : MonoBehaviour
    {
        public Transform StartMarker;
        public Transform EndMarker;
        public float SmoothTime = 100.0f;
        public bool CanMove;
        public Vector3 Velocity = Vector3.one;

        public void Update()
        {
            if (!CanMove)
            {
                return;
            }
            transform.position = Vector3.SmoothDamp(StartMarker.position, EndMarker.position, ref Velocity, SmoothTime);
        }
    }
}
