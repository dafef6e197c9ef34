/*
 * Creates a roof prefab at this spawner's position and rotation when GameMaster calls it.
 */
using UnityEngine;

public class roofSpawner : MonoBehaviour {

    public GameObject RoofPrefab;

	public void SpawnRoofPrefab()
    {
        Instantiate(RoofPrefab, transform.position, transform.rotation);
    }

}
