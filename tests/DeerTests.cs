/*
 * Runs the deer scripts on deer built by hand next to the example level: a deer walking its path
 * to the end, a herd walking to its places and then fleeing, animation events passed from the
 * model up to the deer, the mirrored running death, and the kinematic body.
 */
using UnityEngine;
using Xunit;

/// <summary>The deer's jobs, played beside the example level.</summary>
public class DeerTests {
	readonly Level level = Level.Build();

	/// <summary>
	/// A deer: Enemy on the root tagged "Deer", the model with its animation and the RedDeer mesh.
	/// Its Enemy is disabled: these jobs use none of Enemy's Start and Update, which would need a
	/// standing enemy's EnemyFiring.
	/// </summary>
	static Enemy Deer(float x, float z) {
		// The tests rely on this layout: child 0 is the model, which holds the Animation and the
		// RedDeer renderer whose texture shows a wound.
		GameObject deer = Level.Make("Deer", null, x, 0, z);
		deer.tag = "Deer";
		Transform model = Level.Make("Model", deer.transform).transform;
		model.gameObject.AddComponent<Animation>();
		Level.Make("RedDeer", model).AddComponent<MeshRenderer>();
		Enemy enemy = deer.AddComponent<Enemy>();
		enemy.enemyType = Enemy.EnemyType.EnemyStanding;
		enemy.enabled = false;
		return enemy;
	}

	[Fact]
	public void ADeerWalksEveryPointOfItsPathAndIsThenDestroyed() {
		Enemy deer = Deer(0, 0);
		deer.paths = new[] { new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
		deer.moveDeer();
		bool passedFirst = false;
		Vector3 last = Vector3.zero;
		// The position is read before each frame, so last holds where the deer stood on its final
		// frame before it was destroyed.
		while (deer != null && Time.time < 5) {
			last = deer.transform.position;
			passedFirst |= Vector3.Distance(last, deer.paths[0]) < 0.01f;
			Engine.Frame();
		}
		Assert.True(passedFirst);
		Assert.True(Vector3.Distance(last, deer.paths[1]) < 0.01f);
		Assert.InRange(Time.time, 2, 2.1f);
	}

	[Fact]
	public void AHerdWalksToItsPlacesAndFleesThreeSecondsAfterTheAlert() {
		GameObject herd = Level.Make("Herd");
		DeerMovementScript script = herd.AddComponent<DeerMovementScript>();
		Enemy deer = Deer(20, 0);
		script.deers = new[] { deer.transform };
		script.movePos = new[] { new Vector3(20, 0, 10) };
		script.fleePoint = new[] { Level.Make("Flee", null, 20, 0, 60).transform };
		script.doAlert = true;
		// Going from z = 0 towards z = 10, 2.5 seconds bring the deer about halfway, to z = 5.
		Engine.Play(2.5f);
		Assert.Equal(5, deer.transform.position.z, 0.2);
		Engine.Play(3);
		// The alert message clears doAlert. The deer then holds its place for three seconds before
		// it runs towards the flee point.
		herd.SendMessage("startDeerRunning");
		Assert.False(script.doAlert);
		Engine.Play(3);
		Assert.Equal(10, deer.transform.position.z, 0.5);
		// Another 2.5 seconds bring it halfway from z = 10 to the flee point at z = 60.
		Engine.Play(2.5f);
		Assert.Equal(35, deer.transform.position.z, 0.5);
	}

	[Fact]
	public void TheModelRelaysAnimationEventsToTheDeer() {
		Enemy deer = Deer(0, 0);
		GameObject model = deer.transform.GetChild(0).gameObject;
		model.AddComponent<DeerAnimationScript>();
		// This model's parent has no Enemy, and the event sent to it at the end must not throw.
		GameObject alone = Level.Make("Model", Level.Make("Stag").transform);
		alone.AddComponent<DeerAnimationScript>();
		Engine.Frame();
		// Events 1 and 2 both put the deer into Death and end the slow-motion shot.
		foreach (int index in new[] { 1, 2 }) {
			GameConstants.isSlowMotionBullet = true;
			model.animation.Play("Eating");
			model.SendMessage("DeerAnimationEvent", index);
			Assert.Equal("Death", deer.GetAnimation());
			Assert.False(GameConstants.isSlowMotionBullet);
		}
		alone.SendMessage("DeerAnimationEvent", 1);
	}

	[Fact]
	public void ARunningDeerDiesMirroredAndWoundedUnlessHitInTheHead() {
		foreach (bool headShot in new[] { false, true }) {
			Enemy deer = Deer(0, 0);
			deer.SetPlayer(level.player);
			// Both animation names count as running. Only a shot that misses the head swaps in the
			// wounded texture.
			deer.animationName = headShot ? "Jump" : "Run Loop";
			GameConstants.wasHeadShot = headShot;
			deer.HitMe();
			Transform model = deer.transform.GetChild(0);
			Assert.Equal(-1, model.localScale.x);
			Assert.Equal("run_death", deer.GetAnimation());
			Assert.Equal(headShot ? null : Engine.resources["Images/deerwounded"], model.Find("RedDeer").renderer.material.mainTexture);
		}
	}

	[Fact]
	public void TheDeerAnimatorMakesItsBodyKinematic() {
		Rigidbody body = Level.Make("Model").AddComponent<Rigidbody>();
		body.gameObject.AddComponent<DeerAnimator>();
		Engine.Frame();
		Assert.True(body.isKinematic);
	}
}
