/*
 * Spawns a police group on Awake: one copy of the prefab per index up to totalCount, each at the
 * matching spawn point, so spawnPoints needs at least totalCount entries. With EnableAI, each copy
 * is put into attack mode half a second later, which lets EnemyShooting start its fire loop.
 */
using UnityEngine;
using System.Collections;

public class GeneratePolice : MonoBehaviour {
	public Transform[] spawnPoints;
	public GameObject ObjectToGenerate;
	public int totalCount = 4;
	private Vector3[] takenPositions;
	public bool EnableAI;

	// Use this for initialization
	void Awake () {
		takenPositions = new Vector3[totalCount];
		GenerateObject ();
	}

	IEnumerator Wait(GameObject obj){
		yield return new WaitForSeconds (0.5f);
		obj.GetComponent<EnemyShooting> ().attacked = true;
		obj.GetComponent<ArmedEnemyShootingPoint> ().enabled = true;
	}


	void GenerateObject(){ // Policeman Group Generate functions, Not policeman stand on bank.
		for (int i = 0; i < totalCount; i++) {
			GameObject obj = Instantiate(ObjectToGenerate, spawnPoints[i].position, spawnPoints[i].rotation) as GameObject;
			if (EnableAI) {
				StartCoroutine(Wait(obj));
			}
			obj.SetActive(true);
		}	
	}

	Vector3 GeneratePosition(int index){
		bool found = true;
		Vector3 position = Vector3.zero;
		// Draws random spawn points until one matches no entry in takenPositions, then records
		// that one at index.
		while (found) { // avoid another policeman duplication
			position = spawnPoints[Random.Range(0, spawnPoints.Length)].position;
			foreach(Vector3 pos in takenPositions){
				if(pos.Equals(position)){
					found = true;
					break;
				} else {
					found = false;
				}
			}
			if(!found){
				takenPositions[index] = position;
			}
		}
		return position;
	}

}
