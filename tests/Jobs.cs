// A test for each job of the scripts. The stand-in's state is static: one class, an empty scene each.
using UnityEngine;
using Xunit;

public class Jobs {
	/// <summary>
	/// xUnit builds a new Jobs for each test, so this clears the shared scene and the reload count
	/// first. Other statics are put back by the tests that change them.
	/// </summary>
	public Jobs() {
		GameObject.scene.Clear();
		Application.levelLoads = 0;
	}

	/// <summary>
	/// Every test object carries a Rigidbody, a Collider and a Renderer before T is added, so T
	/// finds them already present.
	/// </summary>
	static T add<T>(string name, string tag = "Untagged") where T : Component {
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<Collider>();
		obj.AddComponent<Renderer>();
		return obj.AddComponent<T>();
	}

	static T start<T>(T script) where T : Component {
		script.gameObject.SendMessage("Start");
		return script;
	}

	/// <summary>
	/// Runs round(seconds / Time.deltaTime) frames on this one object: 1 s gives i &lt; 49.5, so 50
	/// frames, and 0.02 s gives one frame. The 0.5 keeps float error in the division from adding a
	/// frame.
	/// </summary>
	static void run(Component script, float seconds) {
		for(int i = 0; i < seconds / Time.deltaTime - 0.5f; i++){
			script.gameObject.SendMessage("FixedUpdate");
			script.gameObject.SendMessage("Update");
			Object.EndFrame();
		}
	}

