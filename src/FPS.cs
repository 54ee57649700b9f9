using UnityEngine;

/// <summary>
/// The player's weapon: the player's health, kills and fire switch, and the end of the game.
/// </summary>
public class FPS : MonoBehaviour {
	public int health = 5;
	public int totalKills;

	void Start () {
		// The areas spawn nothing until they have the player.
		foreach(Area area in FindObjectsOfType(typeof(Area))){
			area.SetPlayer(this);
		}
	}

	public void SetTotalKills(int kills){
		totalKills = kills;
	}

	public void SetFireEnable(bool enable){
		GameConstants.isFireEnabled = enable;
	}

	/// <summary>One hit off the player's health; the game is over when none is left.</summary>
	public void DoDamage(){
		health--;
		if(health <= 0){
			GameConstants.isGameOver = true;
		}
	}

	/// <summary>Ends the game as won: it is over with health left.</summary>
	public void MissionSuccessfull(){
		GameConstants.isGameOver = true;
	}
}
