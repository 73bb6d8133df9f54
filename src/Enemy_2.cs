/*
 * Red, kinematic enemy that spins about the world z axis through its own centre at spinSpeed
 * degrees per second.
 */
using UnityEngine;

public class Enemy_2 : MonoBehaviour {
	public float spinSpeed = 90;
	
	bool captured = false;
	float deathTimer;
	
	// Use this for initialization
	void Start () {
		gameObject.renderer.material.color = Color.red;
		rigidbody.isKinematic = true;
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position, Vector3.forward, spinSpeed * Time.deltaTime);
		
		if(captured){
			deathTimer += Time.deltaTime;
			if(deathTimer > 5){
				Destroy(gameObject);
			}
		}
	}
	
	void OnCollisionEnter(Collision who){
		if(who.gameObject.tag == "Player" && !captured){
			transform.parent = who.transform;
			// On capture it becomes a falling physics body pushed away from the player. It loses
			// its collider, and both the 5-second Destroy and deathTimer in Update remove it.
			rigidbody.AddForce(transform.position - who.transform.position);
			rigidbody.useGravity = true;
			rigidbody.isKinematic = false;
			
			Destroy(collider);
			Destroy(gameObject, 5f);
			
			captured = true;
		}
	}
}
