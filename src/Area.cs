/*
 * Spawns enemies, and in civilianVehicle areas also vehicles, along the iTweenPath children of a
 * "Paths" child, each spawn timed by its own Timer built from the prefab tagged "Timer". Start
 * gathers the paths and starts both timers. Update spawns only while the game is not over and
 * SetPlayer has given a player; each spawn attempt redraws its timer's delay. enemyArray,
 * vehicleArray and busyPathArray track live objects and occupied path indices, which Update,
 * ClearArea, Pause and Resume walk.
 */
using UnityEngine;
using System.Collections;

public class Area : MonoBehaviour
{
	
    /// <summary>
    /// Every spawned Enemy gets this value through SetType; within this class only civilianVehicle
    /// changes behaviour, by switching on vehicle generation in Update.
    /// </summary>
    public enum AreaType
    {
      EnemyWithGUN,
      civilianVehicle,
	  EnemyWithBazzuka
    }

    public AreaType areaType;
	private FPS player;
	
	/// <summary>
	/// Slot order follows child order under "Paths"; that index is the path number given to each
	/// Enemy and stored in busyPathArray.
	/// </summary>
	private iTweenPath[] paths;
	private  Transform enemyGameObject;
	private  Transform pathGameObject;
	private  GameObject prefab_timer;
	private System.Collections.ArrayList enemyArray;
	private System.Collections.ArrayList vehicleArray;
	/// <summary>
	/// Needs at least two entries: index 1 is used for single-vehicle left or right paths, index 0
	/// for stop-feedback and multiple-vehicle paths.
	/// </summary>
	public GameObject[] enemy_prefab;
	public GameObject[] vehicle_prefab;
    public GameObject previous_enemy_prefab;
	/// <summary>
	/// Holds the last drawn path index; enemy and vehicle spawning in the same Update both
	/// overwrite it.
	/// </summary>
	private int random;
	private int vehicle_random;
	private float time;
	
	MainMenuScript mainMenu;
	Timer enemyGenerationTimer,vehicleGenerationTimer;
	
	//Parameters
	
	public int maxEnemyCount=1;
	public int maxEnemy_at_a_Time=1;
	public int maxCivilianCarCount=1;
	/// <summary>
	/// Bounds of the random delay drawn after each enemy spawn attempt, e.g. 5 and 10 give a next
	/// wait somewhere between 5 and 10.
	/// </summary>
	public float timerValueMin=5f;
	public float timerValueMax=10f;
	public float vehicleTimerMin=5f;
	public float vehicleTimerMax=10f;
	/// <summary>
	/// Holds boxed int path indices; Contains and Remove compare by value, so removing an enemy's
	/// path number frees that path.
	/// </summary>
	private System.Collections.ArrayList busyPathArray;
	
	/// <summary>
	/// Requires children named "Paths" and "EnemyObject" and a GameObject tagged "Timer"; a path
	/// child without an iTweenPath leaves a null slot.
	/// </summary>
	void Start () {
		pathGameObject = transform.FindChild("Paths");
			enemyGameObject=transform.FindChild("EnemyObject");
			enemyArray=new System.Collections.ArrayList();
			busyPathArray=new System.Collections.ArrayList();
			vehicleArray=new System.Collections.ArrayList();	
			prefab_timer = GameObject.FindGameObjectWithTag("Timer");
	   int pathCount= pathGameObject.childCount;
	   paths=new iTweenPath[pathCount];
	   for(int i=0;i<pathCount;i++)
	   {
		   
			paths[i]=pathGameObject.GetChild(i).GetComponent<iTweenPath>();
	   }
	   
	    // Both timers start with a delay of 2, so the first attempts wait that long; later delays
	    // come from the Min/Max fields.
	    enemyGenerationTimer=CreateTimer(2);
		enemyGenerationTimer.StartTimer();
		
		vehicleGenerationTimer=CreateTimer(2);
		vehicleGenerationTimer.StartTimer();
	   
	  
     	
		
	}
	
	/// <summary>
	/// Until this gets a non-null FPS, Update spawns neither enemies nor vehicles.
	/// </summary>
	public void SetPlayer(FPS p)
	{
		player = p;
	}
	
	//Action part in game
	public void ClearArea()
	{
		// Each enemy is removed as it is visited and i steps back, so the loop always ends with
		// enemyArray empty and every path free. Each object is destroyed after 4 seconds.
		for (int i = 0; i < enemyArray.Count; i++ )
		   {
			   GameObject go=enemyArray[i] as GameObject;
			   Enemy e  = go.GetComponent<Enemy>();
			   
			   e.HitMe();
			   
			   busyPathArray.Remove(e.GetPathNo());
			   enemyArray.Remove(go);
			   i--;
			    Destroy(go, 4);
		   }
	}
	
