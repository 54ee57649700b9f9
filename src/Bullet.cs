/*
 * Moves a bullet toward the target given by setTargetObject, speeding up each physics step. A hit
 * registers when a forward raycast finds something under two units away, or on collision with a
 * "DeerCollider". CollisionDetected runs once: it marks the target's root Enemy as hit in the
 * head, plays effects, shows the headshot text, strips the bullet's meshes and pulls its camera
 * back. EnableFiring then returns firing to the player, reports success and destroys the bullet.
 */
using UnityEngine;
using System.Collections;



public class Bullet : MonoBehaviour {
	
	
	
	#region fields
	
	/// <summary>
	/// Grows by 0.5 each FixedUpdate, e.g. from 2.0 it reaches 7.0 after ten steps.
	/// </summary>
	private float speed = 2.0f;
	private Camera cam;
	private GameObject targetEnemy;
	private bool isDestroyMe=false;
    private AudioSource audio_fire;
    private AudioClip sound_headHit;
	private GameObject headHit;
	private Quaternion bulletPreviousRotation;
	private Component[]  components;
	private int totalComponents=0;
	public GameObject bulletBloodImpactAudio,enemyDeathAudio, enemyCarJeep;
	private FPS player;
	protected Enemy.EnemyType enemyType;
	#endregion
	
	RaycastHit hit = new RaycastHit();
	
  	void Start()
	{
		// Child index 1 must hold the bullet camera; showCamera and CollisionDetected use the same
		// child order.
		cam=transform.GetChild(1).GetComponent<Camera>();
		
        sound_headHit = (AudioClip)Resources.Load("Sound/head hit" , typeof(AudioClip));
        
		audio_fire = gameObject.AddComponent<AudioSource>();
        audio_fire.clip = sound_headHit;
		audio_fire.playOnAwake=false;
		audio_fire.Stop();
		audio_fire.loop = false;
		audio_fire.volume=1;
		audio_fire.rolloffMode=AudioRolloffMode.Linear;
		
	}
    
    void FixedUpdate()
    {
        
		 // Nothing moves until a target is set, and after a hit movement stops.
		 if(!isDestroyMe && targetEnemy)
		 {
				transform.LookAt(targetEnemy.transform);
				// While paused or over, velocity is zero and speed stays as it was, so
				// acceleration resumes from that value.
				if (GameConstants.isGamePaused || GameConstants.isGameOver)
				    rigidbody.velocity  = transform.TransformDirection(Vector3.zero);
				else
				   {
                      rigidbody.velocity  = transform.TransformDirection(new Vector3(0,0,speed));
                      speed += 0.5f;
				      
					if (Physics.Raycast (transform.position, transform.TransformDirection (Vector3.forward) , out hit))
					{
						// The cast truncates, so any hit closer than 2 counts, e.g. 1.9 becomes 1.
						int distance = (int)hit.distance;
						if(distance <= 1 && isDestroyMe==false)
					   {
							CollisionDetected();
					   }	
					}
				   }
		 
		}
    }

	 
	
	/// <summary>
	/// Stores the rotation that CollisionDetected restores; without this call it keeps its default
	/// value.
	/// </summary>
	public void showCamera()
	{
		transform.GetChild(2).gameObject.SetActive(true);//deer
		transform.GetChild(1).gameObject.SetActive(true);//camera of bullet
		bulletPreviousRotation=transform.rotation;
	}
	
	
	public void setTargetObject(GameObject obj)
	{
		targetEnemy=obj;
		
		// The player is found by the object named GameConstants.SelectedWeaponName, which must
		// carry an FPS.
		player = GameObject.Find(GameConstants.SelectedWeaponName).gameObject.GetComponent<FPS>();
	}
	
	private void CollisionDetected()
	{
		// Set first so the raycast and OnCollisionEnter cannot trigger the hit again.
		isDestroyMe=true;
		audio.PlayOneShot(sound_headHit);
		rigidbody.isKinematic=true;
		if(targetEnemy)
		{
            Debug.Log("the target enemy is:" + targetEnemy);
			transform.LookAt(targetEnemy.transform);
			transform.rotation=bulletPreviousRotation;
			transform.Translate(0,-1,-1);
			transform.Rotate(0,180,0);
			
			
			 // The Enemy is read from the target's root, so the target can be any child object.
			 Enemy enemy  = targetEnemy.transform.root.GetComponent<Enemy>();
			 enemy.isHitInHead = true;
			 enemy.HitMe();
			  if (enemy.enemyType == Enemy.EnemyType.EnemyInCar
                      || enemy.enemyType==Enemy.EnemyType.EnemyInJeep)
             {
                 Debug.Log("Enemy car or jeep sound play in bullet Script");
             }
             if (enemy.enemyType == Enemy.EnemyType.EnemyStanding)
             {
                 bulletBloodImpactAudio.audio.Play();
                 enemyDeathAudio.audio.Play();

                 GameObject impact = (GameObject)Instantiate(
				                              Resources.Load("Models/BulletImpacts/Resources/effects/impactBlood"),
				                              targetEnemy.transform.position,Quaternion.identity);
				 impact.transform.GetChild(0).GetComponent<ParticleSystem>().playbackSpeed=.4f;
                 impact.transform.LookAt(transform);
				 impact.particleSystem.Play();
				Destroy(impact,3);
             }
             
			//Showing head hit sprite
			headHit = GameObject.Find("HeadshotText").gameObject;
			iTween.FadeTo(headHit,  iTween.Hash( "alpha", 0,"amount",1));
			iTween.MoveTo(headHit,iTween.Hash("delay",.1f,"y",headHit.transform.position.y + 2.0f,"time",3));
			iTween.FadeTo(headHit,  iTween.Hash("delay",0.0f,"alpha",1,"amount",0));
		}
		// Removing child 2 and every mesh object hides the bullet while its camera stays.
		Destroy(transform.GetChild(2).gameObject);
		MeshRenderer[] mesh = transform.GetComponentsInChildren<MeshRenderer>();
		
		for(int i=0;i<mesh.Length;i++)
		{
			Destroy(mesh[i].gameObject);
		}
		
		StartCoroutine(EnableFiring());
		
		// Moves the camera 25 back along its own axis and turns it to the target to show the hit.
		cam.transform.Translate(0,0,-25.0f);
		if(targetEnemy)
		cam.transform.LookAt(targetEnemy.transform);
		
		
	}

    
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("COllision Enter ");
        if(isDestroyMe == false && collision.collider.tag == "DeerCollider")
         {
	         CollisionDetected();
         }
            
    }
    
    
    private IEnumerator EnableFiring()
    {
		// After two seconds the player, if set, may fire again before the bullet is removed.
		yield return new WaitForSeconds(2);
			if(player)
			{
				player.SetFireEnable(true);
                player.MissionSuccessfull();
			}
			Destroy(transform.gameObject);
    }

	
	

	
}
