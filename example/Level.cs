// The example level, built in code as a designer would place it in the engine's scene, with blank
// placeholder art: the objects the scripts look up, an area of armed enemies and an area of
// civilian cars. The start plays it, and the tests play the same level.
using UnityEngine;

/// <summary>
/// Holds the parts of a built level that callers drive or inspect: the weapon's FPS, the two areas,
/// the soldier, jeep and car prefabs and the active bullet. Only Build fills these fields.
/// </summary>
public class Level {
	public FPS player;
	public Area enemyArea, civilianArea;
	public GameObject soldier, jeep, car, bullet;

	/// <summary>An empty scene, and the game's state as a level starts.</summary>
	public static void Reset() {
		Engine.Reset();
		// A fixed seed makes Random.Range give the same sequence on every run, so each run of the
		// level, the start's or a test's, spawns alike.
		Random.seed = 42;
		// GameConstants is static and outlives a level, so a game over, pause or kill count left
		// by an earlier level in the same process would otherwise carry into this one.
		GameConstants.isGameOver = GameConstants.isGamePaused = GameConstants.isShowingObjective = false;
		GameConstants.isSlowMotionBullet = GameConstants.wasHeadShot = false;
		GameConstants.isFireEnabled = true;
		GameConstants.totalKills = 0;
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to the parent; the parent
	/// setter keeps the world position, so in the other order they would be world coordinates.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Sound(string name) {
		GameObject go = Make(name);
		go.AddComponent<AudioSource>();
		return go;
	}

	static GameObject Tagged(string name, string tag) {
		GameObject go = Make(name);
		go.tag = tag;
		return go;
	}

	/// <summary>A prefab: inactive until Enemy.SetPathPoints activates its clone.</summary>
	static GameObject Prefab(string name, string tag, float radius) {
		GameObject go = Tagged(name, tag);
		// Inactive, the prefab itself gets no Start or Update and is not found by
		// FindObjectsOfType.
		go.SetActive(false);
		go.AddComponent<SphereCollider>().radius = radius;
		return go;
	}

	static Enemy Mover(GameObject root, Enemy.EnemyType type) {
		Enemy enemy = root.AddComponent<Enemy>();
		enemy.enemyType = type;
		enemy.currentAnimation_ = Enemy.CurrentAnimation.Walk;
		enemy.speed = 0.1f;
		return enemy;
	}

	/// <summary>An enemy with a health bar that shoots at the player with a gun, a fire effect and a fire sound.</summary>
	static Enemy Armed(GameObject root, Enemy.EnemyType type, Transform player) {
		Enemy enemy = Mover(root, type);
		enemy.target_fps = player;
		enemy.jeepGun = Make("Gun", root.transform, 0, 1.2f, 0.5f);
		enemy.enemyHealthBar = Make("bar", Make("enemyhealth", root.transform, 0, 2.5f, 0).transform);
		EnemyFiring firing = root.AddComponent<EnemyFiring>();
		firing.prefab_fireEffect = Make("FireEffect", root.transform, 0, 1.2f, 1);
		firing.fireAudio = Sound("FireSound");
		// Sound makes a root object at the origin and the parent setter keeps that world position;
		// the prefab root is also at the origin while building, so the sound ends at local zero.
		firing.fireAudio.transform.parent = root.transform;
		firing.StartTimeDelay = 4;
		firing.FireTimeDelay = 0.2f;
		firing.totalBulletToFire = 5;
		return enemy;
	}

	static iTweenPath Path(Transform paths, string name, float speed, params Vector3[] nodes) {
		GameObject go = Make(name, paths);
		// A speed of 0, as for CrowdPath and Checkpoint, adds no Speed component to the path
		// object.
		if (speed > 0) go.AddComponent<Speed>().speed = speed;
		iTweenPath path = go.AddComponent<iTweenPath>();
		path.nodes = nodes;
		return path;
	}

	/// <summary>
	/// Builds an area root with the children Paths and EnemyObject, then the Area component, and
	/// hands Paths back through paths so Build can hang path objects under it.
	/// </summary>
	static Area AreaOf(string name, Area.AreaType type, out Transform paths) {
		GameObject go = Make(name);
		paths = Make("Paths", go.transform).transform;
		Make("EnemyObject", go.transform);
		Area area = go.AddComponent<Area>();
		area.areaType = type;
		return area;
	}

