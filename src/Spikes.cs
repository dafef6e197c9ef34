/*
 * Trigger that deals 1 damage to Player- or Grandma-tagged objects and destroys itself when a
 * Pushable-tagged object enters. The three tag checks are independent.
 */
using UnityEngine;

public class Spikes : MonoBehaviour, IThing, IInteractive
{
    public string Name { get; set; }

    private GameMaster _GameMaster;
    private IInteractive _InteractiveObject;

    void Start()
    {
        // Name is only assigned here, so it stays null until Start has run.
        Name = "Spikes";
        _GameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString())
        {
            //Damage Player
            ICharacter player = collision.GetComponent<ICharacter>();
            // Player-tagged colliders must carry an ICharacter component, or this call throws
            // NullReferenceException. The same holds for Grandma below.
            player.Damage(1);
        }
        if (collision.tag == Tags.Pushable.ToString())
        {
            Destroy(this.gameObject);
        }
        if (collision.tag == Tags.Grandma.ToString())
        {
            //Damage Grandma
            ICharacter grandma = collision.GetComponent<ICharacter>();
            grandma.Damage(1);
        }
    }

    public void Interact(IInteractive interactiveObject)
    {
        _InteractiveObject = interactiveObject;
    }
}
