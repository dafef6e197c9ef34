/*
 * Moves the boss in jumps by driving a sibling ObjectMove. Each jump first rises to UpPoint,
 * raised to at least YMin, then sets EndMarker over the target and lets ObjectMove run for one
 * second. While the fight lasts, Boss's call to Attack targets the player's position. After
 * Counter passes MaxCount, one last jump goes to RightPoint with YMin set to 0, and the boss then
 * stays at y 0 instead of returning to the roof.
 */
using System.Collections;
using UnityEngine;

namespace Boss
{
    public class BossMovingAttack : MonoBehaviour
    {
        public Transform LeftPoint;
        public Transform RightPoint;
        public int YMin;
        public Transform UpPoint;
        public GameObject Player;
        Boss _bossScript;
        ObjectMove _objectMove;
        bool _isJumping;
        private Vector3 _startRoofPos;
        private bool _mustBeInRightPos;

        public void Start()
        {
            _bossScript = GetComponent<Boss>();
            _objectMove = GetComponent<ObjectMove>();
            // Computed once from YMin at Start, so later changes to YMin do not move the roof
            // point.
            _startRoofPos = Vector3WithYMin(UpPoint.position);
        }

        public void Attack()
        {
            if (_bossScript.StageOfBoss > 2)
            {
                return;
            }
            var playerPos = Player.transform.position;
            if (_bossScript.Counter <= _bossScript.MaxCount)
            {
                StartCoroutine(JumpToTheObject(playerPos));
            }
            // _mustBeInRightPos makes the final jump to RightPoint happen only once.
            if (_bossScript.Counter <= _bossScript.MaxCount || _mustBeInRightPos)
            {
                return;
            }
            YMin = 0;
            _mustBeInRightPos = true;
            StartCoroutine(JumpToTheObject(RightPoint.position));
        }

        IEnumerator JumpToTheRoof()
        {
            if (transform.position == UpPoint.position)
            {
                yield break;
            }
            _isJumping = true;
            _objectMove.StartMarker = transform;
            _objectMove.EndMarker.position = _startRoofPos;
            _objectMove.CanMove = true;
            yield return new WaitForSeconds(1);
            _objectMove.CanMove = false;
            _isJumping = false;
        }

        IEnumerator JumpToTheObject(Vector3 currentPos)
        {
            StartCoroutine(JumpToTheRoof());
            // Waits for JumpToTheRoof to clear _isJumping. If the boss is already at UpPoint, that
            // coroutine ends at once and this wait finishes immediately.
            while (_isJumping)
            {
                yield return null;
            }
            _objectMove.StartMarker = transform;
            _objectMove.EndMarker.position = Vector3WithYMin(currentPos);
            yield return new WaitForSeconds(1);
            _objectMove.CanMove = true;
            yield return new WaitForSeconds(1);
            _objectMove.CanMove = false;
            if (!_mustBeInRightPos)
            {
                StartCoroutine(JumpToTheRoof());
            }
            else
            {
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            }
        }

        private Vector3 Vector3WithYMin(Vector3 posToCalibrate)
        {
            var pos = posToCalibrate;
            if (pos.y < YMin)
            {
                pos = new Vector3(pos.x, YMin, pos.z);
            }
            return pos;
        }
    }
}
