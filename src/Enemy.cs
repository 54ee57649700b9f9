/*
 * Controls one enemy or deer. Start finds shared scene objects, freezes child rigidbodies and, for
 * standing enemies, plays the chosen clip. Each unpaused frame, running or walking enemies advance
 * along paths through iTween unless a vehicle, deer or box is within 20 units ahead. HitMe records
 * the kill once and plays the matching death. EnemyFiring reads isHit and enemyType, while this
 * class starts that component's enemyFireTime timer.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	// Makes sure you can only chose an option inside the options array
	public enum CurrentAnimation{
		RunLoop,
		IdleAnimation1,
		IdleAnimation2,
		Eating,
		Walk,
		Idle,
		Firing,
		Death
	};

	public enum EnemyType{
		EnemyInCar,
		EnemyStanding,
		EnemyInJeep
	};

	protected Component[] rigidbodies;
	protected Component[] sphereColliders;
	protected Area area;
	private EnemyFiring fireEnable;
	
	public GameObject jeepGun;
	public Transform target_fps;
	public float fireRate = 0.1f;
	
	protected FPS player;
	public GameObject weapon;
	public GameObject prefeb_explosion;
	private bool isDead = false;
	public bool isHeadshotLocked;
	public bool displayStats;
	
	public EnemyType enemyType;
	private GameObject blastAudio;
	
	/// <summary>
	/// Set by HitMe or when the path end is reached without attackOnStop. It then blocks movement,
	/// health loss and path changes, and makes EnemyFiring stop both timers.
	/// </summary>
	public bool isHit = false;
	public bool isHitInHead;
	protected float elapsedTime = 0f;
	
	public CurrentAnimation currentAnimation_;
	
	
	/// <summary>
	/// Hides Component.tag; DeerMovementScript uses this value as an index into its fleePoint
	/// array.
	/// </summary>
	public int tag;
	public string animationName;
	
	/// <summary>
	/// Progress from 0 to 1 along paths, growing by speed per second. At the default 0.0015 a full
	/// path takes about 667 seconds.
	/// </summary>
	private float pathPercentage=0f;
	private RaycastHit hit = new RaycastHit();
	
	public bool attackOnStop = false;
	public bool isFiring;
	public int pathNo_;
	public Vector3[] paths;
	private Vector3[] path;
	private Vector3 rootPosition; 
	private GameObject particle;
	public float enemyTotalHealth = 6;
	protected GameObject timerPrefab;
	protected Timer timer;
	protected Area.AreaType areaType;
	private int subPathNum;
	private Vector3[] selectedPath;
	private bool wasPaused = false;
	public GameObject enemyHealthBar;
	public float enemyCurrentHealth;
	public float enemyLife = 0f;
	private float localScaleX=1f;
	private bool isBulletHit =false;
	/// <summary>
	/// Static, so all Enemy instances share it, and each Start overwrites it with its own first
	/// child.
	/// </summary>
	private static Transform deer;
	
	public float speed = 0.0015f;

	private Vector3 deerPos;
	private Vector3 deadEnemyPos;

	// Default path stuff
	private int pointCount = 6;
	private float pathLength = 20.0f;
	private float pointDeviation = 3.0f;
	
	// Use this for initialization
	void Start () {
		enemyCurrentHealth = enemyTotalHealth;
		blastAudio = GameObject.Find ("blastSound");		
		// Child 0 is treated as the animated model throughout: its animation, position and scale.
		deer = transform.GetChild (0);
		
		timerPrefab = GameObject.FindGameObjectWithTag ("Timer");
		// The player's FPS component is found through the weapon named in GameConstants; SetPlayer
		// can replace it later.
		weapon = GameObject.Find(GameConstants.SelectedWeaponName);
		player = weapon.GetComponent<FPS>();
		
		rigidbodies = GetComponentsInChildren<Rigidbody>();
		sphereColliders = GetComponentsInChildren<SphereCollider>();
		
		
		// Kinematic bodies ignore gravity and forces, so the child parts move only with animation
		// and transforms.
		for(int i =0; i < rigidbodies.Length; i ++)
		{
			((Rigidbody) (rigidbodies[i])).isKinematic = true;
		}
		
		timer = CreateTimer(1);
		
		// Only standing enemies start a clip here, and not while the game is paused.
		if(enemyType==EnemyType.EnemyStanding && !GameConstants.isGamePaused){
			animationName = currentAnimation_.ToString();
			transform.GetChild(0).animation [animationName].speed = 1.0f;
			transform.GetChild(0).animation.Play(currentAnimation_.ToString(),PlayMode.StopAll);
		}
		
		
	}
	
	public string GetAnimation(){
		return transform.GetChild(0).animation.clip.name; 
	}

	void OnDrawGizmos () {
	}
	
	void PlaceCharacter () { 
		RaycastHit myRayCast = new RaycastHit();
		if(Physics.Raycast(transform.GetChild(0).position, Vector3.down, out myRayCast)){
		}
	}
	
	public void EnableEnemyCamera(){
		transform.GetChild(1).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The isHit guard means repeated hits count one kill only. The new total is written to
	/// PlayerPrefs at once and passed to the player.
	/// </summary>
	public void HitMe(){
		Debug.Log("enter in HITME function");	
		if(!isHit){
			isHit = true;
			GameConstants.totalKills++;
			PlayerPrefs.SetInt ("TotalKills", GameConstants.totalKills);
			PlayerPrefs.Save ();
			// Cars and jeeps spawn an explosion that is destroyed after one second and play the
			// blastSound object's audio.
			if(enemyType == EnemyType.EnemyInJeep || enemyType == EnemyType.EnemyInCar){
				GameObject exp = (GameObject) Instantiate(prefeb_explosion, transform.position, Quaternion.identity);
				blastAudio.GetComponent<AudioSource>().audio.Play();
				Destroy(exp, 1.0f);
				Debug.Log("enemy car blast sound here in enemyScript");
			}
			
			player.SetTotalKills(GameConstants.totalKills);
			
			if(animationName=="Run Loop" || animationName =="Jump"){
				GameConstants.isSlowMotionBullet=false;
				transform.GetChild(0).animation.Stop();
				// Negating the x scale mirrors the model before run_death plays.
				transform.GetChild(0).localScale = new Vector3(-transform.GetChild(0).transform.localScale.x,transform.GetChild(0).transform.localScale.y,transform.GetChild(0).transform.localScale.z);
				transform.GetChild(0).animation.Play("run_death");
				animationName = "run_death";
				Debug.Log("Animation Name1" + transform.GetChild(0).animation.clip.name);
				isBulletHit = true;
				// Without a head shot, the RedDeer child's texture is swapped for the wounded
				// image loaded from Resources.
				if(!GameConstants.wasHeadShot){
					GameObject deer = transform.GetChild(0).FindChild("RedDeer").gameObject;
					deer.transform.renderer.material.mainTexture = (Texture) Resources.Load("Images/deerwounded", typeof(Texture));
					GameConstants.wasHeadShot = false;
				}
				
				
			}else{
				GameConstants.isSlowMotionBullet=false;
				isBulletHit = true;
				if(!GameConstants.wasHeadShot){
					GameConstants.wasHeadShot = false;
				}
				if(enemyType==EnemyType.EnemyStanding){
					deadEnemyPos = transform.GetChild(0).position;
					transform.gameObject.transform.Find("enemyhealth").gameObject.SetActive(false);
					fireEnable = this.gameObject.GetComponent<EnemyFiring>();
					fireEnable.enemyFireTime.Stop();
					transform.GetChild(0).animation["Death"].speed = 2.0f;
					transform.GetChild(0).animation.Play("Death");
					animationName = "death";
				}
			}
		}
	}
	private IEnumerator runDeathAnim(){
		yield return new WaitForSeconds(0.1f);
		if(enemyType==EnemyType.EnemyStanding){
			Debug.Log("death animation");
			transform.GetChild(0).animation.Play("Death");
			animationName = "death";
		}
	}
	
	/// <summary>
	/// Reached through DeerAnimationScript. Indexes 1 and 2 both freeze the model's position and
	/// play Death; any other index does nothing.
	/// </summary>
	public void DeerAnimationEvent(int animIndex){
		if(animIndex==1){
			deadEnemyPos = transform.GetChild(0).position;
			GameConstants.isSlowMotionBullet=false;
			transform.GetChild(0).animation.Stop();
			transform.GetChild(0).animation.Play("Death");
			isBulletHit = true;
		}else if(animIndex==2){
			GameConstants.isSlowMotionBullet=false;
			deadEnemyPos = transform.GetChild(0).position;
			transform.GetChild(0).animation.Stop();
			transform.GetChild(0).animation.Play("Death");
			isBulletHit = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(animationName=="death"){
			isFiring=false;
		}
		// While unpaused, a standing enemy calls StartTimer on its EnemyFiring timer every frame.
		if(enemyType==EnemyType.EnemyStanding && !GameConstants.isGamePaused && !isDead){
			fireEnable = this.gameObject.GetComponent<EnemyFiring>();
			fireEnable.enemyFireTime.StartTimer();
		}
		
		
		// Movement runs only while unhit and the game is running, firing is enabled and no
		// objective is shown.
		if(!isHit && !GameConstants.isGamePaused && !GameConstants.isGameOver && GameConstants.isFireEnabled && !GameConstants.isShowingObjective){

			if(currentAnimation_ ==CurrentAnimation.RunLoop || currentAnimation_ == CurrentAnimation.Walk  ){
				// Facing a point 0.1 further along the path aims the raycast in the direction of
				// travel.
				transform.LookAt(iTween.PointOnPath (paths, pathPercentage+0.1f));
				bool shouldMove = true;
				if (Physics.Raycast (transform.position, transform.forward, out hit, 20f)) {
					// Root tags are compared, so hitting any child collider of a vehicle, deer or
					// box halts the enemy.
					if(hit.collider.transform.root.tag == "vehicle" || hit.collider.transform.root.tag == "Deer" || hit.collider.transform.root.tag == "box" ) {
						shouldMove = false;					
					}
				}
				if (shouldMove && !isHit) {
					iTween.PutOnPath (transform.gameObject, paths, pathPercentage);
					pathPercentage += speed * Time.deltaTime;
				}
				
				
				
				
				// isFiring aims jeepGun at target_fps and keeps the fire timer running.
				if(isFiring){
					jeepGun.transform.LookAt(target_fps.position, target_fps.up);
					this.gameObject.GetComponent<EnemyFiring>().enemyFireTime.StartTimer();
				}
				
				
				
				// Progress is clamped at the end. Without attackOnStop, isHit is set, which stops
				// movement and firing without counting a kill.
				if (pathPercentage >= 1f) {
					pathPercentage = 1f;
					if(!attackOnStop){
						isHit = true;
					}
				}
				
				if(wasPaused){
					wasPaused = false;
				}
				
			}
			PlaceCharacter();			
		}
		else if(!GameConstants.isShowingObjective && GameConstants.isFireEnabled && GameConstants.isGamePaused){
			// Marks the pause so the next moving frame clears it.
			wasPaused = true;
		}
		else if(GameConstants.isSlowMotionBullet){
			// During slow-motion bullets, a firing enemy that has not died has every clip slowed
			// to a tenth of normal speed.
			Animation enemyAnim = transform.GetChild(0).animation;
			if(currentAnimation_ == CurrentAnimation.Firing && animationName !="death"){
				foreach (AnimationState state in enemyAnim) {
					state.speed = 0.1f; 
				}
			}
		}
		
		else if(GameConstants.isGameOver){
		}
		
		else{
			// Otherwise a living standing enemy has every clip restored to normal speed.
			Animation enemyAnim = transform.GetChild(0).animation;
			if(enemyType == EnemyType.EnemyStanding && animationName != "death"){
				foreach (AnimationState state in enemyAnim) {
					state.speed = 1f; 
				}
			}
		}
		
		if(isBulletHit && enemyType==EnemyType.EnemyStanding){
			// Rewritten every frame, pinning the dead model one unit above where its death began.
			transform.GetChild(0).position = new Vector3(deadEnemyPos.x,deadEnemyPos.y+1f,deadEnemyPos.z);
		}
	}

	public static void resumeAnimations(){
	}
	
	/// <summary>
	/// Chains iTween moves through paths by subPathNum, and each move's oncomplete calls back on
	/// this object. With three points, moves to 0 and 1 call moveDeer again, and at index 2
	/// subPathNum equals size-1, so destroyDeer follows. Speed 10 makes each leg's time depend on
	/// its length.
	/// </summary>
	public void moveDeer(){
		int size = paths.Length;
		print("path size is " + size);
		string nextFunc = "moveDeer";
		// The move to the last point, paths[size-1], destroys the deer when it ends.
		if(subPathNum == (size-1)){
			nextFunc = "destroyDeer";
		}
		
		Vector3 nextPos = this.paths[this.subPathNum];
		subPathNum = subPathNum+1;
		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPos,"speed", 10.0f, "easetype", iTween.EaseType.linear, "oncomplete", nextFunc, "oncompletetarget", this.gameObject));
	}
	
	public void destroyDeer(){
		Debug.Log("deer destroy");
		Destroy (this.gameObject,0f);
	}
	
	public Area.AreaType GetType(){
		return areaType;
	}
	
	public void SetType(Area.AreaType t){
		areaType = t;
	}
	
	public void SetArea(Area a){
		area = a;
	}
	
	public Area GetArea(){
		return area;
	}
	
	public void SetPlayer(FPS p){
		player = p;
	}
	
	public FPS GetPlayer(){
		return player;
	}
	
	public float GetHealth(){
		return enemyCurrentHealth;
	}
	
	/// <summary>
	/// Has no effect once hit. With total 6 and kill power 2, health drops to 4 and enemyLife
	/// becomes 1 - 4/6 = 0.333. The bar's x scale is then clamped to 0.667.
	/// </summary>
	public void decreaseHealth(){
		if(!isHit){
			enemyCurrentHealth -= GameConstants.SelectedWeaponKillPower;
			enemyLife = 1f - (enemyCurrentHealth/enemyTotalHealth);
			enemyHealthBar.transform.localScale = new Vector3(Mathf.Clamp01(localScaleX - enemyLife), enemyHealthBar.transform.localScale.y, enemyHealthBar.transform.localScale.z);
		}
	}
	
	/// <summary>
	/// Ignored once hit; otherwise it replaces the path and activates the object.
	/// </summary>
	public void SetPathPoints(Vector3[] p){
		if(!isHit){
			paths= p;
			transform.gameObject.SetActive(true);
		}
	}
	
	public void SetPathNo(int pno){
		pathNo_ = pno;
	}
	
	public int GetPathNo(){
		return pathNo_;
	}
	
	public void Pause(){
		GetComponent<EnemyFiring>().enabled = false;
	}
	
	public void Resume(){
		GetComponent<EnemyFiring>().enabled = true;
	}
	
	/// <summary>
	/// Each call makes a new copy of the Timer-tagged object, so every enemy owns its own timer.
	/// </summary>
	private Timer CreateTimer(int delay_){
		GameObject timerObject = (GameObject) Instantiate(timerPrefab, Vector3.zero, Quaternion.identity);
		Timer newTimer = (Timer) timerObject.GetComponent("Timer");
		newTimer.SetTimeDuration(delay_);
		return newTimer;
	}
}
