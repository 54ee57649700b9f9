using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene and GameConstants are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
	readonly Level level = Level.Build();

	static List<Enemy> Enemies(Area area) =>
		UnityEngine.Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().Where(e => e.GetArea() == area).ToList();

	[Fact]
	public void AnAreaSpawnsAnEnemyThatWalksItsPath() {
		Engine.Play(2.2f);
		Enemy enemy = Enemies(level.enemyArea).Single();
		Vector3 before = enemy.transform.position;
		Engine.Play(1);
		Assert.True(Vector3.Distance(before, enemy.transform.position) > 1);
	}
}