	/// <summary>
	/// Halts the enemy timer and forwards Pause to every tracked Enemy; Resume undoes both.
	/// </summary>
	public void Pause()
	{
		enemyGenerationTimer.pause();
		for (int i = 0; i < enemyArray.Count; i++)
		{
		   GameObject go=enemyArray[i] as GameObject;
		   Enemy e = go.GetComponent<Enemy>();
		   e.Pause();
		}
	}
	
	public void Resume()
	{
		enemyGenerationTimer.resume();
		for (int i = 0; i < enemyArray.Count; i++)
		{
		   GameObject go=enemyArray[i] as GameObject;
		   Enemy e = go.GetComponent<Enemy>();
		   e.Resume();
		}
		
	}
	//Action part in game ends
	
	
	void Update () {
		if(!GameConstants.isGameOver )
		{
		
	
	    // An attempt needs the timer to fire, a player, and fewer than maxEnemyCount enemies. The
	    // first matching path flag picks the prefab, and a path matching none spawns nothing but
	    // still resets the timer.
	    if(enemyGenerationTimer.Toggle() && player!=null && enemyArray.Count<maxEnemyCount)
	   {
		   
		     // The int overload excludes the upper bound, so with 4 paths the index is 0 to 3.
		     random=UnityEngine.Random.Range(0,paths.Length);
	          if(paths[random].GetComponent<iTweenPath>().canContainSingleEnemyVehicle && paths[random].GetComponent<iTweenPath>().isLeft)
		    {
				// A single-enemy path already in busyPathArray is skipped; the timer is still
				// reset, so the next try waits a full new delay.
				if(!busyPathArray.Contains(random))
			    {
					GameObject go=Instantiate(enemy_prefab[1],enemy_prefab[1].transform.position,Quaternion.identity)as GameObject;
					    
					// A left path hides child (0,1) of the spawned enemy; the right-path branch
					// hides (0,2) instead.
					go.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
					Enemy enemy=go.GetComponent<Enemy>();
					enemy.isFiring=true;
					enemy.SetArea(this.GetComponent<Area>());
					enemy.SetType(areaType);
					enemy.SetPathPoints(iTweenPath.GetPath(paths[random].name));
					
					enemy.SetPathNo(random);
					enemy.attackOnStop=paths[random].giveFeedBackOnStop;
					
					// The Speed component is optional; without it the Enemy keeps its own speed.
					if(paths[random].gameObject.GetComponent<Speed>()!=null)
					enemy.speed=paths[random].gameObject.GetComponent<Speed>().speed;
					
					enemyArray.Add(go);
					
					// GetPathNo returns the index just set, so this marks the chosen path busy
					// until the enemy is hit or cleared.
					busyPathArray.Add(enemy.GetPathNo());
				}	
			}
			   
			   
		     else if(paths[random].GetComponent<iTweenPath>().canContainSingleEnemyVehicle && paths[random].GetComponent<iTweenPath>().isRight)
		    {
				if(!busyPathArray.Contains(random))
			    {
					GameObject go=Instantiate(enemy_prefab[1],enemy_prefab[1].transform.position,Quaternion.identity)as GameObject;
					go.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
					Enemy enemy=go.GetComponent<Enemy>();
					enemy.isFiring=true;
					enemy.SetArea(this.GetComponent<Area>());
					enemy.SetType(areaType);
					enemy.SetPathPoints(iTweenPath.GetPath(paths[random].name));
					
					enemy.SetPathNo(random);
					enemy.attackOnStop=paths[random].giveFeedBackOnStop;
					if(paths[random].gameObject.GetComponent<Speed>()!=null)
					enemy.speed=paths[random].gameObject.GetComponent<Speed>().speed;
					
					enemyArray.Add(go);
					busyPathArray.Add(enemy.GetPathNo());
				}	
			}
		     
			 else if(paths[random].GetComponent<iTweenPath>().giveFeedBackOnStop)
		    {
				
				if(!busyPathArray.Contains(random))
			    {
					GameObject go=Instantiate(enemy_prefab[0],enemy_prefab[0].transform.position,Quaternion.identity)as GameObject;
					Enemy enemy=go.GetComponent<Enemy>();
					enemy.isFiring=true;
					enemy.SetArea(this.GetComponent<Area>());
					enemy.SetType(areaType);
					enemy.SetPathPoints(iTweenPath.GetPath(paths[random].name));
					
					enemy.SetPathNo(random);
					enemy.attackOnStop=paths[random].giveFeedBackOnStop;
					if(paths[random].gameObject.GetComponent<Speed>()!=null)
					enemy.speed=paths[random].gameObject.GetComponent<Speed>().speed;
					
					enemyArray.Add(go);
					busyPathArray.Add(enemy.GetPathNo());
				}	
		    }
			  else if(paths[random].GetComponent<iTweenPath>().canContainMultipleEnemyVehicles)
		    {
			
					GameObject go=Instantiate(enemy_prefab[0],enemy_prefab[0].transform.position,Quaternion.identity)as GameObject;
					Enemy enemy=go.GetComponent<Enemy>();
					enemy.isFiring=true;
					enemy.SetArea(this.GetComponent<Area>());
					enemy.SetType(areaType);
					enemy.SetPathPoints(iTweenPath.GetPath(paths[random].name));
					enemy.SetPathNo(random);
					enemy.attackOnStop=paths[random].giveFeedBackOnStop;
					if(paths[random].gameObject.GetComponent<Speed>()!=null)
					enemy.speed=paths[random].gameObject.GetComponent<Speed>().speed;
					
					enemyArray.Add(go);
			}
	        
			  enemyGenerationTimer.SetTimeDuration(UnityEngine.Random.Range(timerValueMin,timerValueMax));
	   }
		
		  // A hit enemy leaves enemyArray and frees its path for later spawns in the same frame it
		  // is destroyed.
		  for(int i=0;i<enemyArray.Count;i++)
		   {
			   GameObject go=enemyArray[i] as GameObject;
			   Enemy enemy=go.GetComponent<Enemy>();
			  
			   if(enemy.isHit)
			   {
				 busyPathArray.Remove(enemy.GetPathNo());
				 enemyArray.Remove(go);	
                   
                   if(enemy.isHitInHead == true)
                       Destroy (go,0);
                    else
                       Destroy(go, 0);
			   }
				
		   }
		   
		   //Vehicle generation
		   
		   if(!GameConstants.isGameOver)
		   {
		      // Vehicles spawn only in civilianVehicle areas and only while the game is not
		      // paused.
		      if(areaType==AreaType.civilianVehicle && GameConstants.isGamePaused==false)
		   
		     {
		   
		      if(vehicleGenerationTimer.Toggle() && player!=null  && vehicleArray.Count<maxCivilianCarCount)
		       {
			    random= UnityEngine.Random.Range(0,paths.Length);
				vehicle_random = UnityEngine.Random.Range(0, vehicle_prefab.Length);
				// Stop-feedback paths are kept for enemies; if one is drawn, no vehicle spawns but
				// the timer is still reset.
				if(!paths[random].GetComponent<iTweenPath>().giveFeedBackOnStop)
			    {
					
				GameObject go= vehicle_prefab[vehicle_random];
					Debug.Log(go.name);
				GameObject taxiGO=Instantiate(go,go.transform.position,Quaternion.identity)as GameObject;
		     	Enemy enemy=taxiGO.GetComponent<Enemy>();
				enemy.SetArea(this.GetComponent<Area>());
				enemy.SetType(areaType);
				enemy.SetPathPoints(iTweenPath.GetPath(paths[random].name));
				// Vehicles never enter busyPathArray, so they can share a path with an enemy.
				enemy.SetPathNo(random);
				
				if(paths[random].gameObject.GetComponent<Speed>()!=null)
				enemy.speed=paths[random].gameObject.GetComponent<Speed>().speed;
				
				vehicleArray.Add(taxiGO);
				
			    }
				vehicleGenerationTimer.SetTimeDuration(UnityEngine.Random.Range(vehicleTimerMin,vehicleTimerMax));
		   }
		   
		    
		   for(int i=0;i<vehicleArray.Count;i++)
		   {
			   GameObject enemyGO=vehicleArray[i] as GameObject;
			   Enemy enemy=enemyGO.GetComponent<Enemy>();
			   if(enemy.isHit)
			   {
				vehicleArray.Remove(enemyGO);
				
				Destroy(enemyGO);
			   }
				
		   }
		  
		   }//checking civilian area
		   
		   //Only for civilian in civilian area Ends
		   }
		  }
	}
	/// <summary>
	/// Each call instantiates its own copy of the tagged prefab, so the two timers keep separate
	/// state; it depends on Start having set prefab_timer first.
	/// </summary>
	private Timer CreateTimer(int delay_)
	{
		GameObject timerObject=Instantiate(prefab_timer,Vector3.zero,Quaternion.identity)as GameObject;
		Timer newTimer= (Timer)timerObject.GetComponent("Timer");
		newTimer.SetTimeDuration(delay_);
		
		return newTimer;
	}
}
