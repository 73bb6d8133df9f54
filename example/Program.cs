// The start: does the Unity engine's part for one level built in code. It drives the scripts frame by
// frame, moves the bodies, hands in the contacts physics would report and stops at the reload.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Program {
	/// <summary>
	/// Current frame of the loop in Main. say stamps each line with frame × Time.deltaTime, so
	/// frame 25 at 0.02 s prints t=0.50.
	/// </summary>
	static int frame;

	static void say(string line) {
		Console.WriteLine("t=" + (frame * Time.deltaTime).ToString("F2") + " " + line);
	}

	/// <summary>
	/// Creates a named object at position and returns its new T. The stub's AddComponent adds
	/// whatever T's [RequireComponent] names before T itself.
	/// </summary>
	static T add<T>(string name, Vector3 position) where T : Component {
		GameObject obj = new GameObject(name);
		obj.transform.position = position;
		return obj.AddComponent<T>();
	}

	/// <summary>
	/// Delivers one contact to both sides, as physics would. Each side receives the other as
	/// gameObject, and b gets the normal flipped, so the two normals point opposite ways.
	/// </summary>
	static void touch(GameObject a, GameObject b, Vector3 normal) {
		say("contact: " + a.name + " and " + b.name);
		a.SendMessage("OnCollisionEnter", new Collision { gameObject = b, contacts = new[] { new ContactPoint { normal = normal } } });
		b.SendMessage("OnCollisionEnter", new Collision { gameObject = a, contacts = new[] { new ContactPoint { normal = normal * -1 } } });
	}

	public static void Main() {
		Screen.width = 800;
		Screen.height = 600;
		Input.axes["Horizontal"] = 1;

		JC_PlayerController player = add<JC_PlayerController>("Ball", new Vector3(0, 0.5f, 0));
		GameObject ball = player.gameObject, ground = new GameObject("Ground");
		ball.tag = "Player";
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		player.jumpDelaySecs = 0.5f;
		ground.layer = 8;
		// The ground gets no Rigidbody, so the loop never moves it. Landing is decided by the
		// fixed height 0.5 in the loop, not by this collider.
		ground.AddComponent<Collider>();
		FollowBall follow = add<FollowBall>("Camera", new Vector3(0, 1, -10));
		follow.target = ball.transform;
		follow.zoom = 10;
		HealthBarGUI bar = add<HealthBarGUI>("HealthBar", Vector3.up);
		bar.player = player;
		bar.gameObject.AddComponent<GUITexture>().pixelInset = new Rect { width = 200, height = 20 };
		MovingPlatform platform = add<MovingPlatform>("Platform", new Vector3(3, 3, 0));
		platform.length = 4;
		platform.height = 0;
		platform.speed = 5;
		EnemySpawner enemies1 = add<EnemySpawner>("Enemy_1 spawner", new Vector3(6, 0.5f, 0));
		enemies1.amount = 2;
		enemies1.offset = new Vector3(0, 0, 2);
		EnemySpawner enemies2 = add<EnemySpawner>("Enemy_2 spawner", new Vector3(10, 0.5f, 0));
		enemies2.type = "Enemy_2";
		enemies2.continuous = true;
		enemies2.delay = 3;
		WinTrigger goal = add<WinTrigger>("Goal", new Vector3(14, 0, 0));
		goal.gameObject.tag = "WinTrigger";
		goal.gameObject.AddComponent<Collider>();

		// Objects that have already been sent Start. The index loop rereads scene.Count, so
		// objects appended while a Start runs are started in the same pass. Objects created later
		// in a frame get Start at the top of the next frame.
		HashSet<GameObject> started = new HashSet<GameObject>();
		bool won = false;
		for(frame = 0; frame < 1000; frame++){
			for(int i = 0; i < GameObject.scene.Count; i++){
				if(started.Add(GameObject.scene[i])) GameObject.scene[i].SendMessage("Start");
			}
			// Buttons count as down for one frame only, so Jump is down just on frames 20 and 50.
			Input.buttonsDown.Clear();
			if(frame == 20 || frame == 50){
				say("Jump pressed");
				Input.buttonsDown.Add("Jump");
			}
			// Each pass walks a copy of the scene, so objects that scripts create or destroy don't
			// disturb the loop. Each frame runs Start, FixedUpdate, movement and contacts, the
			// goal trigger, Update and then timed destroys, in that order.
			foreach(GameObject obj in GameObject.scene.ToArray()) obj.SendMessage("FixedUpdate");
			foreach(GameObject obj in GameObject.scene.ToArray()){
				// An Enemy-tagged object within 1 unit of the ball counts as a contact, with
				// normal (-1, 0, 0) for the ball. Requiring a collider stops an object that has
				// lost its collider from touching again every frame.
				if(obj.tag.StartsWith("Enemy") && obj.collider != null && Vector3.Distance(obj.transform.position, ball.transform.position) < 1) touch(ball, obj, new Vector3(-1, 0, 0));
				Rigidbody body = obj.rigidbody;
				if(body == null || body.isKinematic) continue;
				// Explicit Euler step: the velocity first loses 9.81 × 0.02 = 0.1962 units/s, then
				// the position moves by the new velocity × 0.02.
				if(body.useGravity) body.velocity = body.velocity + Vector3.up * (-9.81f * Time.fixedDeltaTime);
				Vector3 was = obj.transform.position, now = was + body.velocity * Time.fixedDeltaTime;
				// A body with a collider that crosses the ground's top from above lands on it.
				if(obj.collider != null && now.y < 0.5f && was.y >= 0.5f){
					now.y = 0.5f;
					// Only a ball coming from above 0.5 reports a landing. At the start it rests
					// at exactly 0.5, sinks to about 0.496 and is put back without a contact, and
					// the same happens on every frame it rests.
					if(obj == ball && was.y > 0.5f) touch(ball, ground, Vector3.up);
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
				}
				obj.transform.position = now;
			}
			if(!won && Vector3.Distance(goal.transform.position, ball.transform.position) < 1){
				won = true;
				say("trigger: Ball enters Goal");
				ball.SendMessage("OnTriggerEnter", goal.collider);
			}
			foreach(GameObject obj in GameObject.scene.ToArray()) obj.SendMessage("Update");
			UnityEngine.Object.EndFrame();
			if(frame % 25 == 0){
				say("ball " + ball.transform.position + " velocity " + ball.rigidbody.velocity
					+ " health " + player.health + " bar " + bar.guiTexture.pixelInset.width + " camera " + follow.transform.position
					+ " platform " + platform.transform.position + " enemies " + enemies1.transform.childCount + "/" + enemies2.transform.childCount + " riding " + ball.transform.childCount
					+ " goal y " + goal.transform.position.y.ToString("F2"));
			}
			// The stub's LoadLevel only increments levelLoads, so the first request ends the run.
			if(Application.levelLoads > 0){
				say("the level asks to be reloaded: stopping");
				return;
			}
		}
		say("no reload: stopping");
	}
}
