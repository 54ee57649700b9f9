using UnityEngine;

/// <summary>
/// Counts periods of game time. Toggle returns true once each time a running, unpaused timer has
/// counted its duration, and the timer then counts the next period.
/// </summary>
public class Timer : MonoBehaviour {
	private float duration;
	private float elapsed;
	private bool running;
	private bool paused;

	void Update () {
		if(running && !paused){
			elapsed += Time.deltaTime;
		}
	}

	/// <summary>Changes the period without restarting.</summary>
	public void SetTimeDuration(float d){
		duration = d;
	}

	/// <summary>Starts a stopped timer from zero and leaves a running one alone.</summary>
	public void StartTimer(){
		if(!running){
			running = true;
			elapsed = 0f;
		}
	}

	public void Stop(){
		running = false;
	}

	public void pause(){
		paused = true;
	}

	public void resume(){
		paused = false;
	}

	public bool Toggle(){
		if(!running || paused || elapsed < duration){
			return false;
		}
		elapsed = 0f;
		return true;
	}
}