	public static Level Build() {
		// Reset comes first so no object of an earlier level or its GameConstants state is left;
		// nothing built here starts until the first Engine.Frame.
		Reset();
		Level level = new Level();
		Tagged("Timer", "Timer").AddComponent<Timer>();
		Tagged("fireTimer", "fireTimer").AddComponent<Timer>();
		Sound("blastSound");
		Make("HeadshotText", null, 0, 5, 10).AddComponent<MeshRenderer>().material.color.a = 0;
		// Named by SelectedWeaponName, so a lookup by that name finds the object that carries FPS.
		GameObject weapon = Make(GameConstants.SelectedWeaponName, null, 0, 2, 0);
		level.player = weapon.AddComponent<FPS>();
		GameObject eye = Make("Main Camera", weapon.transform);
		// Tagged MainCamera so Camera.main finds this camera, a child of the weapon that moves
		// with it.
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		GameObject explosion = Make("Explosion", null, 0, -100, 0);
		explosion.AddComponent<ParticleSystem>();
		GameObject impact = Make("impactBlood", null, 0, -100, 0);
		impact.AddComponent<ParticleSystem>();
		Make("Drops", impact.transform).AddComponent<ParticleSystem>();
		// Registered so Resources.Load under this path returns the impact object.
		Engine.resources["Models/BulletImpacts/Resources/effects/impactBlood"] = impact;
		Engine.resources["Images/deerwounded"] = new Texture2D(1, 1) { name = "deerwounded" };

		level.bullet = Make("Bullet", null, 0, 2, 1);
		level.bullet.AddComponent<Rigidbody>();
		level.bullet.AddComponent<SphereCollider>().radius = 0.1f;
		Make("Mesh", level.bullet.transform).AddComponent<MeshRenderer>();
		Make("BulletCamera", level.bullet.transform).AddComponent<Camera>().gameObject.SetActive(false);
		Make("Deer", level.bullet.transform).AddComponent<MeshRenderer>().gameObject.SetActive(false);
		Bullet shot = level.bullet.AddComponent<Bullet>();
		shot.bulletBloodImpactAudio = Sound("bloodImpactSound");
		shot.enemyDeathAudio = Sound("enemyDeathSound");

		level.soldier = Prefab("Soldier", "Untagged", 1);
		Make("Model", level.soldier.transform).AddComponent<Animation>();
		GameObject head = Make("Head", level.soldier.transform, 0, 1.7f, 0);
		head.tag = "DeerCollider";
		head.AddComponent<SphereCollider>().radius = 0.3f;
		Armed(level.soldier, Enemy.EnemyType.EnemyStanding, weapon.transform);

		level.jeep = Prefab("Jeep", "vehicle", 2);
		Transform body = Make("Body", level.jeep.transform).transform;
		Make("Driver", body);
		Make("LeftGunner", body, -1, 1, 0);
		Make("RightGunner", body, 1, 1, 0);
		// Instantiate keeps references to objects outside the cloned hierarchy, so every jeep and
		// car clone shares this one Explosion object.
		Armed(level.jeep, Enemy.EnemyType.EnemyInJeep, weapon.transform).prefeb_explosion = explosion;

		level.car = Prefab("Car", "vehicle", 2);
		Make("Body", level.car.transform);
		// The car gets Mover alone, with no EnemyFiring, gun or health bar.
		Mover(level.car, Enemy.EnemyType.EnemyInCar).prefeb_explosion = explosion;

		level.enemyArea = AreaOf("EnemyArea", Area.AreaType.EnemyWithGUN, out Transform paths);
		iTweenPath jeepPath = Path(paths, "JeepPath", 0.05f, new Vector3(40, 0, 80), new Vector3(0, 0, 70), new Vector3(-40, 0, 80));
		jeepPath.canContainSingleEnemyVehicle = jeepPath.isLeft = true;
		iTweenPath rightPath = Path(paths, "RightJeepPath", 0.05f, new Vector3(-40, 0, 95), new Vector3(40, 0, 95));
		rightPath.canContainSingleEnemyVehicle = rightPath.isRight = true;
		Path(paths, "SoldierPath", 0.2f, new Vector3(-30, 0, 50), new Vector3(-10, 0, 40)).giveFeedBackOnStop = true;
		Path(paths, "CrowdPath", 0, new Vector3(10, 0, 50), new Vector3(25, 0, 35)).canContainMultipleEnemyVehicles = true;
		level.enemyArea.enemy_prefab = new[] { level.soldier, level.jeep };
		level.enemyArea.maxEnemyCount = 3;
		level.enemyArea.timerValueMin = 2;
		level.enemyArea.timerValueMax = 4;

		level.civilianArea = AreaOf("Road", Area.AreaType.civilianVehicle, out Transform lanes);
		Path(lanes, "RoadPath", 0.1f, new Vector3(-60, 0, 20), new Vector3(60, 0, 20));
		Path(lanes, "Checkpoint", 0, new Vector3(60, 0, 25), new Vector3(-60, 0, 25)).giveFeedBackOnStop = true;
		level.civilianArea.vehicle_prefab = new[] { level.car };
		level.civilianArea.maxEnemyCount = 0;
		level.civilianArea.maxCivilianCarCount = 2;
		level.civilianArea.vehicleTimerMin = 1;
		level.civilianArea.vehicleTimerMax = 3;
		return level;
	}
}
