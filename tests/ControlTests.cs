/*
 * Drives the touch button, the scaled demo screen, the path mover, the mover held by a collision
 * and the two follower scripts, on a scene reset before each test. Input is faked by setting the
 * mouse position and button, then playing single frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The touch button, the demo screen, and the movers and followers, on an empty scene.</summary>
public class ControlTests {
	public ControlTests() {
		Level.Reset();
	}

	/// <summary>
	/// Each call plays exactly one frame, so a press and a release in consecutive calls fall on
	/// separate frames.
	/// </summary>
	static void Mouse(float x, float y, bool held) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseButtonHeld = held;
		Engine.Frame();
	}

	[Fact]
	public void TheButtonGrowsWhilePressedAndClicksOnceWhenReleasedInside() {
		Screen.width = 2560;
		Screen.height = 1440;
		GameObject eye = Level.Make("Main Camera", null, 0, 0, -10);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		GameObject go = Level.Make("Button");
		Sprite up = new Sprite { rect = new Rect(0, 0, 200, 100) }, down = new Sprite { rect = up.rect };
		go.AddComponent<SpriteRenderer>().sprite = up;
		Button button = go.AddComponent<Button>();
		button.texture1 = up;
		button.texture2 = down;
		button.hasTexture = true;
		int clicks = 0;
		button.TouchDown_Click_Event += () => clicks++;

		// A press far from the button sets the landscape orientation, and after it the button
		// rests at scale (2, 2, 1) without growing.
		Mouse(100, 100, true);
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Mouse(100, 100, false);
		Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
		// The touch area is 400 x 200 around the screen's centre, (1280, 720).
		Mouse(1470, 810, true);
		Engine.Play(0.5f);
		Assert.Equal(2.05f, go.transform.localScale.x, 0.01);
		Assert.Same(down, go.GetComponent<SpriteRenderer>().sprite);
		// (1490, 720) is 210 right of the centre, past the 200 half-width, so the held pointer has
		// left the button and it shrinks back to 2.
		Mouse(1490, 720, true);
		Engine.Play(0.5f);
		Assert.Equal(2, go.transform.localScale.x, 0.01);
		// (1280, 630) is 90 below the centre, inside the 100 half-height, so this press and
		// release counts as a click.
		Mouse(1280, 630, true);
		Mouse(1280, 630, false);
		Engine.Play(0.5f);
		Assert.Equal(1, clicks);
		Assert.Same(up, go.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(2, go.transform.localScale.x, 0.01);
		// A press that starts outside and is released inside gives no click.
		Mouse(100, 100, true);
		Mouse(1280, 720, true);
		Mouse(1280, 720, false);
		Assert.Equal(1, clicks);

		button.SetActive(false);
		Mouse(1280, 720, true);
		Mouse(1280, 720, false);
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void TheDemoDrawsItsTexturesScaledToTheScreen() {
		Demo demo = Level.Make("Demo").AddComponent<Demo>();
		demo.background = new Texture2D(1280, 720) { name = "background" };
		demo.button = new Texture2D(100, 50) { name = "button" };
		// The demo's draw calls are printed to the console, so the console is captured here and
		// restored before the lines are checked.
		TextWriter console = Console.Out;
		StringWriter drawn = new StringWriter();
		Console.SetOut(drawn);
		Screen.width = 640;
		Screen.height = 360;
		Engine.Frame();
		Screen.width = 2560;
		Screen.height = 1440;
		Engine.Frame();
		Console.SetOut(console);
		// The screen grows fourfold from 640 x 360 to 2560 x 1440, and so does every size and
		// offset: the button goes from 50 x 25 at x 40 to 200 x 100 at x 160.
		Assert.Equal(new[] {
			"GUI.DrawTexture (x:0.00, y:0.00, width:640.00, height:360.00) background",
			"GUI.DrawTexture (x:40.00, y:0.00, width:50.00, height:25.00) button",
			"GUI.DrawTexture (x:0.00, y:0.00, width:2560.00, height:1440.00) background",
			"GUI.DrawTexture (x:160.00, y:0.00, width:200.00, height:100.00) button",
		}, drawn.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void ACustomPathMovesAtFortyUnitsASecondAndStopsAtTheLastPoint() {
		GameObject points = Level.Make("Points");
		foreach (float x in new[] { 0f, 40f, 100f }) Level.Make("Point", points.transform, x, 0, 0);
		CustomPath mover = Level.Make("Mover").AddComponent<CustomPath>();
		mover.pathObject = points;
		// At 40 units a second, one second ends on the second point, x = 40. The whole 100 units
		// take 2.5 seconds, so after 3 seconds in all the mover rests on the last point.
		Engine.Play(1);
		Assert.Equal(40, mover.transform.position.x, 0.1);
		Engine.Play(2);
		Assert.True(Vector3.Distance(new Vector3(100, 0, 0), mover.transform.position) < 0.001f);
	}

	[Fact]
	public void ACollisionScriptIsHeldWhileTouchingAndGoesOnWhenTheContactEnds() {
		GameObject mover = Level.Make("Mover");
		mover.AddComponent<SphereCollider>();
		mover.AddComponent<Rigidbody>().isKinematic = true;
		mover.AddComponent<CollisionScript>();
		GameObject wall = Level.Make("Wall", null, 0, 0, 10);
		wall.AddComponent<SphereCollider>();
		// The kinematic mover stops where it touches the wall, at z = 10, and moves on once the
		// wall is inactive.
		Engine.Play(0.5f);
		Assert.Equal(10, mover.transform.position.z);
		wall.SetActive(false);
		Engine.Play(0.2f);
		Assert.Equal(20, mover.transform.position.z);
	}

	[Fact]
	public void FollowTransformTakesTheTargetsPositionAndForward() {
		Transform target = Level.Make("Target", null, 1, 2, 3).transform;
		target.forward = new Vector3(1, 0, 0);
		FollowTransform follower = Level.Make("Follower").AddComponent<FollowTransform>();
		follower.faceForward = true;
		Engine.Frame();
		Assert.Equal(Vector3.zero, follower.transform.position);
		follower.SetTarget(target);
		Engine.Frame();
		Assert.Equal(target.position, follower.transform.position);
		Assert.Equal(1, Vector3.Dot(target.forward, follower.transform.forward), 0.001);
	}

	[Fact]
	public void SmoothFollowFollowsXAndZAtItsOwnHeightLookingAtTheTarget() {
		Transform target = Level.Make("Target", null, 10, 0, 10).transform;
		SmoothFollow follower = Level.Make("Follower", null, 0, 5, 0).AddComponent<SmoothFollow>();
		Engine.Frame();
		Assert.Equal(new Vector3(0, 5, 0), follower.transform.position);
		follower.SetTarget(target);
		// SetTarget moves the follower onto the target at once, before any frame plays.
		Assert.Equal(target.position, follower.transform.position);
		follower.transform.position = new Vector3(10, 5, 10);
		target.position = new Vector3(20, 3, 30);
		// The follower takes the target's x and z but keeps its own height of 5, so it ends
		// straight above the target at (20, 3, 30) and looks straight down.
		Engine.Frame();
		Assert.Equal(new Vector3(20, 5, 30), follower.transform.position);
		Assert.Equal(-1, follower.transform.forward.y, 0.001);
	}
}
