/*
 * Player ball moved by horizontal input and jumps, losing health on hard landings, enemy contacts
 * and out-of-bounds. Update reads input into flags that FixedUpdate turns into forces. A win
 * trigger ends control, stops the camera and reloads the level, while health below 1 shrinks the
 * ball and reloads it.
 */
using UnityEngine;


public class JC_PlayerController : MonoBehaviour {
	
	public int speed = 100; 
	public int max_Jumps = 2;
	public float jumpHeight = 5f;
	public float jumpDelaySecs = 1f;
	public float maxFallVel = 0.1f;
	public bool controlled = true;
	public int maxHealth = 100;
	public int health;
	
	bool hasWon = false;
	float winCamDelay = 1.5f; // The delay before the camera stops following the ball after winning
	float endTimer = 0;
	float restartDelay = 3f; // This is the delay until the game restarts after you die
	bool jump = false;
	bool jumpDelay = false;
	float currJumpDelayTime = 0;
	int jumpCount = 0;
	bool isDead = false;
	
	void Start () {
		health = maxHealth;
	}
	
	void Update () {
		//Dying
		if(health < 1) {
			// isDead is never cleared; only the level reload resets it.
			isDead = true;
		}
		
		// Winning
		if(!this.controlled && !this.isDead && hasWon) {
			this.endTimer += Time.deltaTime;
			
			if(this.endTimer > winCamDelay) {
				FollowBall followBall = 
					GameObject.Find("Camera").GetComponent<FollowBall>();
				followBall.enabled = false;
			}
			
			// The level reloads once endTimer passes twice restartDelay, which is 6 seconds after
			// winning with the default of 3.
			if(this.endTimer - restartDelay > restartDelay) {
                Application.LoadLevel(Application.loadedLevel);
			}
		}
		
		// Death
		if(isDead) {
			health = 0;
            endTimer += Time.deltaTime; 
            controlled = false;
            rigidbody.isKinematic = true;
			FollowBall followBall = 
					GameObject.Find("Camera").GetComponent<FollowBall>();
				followBall.enabled = false;
			
			// The factor compounds each frame and nears zero as endTimer nears restartDelay; at
			// 1.5 of 3 seconds, that frame halves the scale.
			transform.localScale *= (1 - endTimer/restartDelay);
			
			if(endTimer > restartDelay) {
				Application.LoadLevel(Application.loadedLevel);
			}
				
			// Returning here stops jump input after death.
			return;
		}
		
		
		// Jumping if within limit and pressing space
		if(Input.GetButtonDown("Jump") && jumpCount<max_Jumps && !jumpDelay){
			jumpCount++;
        	jump = true;
			jumpDelay = true;
			
		}
		
		//Jump delay
		if(jumpDelay){
			currJumpDelayTime += Time.deltaTime;
			if(currJumpDelayTime > jumpDelaySecs){
				currJumpDelayTime = 0;
				jumpDelay = false;
			}	
		}
	}
	
	void FixedUpdate () {
		
		if(!controlled){
			return;
		}
		// Handle side to side movement
		float h = Input.GetAxis("Horizontal");
		Vector3 movement = new Vector3(h, 0, 0);
		rigidbody.AddForce(movement * speed * Time.deltaTime);
		
    	// Apply jump physics
		if(jump){
			jump = false;
			
			rigidbody.AddForce(Vector3.up * jumpHeight, ForceMode.Impulse);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		
		if(collision.gameObject.layer == 8){ // Ground layer
			if(Vector3.Angle(collision.contacts[0].normal, Vector3.up) < 80) { // Normals at 80deg or more are not ground (ex wall)
				// Only ground-like contacts reset jumps, and they cost 10 health when the vertical
				// speed exceeds maxFallVel.
				jumpCount = 0;
				
				if(Mathf.Abs(rigidbody.velocity.y) > maxFallVel){ // Decrement health for hard falls
					health -= 10;
				}
			}	
		}
			
		
		switch(collision.gameObject.tag){
			case "OutOfBounds":
				// Any value below 1 marks the player dead on the next Update.
				health = -1;
				break;
				
			case "Enemy_1":
				health -= 5;
				break;
				
			case "Enemy_2":
				health -= 15;
				break;
				
			case "PowerJump":
				
				break;
				
			case "Speed":
			
				break;		
		}
	}
	
	void OnTriggerEnter(Collider trigger) {
		switch(trigger.tag)
		{
			case "WinTrigger":
				trigger.gameObject.GetComponent<WinTrigger>().hasWon = true;
				hasWon = true;
				collider.material.bounciness = 0f;
				this.controlled = false;
				break;
			
			case "OutOfBounds":
				health = 0;
				break;
		}
	}
}
