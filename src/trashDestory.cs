/*
 * Trash that removes itself on any trigger contact. A contact that is not tagged Ground also adds
 * one to both score and end_score.
 */
using UnityEngine;

public class trashDestory : MonoBehaviour
{
    GameMaster _GameMaster;

    void Start()
    {
        _GameMaster = GameObject.FindWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag != Tags.Ground.ToString())
        {
            _GameMaster.score++;
            _GameMaster.end_score++;
            Destroy(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
