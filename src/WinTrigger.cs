using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class WinTrigger : MonoBehaviour {
	public bool hasWon = false;
	public float winSceneLength = 5f;
	
	public float springheight = 1f;
	private float winTimer = 0;
	private Vector3 startPos;
	
	void Start () {
		// Kinematic until the spring is released, so the player's landing cannot push the
		// platform.
		this.rigidbody.isKinematic = true;
		this.startPos = this.transform.position;
	}
	
	void Update () {
		if(this.hasWon) {
			Vector3 pos = this.transform.position;
			winTimer += Time.deltaTime;
			
			if(this.winTimer < this.winSceneLength/2f) {
				// For the first half of the win scene the platform sinks by springheight.
				pos.y = Mathf.Lerp(this.startPos.y, this.startPos.y - this.springheight, this.winTimer / (this.winSceneLength/2f));
				this.transform.position = pos;
			}
			// Spring release after half the win scene
			else if(this.winTimer < this.winSceneLength && this.transform.position.y <= this.startPos.y + this.springheight){
				this.rigidbody.isKinematic = false;
				// The impulse is added every frame until the platform is past springheight, not once.
				this.rigidbody.AddForce(Vector3.up * 150, ForceMode.Impulse);	
			}
			//Release spring after it's far enough away
			if(this.transform.position.y > this.startPos.y + this.springheight) {
				this.rigidbody.isKinematic = true;
			}
		}
	}
}
