/*
 * Plays the example level's enemy and civilian areas frame by frame. It checks which paths enemies
 * take, how they move, fire and die, how they free their paths, and how pausing, clearing and game
 * over stop them. Enemies are found by scanning the scene and keeping those in the given area.
 * Spawn narrows the enemy area to one path, so a test can take the single enemy that starts on it.
 * The bullet tests use Spawn too.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's scene and GameConstants are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The area and enemy jobs, played in the example level.</summary>
public class LevelTests {
	readonly Level level = Level.Build();

	/// <summary>
	/// Scans the scene again on each call, so destroyed enemies drop out and new ones show up.
	/// </summary>
	internal static List<Enemy> Enemies(Area area) =>
		UnityEngine.Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().Where(e => e.GetArea() == area).ToList();

	/// <summary>Leaves only that path of the enemy area open and plays until an enemy has started on it.</summary>
	internal static Enemy Spawn(Level level, string pathName) {
		// Clearing all three flags closes every other path. Single fails if more than one enemy is
		// in the area.
		foreach (iTweenPath p in level.enemyArea.GetComponentsInChildren<iTweenPath>())
			if (p.name != pathName) p.canContainSingleEnemyVehicle = p.canContainMultipleEnemyVehicles = p.giveFeedBackOnStop = false;
		while (Enemies(level.enemyArea).Count == 0) Engine.Frame();
		Engine.Frame();
		return Enemies(level.enemyArea).Single();
	}

	/// <summary>
	/// A shot counts on any frame where the fire-effect object is active.
	/// </summary>
	static bool Firing(Enemy e) => e.GetComponent<EnemyFiring>().prefab_fireEffect.activeSelf;

	[Fact]
	public void EnemiesSpawnOnPathsByTheirFlags() {
		HashSet<int> used = new HashSet<int>();
		// High health keeps enemy fire from ending the game during the up to 5000 frames needed to
		// see all four paths used.
		level.player.health = 1000;
		for (int frame = 0; frame < 5000 && used.Count < 4; frame++) {
			Engine.Frame();
			List<Enemy> enemies = Enemies(level.enemyArea);
			Assert.InRange(enemies.Count, 0, 3);
			foreach (Enemy e in enemies) {
				used.Add(e.GetPathNo());
				// Paths 0 to 2 hold one enemy at a time, and path 3 may hold several. Paths 0 and
				// 1 carry jeeps, each showing a different gunner. Paths 2 and 3 carry soldiers,
				// and only path 2's soldiers stop to attack.
				if (e.GetPathNo() < 3) Assert.Single(enemies, other => other.GetPathNo() == e.GetPathNo());
				Transform gunners = e.transform.GetChild(0);
				if (e.GetPathNo() < 2) {
					Assert.Equal("Jeep(Clone)", e.name);
					Assert.Equal(0.05f, e.speed);
					Assert.Equal(e.GetPathNo() == 1, gunners.GetChild(1).gameObject.activeSelf);
					Assert.Equal(e.GetPathNo() == 0, gunners.GetChild(2).gameObject.activeSelf);
				} else {
					Assert.Equal("Soldier(Clone)", e.name);
					Assert.Equal(e.GetPathNo() == 2 ? 0.2f : 0.1f, e.speed);
					Assert.Equal(e.GetPathNo() == 2, e.attackOnStop);
				}
			}
		}
		Assert.Equal(new[] { 0, 1, 2, 3 }, used.OrderBy(p => p));
	}

	[Fact]
	public void CiviliansDriveTheRoadUntilItsEndAndNotWhilePaused() {
		GameConstants.isGamePaused = true;
		Engine.Play(5);
		Assert.Empty(Enemies(level.civilianArea));
		GameConstants.isGamePaused = false;
		while (Enemies(level.civilianArea).Count == 0) Engine.Frame();
		Enemy car = Enemies(level.civilianArea).Single();
		Vector3 last = car.transform.position;
		while (car != null) {
			last = car.transform.position;
			// At most two cars run at once, all on path 0. last is where the first car stood on
			// its final frame, at the end of the road.
			Assert.InRange(Enemies(level.civilianArea).Count, 1, 2);
			Assert.All(Enemies(level.civilianArea), c => Assert.Equal(0, c.GetPathNo()));
			Engine.Frame();
		}
		Assert.True(Vector3.Distance(last, new Vector3(60, 0, 20)) < 0.25f);
	}

	[Fact]
	public void AnEnemyWalksItsPathWaitsBehindABoxAndLeavesAtTheEndFreeingThePath() {
		Enemy jeep = Spawn(level, "JeepPath");
		Engine.Play(1);
		Vector3 at = jeep.transform.position;
		// After one second the jeep is at 5% of its path, facing the point at 15%.
		Assert.True(Vector3.Distance(at, iTween.PointOnPath(jeep.paths, 0.05f)) < 0.1f);
		Assert.True(Vector3.Dot(jeep.transform.forward, (iTween.PointOnPath(jeep.paths, 0.15f) - at).normalized) > 0.99f);

		// A collider tagged box 10 units ahead holds the jeep where it stands until the box is
		// destroyed.
		GameObject box = Level.Make("Box", null, at.x + jeep.transform.forward.x * 10, 0, at.z + jeep.transform.forward.z * 10);
		box.tag = "box";
		box.AddComponent<SphereCollider>();
		Engine.Play(1);
		Assert.Equal(at, jeep.transform.position);

		UnityEngine.Object.Destroy(box);
		while (jeep != null) {
			at = jeep.transform.position;
			Engine.Frame();
		}
		Assert.True(Vector3.Distance(at, new Vector3(-40, 0, 80)) < 0.1f);
		// Only JeepPath is open, so the single enemy found here is a new one on the freed path.
		Engine.Play(5);
		Assert.Single(Enemies(level.enemyArea));
	}

	[Fact]
	public void ASoldierFiresBurstsThatWearThePlayerDownAndTheEndStopsTheGame() {
		Enemy soldier = Spawn(level, "SoldierPath");
		float start = Time.time;
		List<float> shots = new List<float>();
		int health = level.player.health;
		while (!GameConstants.isGameOver) {
			Engine.Frame();
			if (Firing(soldier)) shots.Add(Time.time);
			// Every drop in health falls on a frame that shows a shot.
			if (level.player.health < health) Assert.Equal(shots.Last(), Time.time);
			health = level.player.health;
		}
		// The first shot comes at least 2 seconds after the spawn, and the first burst is 5 shots,
		// each under 0.5 seconds after the one before.
		Assert.True(shots[0] - start >= 2);
		Assert.Equal(5, shots.TakeWhile((t, i) => i == 0 || t - shots[i - 1] < 0.5f).Count());
		Assert.Equal(0, level.player.health);

		List<Enemy> cars = Enemies(level.civilianArea);
		Assert.NotEmpty(cars);
		Vector3[] at = cars.Select(c => c.transform.position).ToArray();
		// Once the game is over the civilian cars stand still and no new enemy spawns.
		Engine.Play(5);
		Assert.Equal(at, Enemies(level.civilianArea).Select(c => c.transform.position));
		Assert.Single(Enemies(level.enemyArea));
	}

	[Fact]
	public void EachHitTakesTheKillPowerOffTheHealthBar() {
		Enemy soldier = Spawn(level, "SoldierPath");
		soldier.decreaseHealth();
		Assert.Equal(4, soldier.GetHealth());
		Assert.Equal(0.67f, soldier.enemyHealthBar.transform.localScale.x, 2);
		// Once HitMe has been called, decreaseHealth leaves the health at 4.
		soldier.HitMe();
		soldier.decreaseHealth();
		Assert.Equal(4, soldier.GetHealth());
	}

	[Fact]
	public void KillingASoldierCountsOnceHidesItsBarStopsItsFireAndPinsItsDeath() {
		Enemy soldier = Spawn(level, "SoldierPath");
		Transform model = soldier.transform.GetChild(0);
		Vector3 fell = model.position;
		soldier.HitMe();
		// A second hit on a soldier that is already hit adds no second kill.
		soldier.HitMe();
		Assert.Equal(1, GameConstants.totalKills);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
		Assert.Equal(1, level.player.totalKills);
		Assert.False(soldier.transform.Find("enemyhealth").gameObject.activeSelf);
		Assert.Equal("Death", soldier.GetAnimation());
		Assert.Equal(2f, model.animation["Death"].speed);
		Engine.Frame();
		// One frame later the fallen model is raised by 1 and the soldier is gone.
		Assert.Equal(fell.y + 1, model.position.y);
		Assert.True(soldier == null);
	}

	[Fact]
	public void KillingAJeepLeavesAnExplosionAndFreesItsPath() {
		Enemy jeep = Spawn(level, "JeepPath");
		jeep.HitMe();
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.True(GameObject.Find("blastSound").audio.isPlaying);
		Engine.Frame();
		Assert.True(jeep == null);
		Engine.Play(4);
		Assert.Single(Enemies(level.enemyArea));
	}

	[Fact]
	public void ClearingTheAreaHitsEveryEnemyAndDestroysItAfterFourSeconds() {
		Engine.Play(8);
		List<Enemy> enemies = Enemies(level.enemyArea);
		Assert.NotEmpty(enemies);
		List<int> singlePaths = enemies.Select(e => e.GetPathNo()).Where(p => p < 3).ToList();
		Assert.NotEmpty(singlePaths);
		level.enemyArea.ClearArea();
		Assert.All(enemies, e => Assert.True(e.isHit));
		// The area's private enemyArray is read by reflection, and clearing empties it at once.
		// The hit enemies are destroyed only between 3.9 and 4.1 seconds later, and their
		// single-enemy paths then take new enemies.
		Assert.Empty((ArrayList)typeof(Area).GetField("enemyArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level.enemyArea));
		Engine.Play(3.9f);
		Assert.All(enemies, e => Assert.True(e != null));
		Engine.Play(0.2f);
		Assert.All(enemies, e => Assert.True(e == null));
		Engine.Play(8);
		Assert.Contains(Enemies(level.enemyArea), e => singlePaths.Contains(e.GetPathNo()));
	}

	[Fact]
	public void APausedAreaNeitherSpawnsNorMovesNorFiresUntilResumed() {
		// 2.2 seconds give exactly one enemy. Pausing both the flag and the area then stops its
		// fire, its movement and any new spawn for 500 frames.
		Engine.Play(2.2f);
		Enemy enemy = Enemies(level.enemyArea).Single();
		GameConstants.isGamePaused = true;
		level.enemyArea.Pause();
		Vector3 at = enemy.transform.position;
		for (int frame = 0; frame < 500; frame++) {
			Engine.Frame();
			Assert.False(Firing(enemy));
		}
		Assert.Equal(at, enemy.transform.position);
		Assert.Single(Enemies(level.enemyArea));

		GameConstants.isGamePaused = false;
		level.enemyArea.Resume();
		bool fired = false;
		for (int frame = 0; frame < 250; frame++) {
			Engine.Frame();
			fired |= Firing(enemy);
		}
		Assert.True(fired);
		Assert.NotEqual(at, enemy.transform.position);
		Assert.True(Enemies(level.enemyArea).Count > 1);
	}
}
