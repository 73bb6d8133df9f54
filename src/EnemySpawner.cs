/*
 * Spawns enemies from a prefab loaded from Resources by name, either all at start or, when
 * continuous, one per delay while the spawner has fewer than amount children. Each enemy is
 * parented here, randomly scaled, and, if it is an Enemy_1, given a random capture scale.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public int amount = 1;
	public bool continuous;
	public float delay;
	public float minScale = 1;
	public float maxScale = 1;
	public string type = "Enemy_1";
	public Vector3 offset;
	public Vector3 offsetRandom;
	public int minCapScaleFactor = 1;
	public int maxCapScaleFactor = 1;
	
	private float delayTime = 0;
	
	void Start () {
		if(!continuous){
			Spawn(amount);
		}
	}
	
	void Spawn(int howMany) {
		
		GameObject spawnObj = Resources.Load(type) as GameObject;
		
		for(var i=0; i<howMany;i++){
			float scale = Random.Range(minScale, maxScale);
			// Integer Random.Range excludes its upper bound unless both bounds are equal, so the
			// defaults 1 and 1 give 1.
			int captureScaleFactor = Random.Range(minCapScaleFactor, maxCapScaleFactor);
			// Each axis is drawn between -offsetRandom and +offsetRandom, so x = 2 gives an x
			// offset in [-2, 2].
			Vector3 randOffset = new Vector3(Random.Range(offsetRandom.x,-offsetRandom.x),Random.Range(offsetRandom.y,-offsetRandom.y),Random.Range(offsetRandom.z,-offsetRandom.z));
			GameObject obj = Instantiate(spawnObj) as GameObject;
			obj.transform.parent = transform;
			// Each enemy is placed i steps along offset plus its random offset from the spawner; the
			// first always sits on the spawner itself.
			obj.transform.position = transform.position + (offset + randOffset) * i;
			obj.transform.localScale = obj.transform.localScale*scale;
			
			Enemy_1 enemy = obj.GetComponent(type) as Enemy_1;
			if(enemy != null) enemy.captureScale = captureScaleFactor;
		}
	}
	
	void Update () {
		if(continuous){
			delayTime += Time.deltaTime;
			if(delayTime > delay){
				delayTime = 0;
				// A captured Enemy_1 reparents to the player, so it stops counting here and frees
				// a slot.
				if(transform.childCount < amount){
					Spawn(1);
				}
			}
		}
	}
	
	void OnDrawGizmos(){

		Gizmos.DrawLine(transform.position, transform.position + offset);
	}
}
