/*
 * Moves the object back and forth between its start position and start plus (length, height,
 * depth). FixedUpdate advances time and flips direction after each leg. Update turns time into
 * wantedPos, which FixedUpdate applies on its next step. Gizmo drawing rebuilds the path preview
 * when these fields change.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour {
	public float length = 5f;
	public float height = 5f;
	public float depth = 0f;
	public float speed = 10f;
	public float time = 0;
	
	private float prev_L = 0;
	private float prev_H = 0;
	private float prev_D = 0;
	private float prev_T = 0;
	
	private Vector3 start_destination;
	private Vector3 end_destination;
	
	private Vector3 wantedPos = new Vector3();
	private bool cycle = true;
	
	void Start () {	
		this.prev_L = this.length;
		this.prev_H = this.height;
		this.prev_D = this.depth;
		this.prev_T = this.time;
		
		start_destination = this.transform.position;
		end_destination = this.transform.position + new Vector3(length, height, depth);
		wantedPos = start_destination;
	}
	
	
	void Update () {
		
		if(cycle) {
			wantedPos.x = Mathf.Lerp(start_destination.x, end_destination.x, time);
			wantedPos.y = Mathf.Lerp(start_destination.y, end_destination.y, time);
			wantedPos.z = Mathf.Lerp(start_destination.z, end_destination.z, time);
		}
		else {
			wantedPos.x = Mathf.Lerp(end_destination.x, start_destination.x, time);
			wantedPos.y = Mathf.Lerp(end_destination.y, start_destination.y, time);
			wantedPos.z = Mathf.Lerp(end_destination.z, start_destination.z, time);
		}
		
	}
	
	void FixedUpdate() {
		// With a speed of 10 and a 0.02 s fixed step, time gains 0.02 per step, so each leg takes
		// 50 steps.
		this.time += Time.fixedDeltaTime * (this.speed/10f);
		
		if(this.time > 1) {
			this.cycle = !cycle;
			this.time = 0;
		}
		
		this.transform.position = wantedPos;
	}
	
	void OnDrawGizmos()
	{
		// Redraw the preview
		if(shouldRedraw())
		{
			// Start re-anchors the path at the current position, so changing a size during play
			// restarts the path from wherever the platform is.
			this.Start();
			this.Update();
		}
		
		Gizmos.DrawLine(start_destination, end_destination);
        Gizmos.DrawWireCube(wantedPos, transform.localScale);
	}
	
	void OnDrawGizmosSelected()
	{
		this.OnDrawGizmos();
	}
	
	private bool shouldRedraw() {
		if(this.prev_L != this.length ||
		   this.prev_H != this.height ||
		   this.prev_D != this.depth)
		{
			return true;
		}
		else if(Application.isEditor && !Application.isPlaying)
		{
			// In edit mode, changing time or moving the object also redraws the preview, with the
			// cube at that point of the path.
			if(time != this.prev_T) return true;
			if(this.start_destination != this.transform.position) return true;
		}
		
		return false;
	}
}
