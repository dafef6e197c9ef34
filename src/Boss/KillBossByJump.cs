/*
 * While the player stays in this trigger after Boss.Counter has passed MaxCount, this kills the
 * boss on every stay step. It also moves the player to 10 units left of WhereToMovePlayer at y 0
 * and sets GameMaster.partQuest to 3.
 */
using UnityEngine;

namespace Boss
{
    public class KillBossByJump : MonoBehaviour
    {
        public GameObject Boss;
        public GameObject Player;
        public GameObject WhereToMovePlayer;
        public GameObject GameMaster;
        Boss _bossScript;
        void Start()
        {
            _bossScript = Boss.GetComponent<Boss>();
        }
        void OnTriggerStay2D(Collider2D collision)
        {
            if  (!collision.CompareTag(Tags.Player.ToString()) || _bossScript.Counter <= _bossScript.MaxCount)
            {
                return;
            }
            _bossScript.KillBoss();
            Player.transform.position = new Vector3(WhereToMovePlayer.transform.position.x - 10, 0, Player.transform.position.z);
            GameMaster.GetComponent<GameMaster>().partQuest = 3;
        }
    }
}
