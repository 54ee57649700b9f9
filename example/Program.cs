// The start: plays the example level on the stand-in engine for up to 90 seconds of game time and
// prints what happens. Every 3 seconds the player lands a shot on the first enemy in sight, as the
// shooter's own code would.
using System;
using System.Collections.Generic;
using UnityEngine;

Level level = Level.Build();
HashSet<Enemy> seen = new HashSet<Enemy>();
int health = level.player.health;
float nextShot = 3;
while (Time.time < 90 && !GameConstants.isGameOver) {
	Engine.Frame();
	Enemy target = null;
	foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType(typeof(Enemy))) {
		if (seen.Add(enemy)) Console.WriteLine($"{Time.time:F2}s: {enemy.name} spawned on path {enemy.GetPathNo()}");
		EnemyFiring firing = enemy.GetComponent<EnemyFiring>();
		if (firing && firing.toggleCount == 1 && firing.prefab_fireEffect.activeSelf) Console.WriteLine($"{Time.time:F2}s: {enemy.name} fires a burst");
		if (!enemy.isHit && enemy.enemyType != Enemy.EnemyType.EnemyInCar) target ??= enemy;
	}
	if (level.player.health != health) Console.WriteLine($"{Time.time:F2}s: the player is hit, health {health = level.player.health}");
	if (Time.time >= nextShot && target) {
		nextShot += 3;
		target.decreaseHealth();
		Console.WriteLine($"{Time.time:F2}s: the player hits {target.name}, its health {target.GetHealth()}");
		if (target.GetHealth() <= 0) {
			target.HitMe();
			Console.WriteLine($"{Time.time:F2}s: {target.name} killed, kills {GameConstants.totalKills}");
		}
	}
}
Console.WriteLine(GameConstants.isGameOver ? $"{Time.time:F2}s: game over" : $"{Time.time:F2}s: the player holds out");
