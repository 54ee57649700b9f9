/// <summary>
/// The game's state, shared by the scripts. The defaults let a level play: not paused, not over,
/// fire enabled, no objective showing.
/// </summary>
public class GameConstants {
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isFireEnabled = true;
	public static bool isShowingObjective;
	public static bool isSlowMotionBullet;
	public static bool wasHeadShot;
	public static int totalKills;
	/// <summary>Name of the player's weapon object, the one carrying FPS.</summary>
	public static string SelectedWeaponName = "Rifle";
	/// <summary>What one hit takes off an enemy's health.</summary>
	public static float SelectedWeaponKillPower = 2f;
}
