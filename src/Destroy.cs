/*
 * Destroys its own object as soon as it touches ground, the player, the grandma or the umbrella.
 * RoofDestory also lowers GameMaster.countRoof by one before destroying it.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

	private GameObject _Roof;
    GameMaster _GameMaster;

	void Start () {
		_Roof = this.gameObject;
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == Tags.Ground.ToString() || collision.tag == Tags.Player.ToString() || collision.tag == Tags.Grandma.ToString() || collision.tag == Tags.Umbrella.ToString()){
			Object.Destroy(_Roof);
		}
	}

    public void RoofDestory(){
        _GameMaster.countRoof --;
        Object.Destroy(_Roof);
    }
}
