/*
 * Moves its object toward target on each physics step, damping x and y with SmoothDamp, and holds
 * z at target z plus zoom when zoom is positive.
 */
using UnityEngine;

public class FollowBall : MonoBehaviour {
	public float smoothTime = 0.3f;
	public float height = 0.1f;
	public float heightDamp = 2;
	public Transform target;
	public int zoom;
    
	Transform thisTrans;
	/// <summary>
	/// Keeps SmoothDamp's per-axis velocity between steps, which the damping needs in order to stay
	/// continuous.
	/// </summary>
	Vector2 velocity;
 
	void Start() {
		thisTrans = transform;
	}
	
	void FixedUpdate() {
		Vector2 temp;
		float tempZ;
		
		temp.y = thisTrans.position.y + height;
 
		temp.x = Mathf.SmoothDamp(thisTrans.position.x, target.position.x, ref velocity.x, smoothTime);
		temp.y = Mathf.SmoothDamp(temp.y, target.position.y, ref velocity.y, smoothTime);
		
		if(zoom > 0){
			tempZ = target.position.z + zoom;
		}else{
			tempZ = thisTrans.position.z;
		}
 		
		thisTrans.position = new Vector3(temp.x, temp.y, tempZ);
	}
}