	static void hit(Component script, GameObject other, Vector3 normal) {
		script.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = new[] { new ContactPoint { normal = normal } } });
	}

	static GameObject thing(string tag, int layer = 0) {
		GameObject obj = add<MonoBehaviour>(tag, tag).gameObject;
		obj.layer = layer;
		return obj;
	}

	/// <summary>
	/// The camera is created first and never started, so GameObject.Find can reach its FollowBall.
	/// </summary>
	static JC_PlayerController ball() {
		add<FollowBall>("Camera");
		return start(add<JC_PlayerController>("Ball", "Player"));
	}

	/// <summary>
	/// One frame with Jump down and one without, then the vertical speed. Nothing here applies
	/// gravity or moves the body, so the value is whatever the script set.
	/// </summary>
	static float jump(JC_PlayerController player) {
		Input.buttonsDown.Add("Jump");
		run(player, 0.02f);
		Input.buttonsDown.Clear();
		run(player, 0.02f);
		return player.rigidbody.velocity.y;
	}

	[Fact]
	public void BallControl() {
		JC_PlayerController player = ball();
		Input.axes["Horizontal"] = 1;
		Assert.Equal(5, jump(player));
		Input.axes.Clear();
		Assert.Equal(0.08f, player.rigidbody.velocity.x, 4);
		Assert.Equal(5, jump(player));
		run(player, 1);
		Assert.Equal(10, jump(player));
		run(player, 1);
		Assert.Equal(10, jump(player));
	}

	[Fact]
	public void BallContacts() {
		JC_PlayerController player = ball();
		// With max_Jumps 1, a ground contact with a sideways normal still gives a jump of 5. An
		// upward contact while falling at 0.1 keeps health at 100, and the next jump gives 4.9. A
		// contact while rising at 4.9 costs 10 health, and the two enemy contacts cost 20
		// together.
		player.max_Jumps = 1;
		jump(player);
		run(player, 1);
		hit(player, thing("Ground", 8), new Vector3(1, 0, 0));
		Assert.Equal(5, jump(player));
		player.rigidbody.velocity = new Vector3(0, -0.1f, 0);
		hit(player, thing("Ground", 8), Vector3.up);
		Assert.Equal(100, player.health);
		Assert.Equal(4.9f, jump(player), 4);
		hit(player, thing("Ground", 8), Vector3.up);
		Assert.Equal(90, player.health);
		hit(player, thing("Enemy_1"), Vector3.up);
		hit(player, thing("Enemy_2"), Vector3.up);
		Assert.Equal(70, player.health);
	}

	[Fact]
	public void BallDeath() {
		JC_PlayerController player = ball(), other = start(add<JC_PlayerController>("Ball", "Player"));
		// Leaving through the OutOfBounds trigger is expected to end control within one frame.
		// After an OutOfBounds contact, the ball is expected to be dead, kinematic and shrunk,
		// with the camera off, by 2.9 s, and the reload is expected between 2.9 and 3.1 s.
		other.gameObject.SendMessage("OnTriggerEnter", thing("OutOfBounds").collider);
		run(other, 0.02f);
		Assert.False(other.controlled);
		hit(player, thing("OutOfBounds"), Vector3.up);
		run(player, 2.9f);
		Assert.True(player.health == 0 && !player.controlled && player.rigidbody.isKinematic);
		Assert.False(GameObject.Find("Camera").GetComponent<FollowBall>().enabled);
		Assert.InRange(player.transform.localScale.x, 0, 0.1f);
		Assert.Equal(0, Application.levelLoads);
		run(player, 0.2f);
		Assert.True(Application.levelLoads > 0);
	}

	[Fact]
	public void BallWin() {
		JC_PlayerController player = ball();
		WinTrigger goal = add<WinTrigger>("Goal", "WinTrigger");
		player.collider.material.bounciness = 0.5f;
		player.gameObject.SendMessage("OnTriggerEnter", goal.collider);
		Assert.True(goal.hasWon && !player.controlled);
		Assert.Equal(0, player.collider.material.bounciness);
		FollowBall camera = GameObject.Find("Camera").GetComponent<FollowBall>();
		// The camera is expected to stay on at 1.48 s and be off by 5.92 s, with the reload coming
		// in the next 0.2 s.
		run(player, 1.48f);
		Assert.True(camera.enabled);
		run(player, 4.44f);
		Assert.False(camera.enabled);
		Assert.Equal(0, Application.levelLoads);
		run(player, 0.2f);
		Assert.True(Application.levelLoads > 0);
	}

	[Fact]
	public void Enemy1() {
		JC_PlayerController player = ball();
		player.transform.position = new Vector3(3, 0, 0);
		player.transform.localScale = new Vector3(2, 2, 2);
		Enemy_1 enemy = start(add<Enemy_1>("Enemy_1"));
		// With the ball at scale 2 and captureScale 4, the enemy is expected at scale 0.5 after
		// the capture, attached to the ball without a collider, and destroyed between 4.9 and 5.1
		// s.
		enemy.captureScale = 4;
		Assert.Equal(Color.red, enemy.gameObject.renderer.material.color);
		hit(enemy, player.gameObject, Vector3.up);
		Assert.Equal(0.5f, enemy.transform.localScale.x);
		Assert.Same(player.transform, enemy.transform.parent);
		Assert.Null(enemy.collider);
		run(enemy, 4.9f);
		Assert.True(enemy.rigidbody.velocity.x > 0);
		Assert.Contains(enemy.gameObject, GameObject.scene);
		run(enemy, 0.2f);
		Assert.DoesNotContain(enemy.gameObject, GameObject.scene);
	}

	[Fact]
	public void Enemy2() {
		JC_PlayerController player = ball();
		Enemy_2 enemy = start(add<Enemy_2>("Enemy_2"));
		enemy.transform.position = new Vector3(1, 0, 0);
		Assert.Equal(Color.red, enemy.gameObject.renderer.material.color);
		Assert.True(enemy.rigidbody.isKinematic);
		// 25 frames are expected to give 45 degrees about z. After the capture the body is
		// expected to be non-kinematic with x speed above 0, and to be destroyed between 4.9 and
		// 5.1 s.
		run(enemy, 0.5f);
		Assert.Equal(45, enemy.transform.eulerAngles.z, 3);
		hit(enemy, player.gameObject, Vector3.up);
		Assert.Same(player.transform, enemy.transform.parent);
		Assert.True(enemy.rigidbody.velocity.x > 0 && !enemy.rigidbody.isKinematic);
		run(enemy, 4.9f);
		Assert.Contains(enemy.gameObject, GameObject.scene);
		run(enemy, 0.2f);
		Assert.DoesNotContain(enemy.gameObject, GameObject.scene);
	}

	[Fact]
	public void EnemySpawner() {
		EnemySpawner spawner = add<EnemySpawner>("Spawner");
		spawner.amount = 3;
		spawner.maxScale = 3;
		spawner.minCapScaleFactor = 10;
		spawner.maxCapScaleFactor = 20;
		spawner.offset = new Vector3(2, 0, 0);
		spawner.offsetRandom = Vector3.up;
		start(spawner);
		Assert.Equal(3, spawner.transform.childCount);
		for(int i = 0; i < 3; i++){
			// The spawner is scene[0], and Destroy removes each checked enemy from the list, so
			// index 1 holds the next enemy. Enemy i sits at x = 2i, with y within ±i.
			GameObject enemy = GameObject.scene[1];
			Assert.Equal(2 * i, enemy.transform.position.x, 4);
			Assert.InRange(enemy.transform.position.y, -i, i);
			if(i > 0) Assert.NotEqual(i, enemy.transform.position.y);
			Assert.InRange(enemy.transform.localScale.x, 1, 3);
			Assert.InRange(enemy.GetComponent<Enemy_1>().captureScale, 10, 19);
			Object.Destroy(enemy);
		}
		spawner.type = "Enemy_2";
		start(spawner);
		Assert.Equal(3, spawner.transform.childCount);
		spawner.continuous = true;
		spawner.amount = 5;
		spawner.delay = 1;
		// Continuous spawning with delay 1: 1.1 s adds one enemy, and three more seconds stop the
		// count at amount 5.
		run(spawner, 1.1f);
		Assert.Equal(4, spawner.transform.childCount);
		run(spawner, 3);
		Assert.Equal(5, spawner.transform.childCount);
	}

	[Fact]
	public void FollowBall() {
		FollowBall camera = add<FollowBall>("Camera");
		camera.target = new GameObject("Ball").transform;
		camera.target.position = new Vector3(10, 5, 2);
		camera.zoom = 10;
		start(camera);
		// After 5 s the camera is expected over the target's x, above its y, and at z = 2 + zoom
		// 10 = 12.
		run(camera, 5);
		Assert.Equal(10, camera.transform.position.x, 2);
		Assert.InRange(camera.transform.position.y, 5.01f, 7);
		Assert.Equal(12, camera.transform.position.z);
		camera.zoom = 0;
		camera.transform.position = new Vector3(10, 5, -7);
		run(camera, 0.1f);
		Assert.Equal(-7, camera.transform.position.z);
	}

	[Fact]
	public void HealthBarGUI() {
		Screen.width = 800;
		Screen.height = 600;
		HealthBarGUI bar = add<HealthBarGUI>("Bar");
		bar.gameObject.AddComponent<GUITexture>().pixelInset = new Rect { width = 200, height = 20 };
		bar.player = new JC_PlayerController { health = 40 };
		run(start(bar), 0.02f);
		// 300 equals (800 − 200) / 2, and 80 is 40% of 200.
		Assert.True(bar.guiTexture.pixelInset.x == 300 && bar.guiTexture.pixelInset.y == 570);
		Assert.Equal(80, bar.guiTexture.pixelInset.width);
	}

	[Fact]
	public void MovingPlatform() {
		MovingPlatform platform = add<MovingPlatform>("Platform");
		platform.transform.position = new Vector3(1, 2, 3);
		platform.length = 4;
		start(platform);
		run(platform, 0.02f);
		Assert.Equal(new Vector3(1, 2, 3), platform.transform.position);
		// Each leg ends with the platform's small jump as time resets to 0.
		float[] expected = { 3, 5, 3.08f, 1.08f };
		for(int i = 0; i < 4; i++){
			run(platform, 0.5f);
			Assert.Equal(expected[i], platform.transform.position.x, 0.01f);
		}
	}

	[Fact]
	public void EditorPreviews() {
		MovingPlatform platform = start(add<MovingPlatform>("Platform"));
		platform.length = 2;
		platform.transform.position = new Vector3(1, 0, 0);
		platform.gameObject.SendMessage("OnDrawGizmos");
		Assert.True(Gizmos.cubeCenter == new Vector3(1, 0, 0) && Gizmos.lineTo == new Vector3(3, 5, 0));
		platform.transform.position = new Vector3(2, 0, 0);
		platform.gameObject.SendMessage("OnDrawGizmos");
		// During play the line starts where the platform was at Start. In the editor outside play,
		// it starts at the current position.
		Assert.Equal(new Vector3(1, 0, 0), Gizmos.lineFrom);
		Application.isEditor = true;
		Application.isPlaying = false;
		platform.gameObject.SendMessage("OnDrawGizmos");
		Application.isPlaying = true;
		Assert.Equal(new Vector3(2, 0, 0), Gizmos.lineFrom);
		EnemySpawner spawner = add<EnemySpawner>("Spawner");
		spawner.offset = new Vector3(0, 3, 0);
		spawner.gameObject.SendMessage("OnDrawGizmos");
		Assert.Equal(new Vector3(0, 3, 0), Gizmos.lineTo);
	}

	[Fact]
	public void WinTrigger() {
		WinTrigger goal = add<WinTrigger>("Goal", "WinTrigger");
		goal.transform.position = Vector3.up;
		start(goal).hasWon = true;
		// With hasWon set, 1.24 s takes the goal from y 1 to about 0.5, and another 1.24 s takes
		// it to 0, where it turns kinematic. 0.04 s later it is no longer kinematic.
		run(goal, 1.24f);
		Assert.Equal(0.5f, goal.transform.position.y, 0.02f);
		run(goal, 1.24f);
		Assert.True(goal.rigidbody.isKinematic);
		Assert.Equal(0, goal.transform.position.y, 0.02f);
		run(goal, 0.04f);
		Assert.False(goal.rigidbody.isKinematic);
		goal.transform.position = new Vector3(0, 2.1f, 0);
		run(goal, 0.02f);
		// Set at y 2.1, the goal turns kinematic within a frame, and its vertical speed then holds
		// for 3.5 s.
		Assert.True(goal.rigidbody.isKinematic);
		float velocity = goal.rigidbody.velocity.y;
		run(goal, 3.5f);
		Assert.Equal(velocity, goal.rigidbody.velocity.y);
	}

	[Fact]
	public void TheLevelRuns() {
		// Runs the example level. Exactly one reload request is expected, since Main stops at the
		// first one.
		Program.Main();
		Assert.Equal(1, Application.levelLoads);
	}
}
