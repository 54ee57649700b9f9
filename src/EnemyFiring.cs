/*
 * Runs an enemy's fire cycle on two timers. When enemyFireTime's Toggle reports true, it stops and
 * FiringTime starts. Each FiringTime toggle is one shot that plays fireAudio and shows muzzle
 * effects that match enemyType. After totalBulletToFire shots the burst ends, may damage the
 * player, and the wait restarts with StartTimeDelay.
 */
using UnityEngine;

public class EnemyFiring : MonoBehaviour {
	
	private GameObject prefab_timer;
	public Timer enemyFireTime;
	private Timer FiringTime;
	public float StartBeginTime = 2f;
	public float StartTimeDelay = 10f;
	public float FireTimeDelay = 1f;
	public int toggleCount = 0;
	public int totalBulletToFire =10;
	public GameObject prefab_fireEffect;
	public GameObject rightFireMuzzel;
	public GameObject leftFireMuzzel;
	
	public GameObject fireAudio;
	private Enemy enemyScript;
	private int selectedBullet;
	private FPS player;
	// Use this for initialization
	void Start () {
		// Both timers are copies of the fireTimer-tagged object, which must exist when Start runs.
		prefab_timer = GameObject.FindGameObjectWithTag("fireTimer");
		enemyFireTime = CreateTimer(StartBeginTime);
		FiringTime = CreateTimer(FireTimeDelay);
		enemyScript = transform.GetComponent<Enemy>();
	}
	
	// Update is called once per frame
	void Update () {
		// Once the enemy is hit, both timers are stopped every frame and nothing further fires.
		if(enemyScript.isHit){
			enemyFireTime.Stop();
			FiringTime.Stop();
			return;
		}
		if(enemyScript.enemyType==Enemy.EnemyType.EnemyInJeep || enemyScript.enemyType==Enemy.EnemyType.EnemyStanding){
			// Effects are hidden at the start of each frame, so a shot's flash is visible for only
			// the frame it fires.
			prefab_fireEffect.SetActive(false);
		}
		if(enemyScript.enemyType==Enemy.EnemyType.EnemyInCar){
			rightFireMuzzel.SetActive(false);
			leftFireMuzzel.SetActive(false);
		}
		
		if (enemyFireTime.Toggle()) {
			enemyFireTime.Stop();
			FiringTime.StartTimer();
		}
		if (FiringTime.Toggle ()) {
			if(enemyScript.enemyType==Enemy.EnemyType.EnemyInJeep || enemyScript.enemyType==Enemy.EnemyType.EnemyStanding){
				fireAudio.audio.Play();
				prefab_fireEffect.SetActive(true);
			}
			if(enemyScript.enemyType==Enemy.EnemyType.EnemyInCar){
				fireAudio.audio.Play();
				rightFireMuzzel.SetActive(true);
				leftFireMuzzel.SetActive(true);
			}
			// The count starts at 0, so the burst ends on shot number totalBulletToFire.
			// Random.Range(0,10) returns 0 to 9, so values 5 to 9 mean half of bursts deal damage.
			if(toggleCount >= totalBulletToFire - 1){
				FiringTime.Stop();
				selectedBullet = Random.Range(0, 10);
				if(selectedBullet>4){
					player = (FPS) GameObject.Find(GameConstants.SelectedWeaponName).gameObject.GetComponent("FPS");
					player.DoDamage();
				}
				// The first wait uses StartBeginTime, 2 by default, and later waits use
				// StartTimeDelay, 10 by default.
				enemyFireTime.StartTimer();
				enemyFireTime.SetTimeDuration(StartTimeDelay);
				toggleCount=0;
			}
			else{
				toggleCount++;
			}
			
		}
		
	}
	private Timer CreateTimer(float delay_){
		GameObject timerObject = (GameObject) Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer newTimer = (Timer) timerObject.GetComponent("Timer");
		newTimer.SetTimeDuration(delay_);
		return newTimer;
	}
}
