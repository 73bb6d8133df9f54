/*
 * Red enemy that is captured by the first Player-tagged object it touches, then gets pulled toward
 * it until it is destroyed after 5 seconds.
 */
using UnityEngine;

public class Enemy_1 : MonoBehaviour {

	public int captureScale = 20;
	public float followSpeed = 0.3f;
	
	bool captured = false;
	float deathTimer;
	GameObject follow;

	void Start () {
		gameObject.renderer.material.color = Color.red;
	}
	
	void Update () {
		if(captured){
			deathTimer += Time.deltaTime;
			// The pull is the raw offset to the player, so it grows with distance.
			rigidbody.AddForce(follow.transform.position - transform.position);
			if(deathTimer > 5){
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionEnter(Collision who){
		if(who.gameObject.tag == "Player" && !captured){
			follow = who.gameObject;
			// With a player scale of 1 and a captureScale of 20, the enemy becomes 0.05.
			transform.localScale = who.transform.localScale/captureScale;
			transform.parent = who.transform;
			Destroy(collider);
			captured = true;
		}
	}
}
