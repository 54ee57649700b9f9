/*
 * Fires the slow-motion bullet at a soldier spawned in the example level, then checks the head
 * shot, the kill count, the sounds and blood, the camera child that keeps looking at the head, and
 * how fire and the game state come back afterwards. xUnit makes a new instance for each test, so
 * each test builds its own level.
 */
using UnityEngine;
using Xunit;

/// <summary>The slow-motion kill shot, launched at a soldier of the example level as a shooter would.</summary>
public class BulletTests {
	readonly Level level = Level.Build();

	/// <summary>
	/// Sets the bullet up the way a shot does: its camera shown, aimed at the target's Head, the
	/// slow-motion flag raised and the player's fire turned off. The first test expects fire to be
	/// back on after the shot.
	/// </summary>
	Bullet Launch(Enemy target) {
		Bullet bullet = ((GameObject)UnityEngine.Object.Instantiate(level.bullet, new Vector3(0, 2, 1), Quaternion.identity)).GetComponent<Bullet>();
		bullet.showCamera();
		bullet.setTargetObject(target.transform.Find("Head").gameObject);
		GameConstants.isSlowMotionBullet = true;
		level.player.SetFireEnable(false);
		return bullet;
	}

	[Fact]
	public void TheBulletKillsASoldierWithAHeadShotAndWinsTheGame() {
		Enemy soldier = LevelTests.Spawn(level, "SoldierPath");
		Bullet bullet = Launch(soldier);
		Transform eye = bullet.transform.GetChild(1);
		for (int frame = 0; frame < 500 && !soldier.isHit; frame++) Engine.Frame();
		Assert.True(soldier.isHitInHead);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
		Assert.True(GameObject.Find("bloodImpactSound").audio.isPlaying && GameObject.Find("enemyDeathSound").audio.isPlaying);
		Assert.True(GameObject.Find("impactBlood(Clone)").particleSystem.isPlaying);
		Assert.True(Vector3.Dot(eye.forward, (soldier.transform.Find("Head").position - eye.position).normalized) > 0.99f);
		// Apart from the bullet's own transform, the eye is the only transform still under it.
		Assert.Equal(new[] { eye }, bullet.transform.GetComponentsInChildren<Transform>()[1..]);
		Assert.False(GameConstants.isFireEnabled);

		Engine.Play(3.2f);
		Assert.Equal(1, GameConstants.totalKills);
		Assert.True(GameConstants.isGameOver && level.player.health > 0);
		Assert.True(GameConstants.isFireEnabled);
		Assert.True(bullet == null);
		Transform banner = GameObject.Find("HeadshotText").transform;
		Assert.Equal(7, banner.position.y, 3);
		Assert.Equal(1, banner.renderer.material.color.a);
	}

	[Fact]
	public void ABulletWithoutATargetThatTouchesAHeadStillGoesAway() {
		Transform head = LevelTests.Spawn(level, "SoldierPath").transform.Find("Head");
		GameObject bullet = (GameObject)UnityEngine.Object.Instantiate(level.bullet, head.position, Quaternion.identity);
		// With no target set, touching the head alone must remove the bullet within 2.1 seconds.
		Engine.Play(2.1f);
		Assert.True(bullet == null);
	}

	[Fact]
	public void APausedBulletStandsStill() {
		Bullet bullet = Launch(LevelTests.Spawn(level, "SoldierPath"));
		Engine.Play(0.2f);
		GameConstants.isGamePaused = true;
		Vector3 at = bullet.transform.position;
		Engine.Play(1);
		Assert.Equal(at, bullet.transform.position);
	}
}
