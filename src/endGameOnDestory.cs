using UnityEngine;

public class endGameOnDestory : MonoBehaviour {

	public GameObject Panel;
	private GameMaster _GameMaster;
	// Use this for initialization
	void Start () {
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
	 	/// <summary>
	 	/// When this object is destroyed, the tooltip clears, the end panel shows and GameMaster is
	 	/// marked as ended.
	 	/// </summary>
	 	void OnDestroy(){
        _GameMaster.SetToolTipText(string.Empty);
        Panel.SetActive(true);
		_GameMaster.end = true;
     }
}
