using UnityEngine;

public class Coin : MonoBehaviour, IThing, IInteractive
{
    GameMaster _GameMaster;

    IInteractive _InteractiveObject;
    // Use this for initialization
    void Start()
    {
        Name = "Coin";
        _GameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
    }

    public string Name
    {
        get;
        set;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == Tags.Player.ToString())
        {
            // score is money spent at machines, while end_score counts coins for the level tally.
            // Destroy is deferred to the end of the frame, so the next line still runs.
            _GameMaster.score += 1;
            Destroy(gameObject);
            _GameMaster.end_score += 1;
        }
    }

    /// <summary>
    /// Method, that gets the interactive object, that is another gameobject that trigger this object on.
    /// </summary>
    /// <param name="interactiveObject">
    /// An interactive object, that is another gameobject that trigger this object on.
    /// </param>
    public void Interact(IInteractive interactiveObject)
    {
        _InteractiveObject = interactiveObject;
    }
}
