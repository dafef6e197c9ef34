/*
 * Deals 1 damage, through the ICharacter component, to a collider tagged Player that enters the
 * trigger, unless the assigned Player has its umbrella up.
 */
using UnityEngine;

namespace Boss
{
    public class BossSpikes : MonoBehaviour
    {
        public GameObject Player;

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (!collision.CompareTag(Tags.Player.ToString()))
            {
                return;
            }
            if (Player.GetComponent<Player>().hasUmbrellaUp)
            {
                return;
            }
            var character = (ICharacter) collision.GetComponent(typeof (ICharacter));
            character.Damage(1);
        }
    }
}
