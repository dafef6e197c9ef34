/*
 * Locks the player into the boss arena on first entry: it resizes the start collider, shows the
 * gate block, starts the boss fight and switches on the new camera, and _isClosed stops repeats.
 */
using UnityEngine;
using Boss;

public class closeGate : MonoBehaviour {
    public GameObject StartCollider;
    public GameObject GateBlockToShow;
    public GameObject Boss;
    public GameObject NewCamera;

    private bool _isClosed;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        if (!_isClosed)
        {
            StartCollider.transform.localScale = new Vector3(2, 4, 1);
            GateBlockToShow.SetActive(true);
            Boss.GetComponent<Boss.Boss>().StartFight();
            NewCamera.SetActive(true);
        }
        _isClosed = true;
    }
}
