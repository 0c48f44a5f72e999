/*
 * Drives an armed enemy that takes melee and knife damage through trigger contacts and stays
 * passive until it is marked as attacked. From then on, Update checks range, line of sight and
 * level state each frame before running a timed fire cycle. Countdown timers in Update pace damage
 * rolls, bullet bursts, muzzle flashes and looping gunfire inside Shoot. When health is exhausted,
 * Die stops firing and bumps the shared kill count in ScriptManager. The last required kill
 * reveals the end point and plays a slow-motion cut-camera sequence; any other kill removes the
 * body after five seconds.
 */
using System.Collections;
using UnityEngine;

public class EnemyShooting : MonoBehaviour {

	public GameObject EndPoint;
	public float range = 30f;
	public Transform target;
	public Transform origin;
	public GameObject muzzle;
	public GameObject healthBar;
	public GameObject GameManager;
	public GameObject bullet;
	public GameObject cutCam;
	public GameObject bloodObj;
	public GameObject incomingEffect;
	public float force = 1f;
	private bool playerDie;
	private Animator anim;
	private float health = 100f;
	private bool shoot = true;
	private float time = 2.5f;
	public AudioClip shootSound;
	public AudioClip dieSound;
	private float	muzzleTime = 0.2f;
	private float 	bloodTime = 1f;
	private float 	bulletTime = 1.1f;
	private bool 	die;
	[HideInInspector]
	public bool		enemySpotted;
	public bool 	attacked;
	public bool 	canRoll;
	private ScriptManager SM;
	private bool ConeDeactive;


	// Use this for initialization
	void Start () {
		// SM supplies the end point objects and the level number, while the kill counters and
		// level state are read through the GameManager field.
		SM = FindObjectOfType<ScriptManager>().GetComponent<ScriptManager>();
		EndPoint = SM.EndPoint.gameObject;
		anim = GetComponent<Animator>();
		attacked = false;
		print (" attack"+attacked);
	}

	/// <summary>
	/// The three checks are independent, so one collider can match more than one. A "Cylinder" hit
	/// deals 20 only while alive and while the hero attacks, a "PlayerHand" hit deals 15 while the
	/// hero attacks, and a "knife" hit always deals 30.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "Cylinder"){
			if(!die){
			if(target.GetComponent<HeroCtrl>().doAtk1Down || target.GetComponent<HeroCtrl>().doAtk1){
				ApplyDamage(20);
			}
			}
		}
		if (other.gameObject.tag.Equals("PlayerHand")) {
			if (target.GetComponent<HeroCtrl> ().doAtk1 ||  target.GetComponent<HeroCtrl> ().doAtk1Down) {
				ApplyDamage (15);
			}
		}
		if (other.gameObject.name == "knife"){
			print (other.gameObject.name);
			ApplyDamage(30);
		}
	}

	// Update is called once per frame
	void Update () {
		// Nothing below runs until attacked is set, either by ApplyDamage or by GeneratePolice
		// after spawning.
		if (!target || !attacked)return;

		if (attacked && GetComponent<ArmedEnemyShootingPoint> ()) {
			GetComponent<ArmedEnemyShootingPoint>().enabled = true;
		}
		bool playerSneaking = target.GetComponent<PlayerSneaking>().sneak;
		// A missing sight component counts as spotted. GetComponentInChildren skips inactive
		// objects, so once the cone is hidden below, this evaluates to true.
		bool sight = GetComponentInChildren<PoliceSight>()? GetComponentInChildren<PoliceSight>().spotted: true;
		playerDie = target.GetComponent<PlayerHealth>().die;
		ScriptManager mgr = GameManager.GetComponent<ScriptManager> ();
		// Engages only when the target is in range, both sides are alive, the player is sneaking
		// or seen, and the level is neither complete nor failed.
		if (CheckTarget () && !die && !playerDie && (playerSneaking || sight) && (!mgr.levelcomplete && !mgr.levelfailed)) {
			if(!ConeDeactive){
				ConeDeactive = true;
				GetComponentInChildren<PoliceSight>().gameObject.SetActive(false);
			}
			// While the rifle run animation is on, firing and every timer pause.
			if (!GetComponent<Animator>().GetBool("run_rifle")) {
			// Trace: time starts at 2.5 and shoot at true, so the first Shoot applies a damage
			// roll and later frames spawn bullets instead. When time reaches zero, that frame
			// skips Shoot, time becomes 2.3 and shoot is re-armed, giving about one damage roll
			// per 2.3 seconds.
			if (time > 0f) {
				Shoot ();
				shoot = false;
			} else {
				time = 2.3f;
				shoot = true;
			}
			time -= Time.deltaTime;
			bloodTime     -= Time.deltaTime;
			bulletTime    -= Time.deltaTime;
			muzzleTime    -= Time.deltaTime;
			}
			} else {
				anim.SetBool ("shoot", false);
				GetComponent<AudioSource> ().Stop();
			}
			if (healthBar){
				// Health 100 gives full width; health 40 gives 0.4.
				healthBar.transform.localScale = new Vector3(health/100f, 1f, 1.52f);
			}
		}
	private bool CheckTarget ()
	{
		// enemySpotted is set by any in-range check and is not cleared here.
		if (Vector3.Distance (transform.position, target.position) > range) {
			return false;
		} else {
			enemySpotted = true;
			return true;
		}
	}

	private void Shoot ()
	{
		Vector3 targetDir = target.position-transform.position;
		Vector3 origin = this.origin.position;
		RaycastHit hit;
		// The ray runs 30 units toward the target's pivot. If the first thing it hits is not
		// tagged Player, the shoot animation is switched off.
		if (Physics.Raycast (origin, targetDir, out hit, 30f)) {
			transform.LookAt (target);
			if (hit.transform.tag == "Player") {
				print(hit.transform);
				Debug.DrawRay(origin, targetDir);
				anim.SetBool("shoot", true);
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("rifle_shoot")){
					// The muzzle renderer shows for one frame each time muzzleTime runs out, then
					// stays hidden while it counts down from 0.2 again.
					if(muzzleTime <= 0){
						muzzle.GetComponent<Renderer>().enabled = true;
						muzzleTime = 0.2f; 
					} else {
						muzzle.GetComponent<Renderer>().enabled = false;
					}
					// The looping shot sound plays only in the last second of each fire cycle.
					if(time < 1){
						SetSound(shootSound, true, 0.3f);
					} else {
						GetComponent<AudioSource>().Stop();
					}
				} else {
					GetComponent<AudioSource>().Stop();
				}
				if(shoot){
					if(anim.GetCurrentAnimatorStateInfo(0).IsName("rifle_shoot") && hit.transform.tag.Equals("Player")){
						
						// Integer Random.Range excludes its upper bound, so damage is 1 to 4 below
						// level 2 and 4 to 9 from level 2 on.
						if (SM.level < 2)
							hit.collider.SendMessage ("ApplyDamage", Random.Range (1, 5), SendMessageOptions.DontRequireReceiver);
						else
							hit.collider.SendMessage ("ApplyDamage", Random.Range (4, 10), SendMessageOptions.DontRequireReceiver);
					}
				} else {
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("rifle_shoot")) {
						// Floor is positive only while bulletTime is at least 1. Starting from
						// 1.1, a bullet spawns every frame for about 0.1 seconds, then none until
						// bulletTime falls to zero, when it resets to 1.1.
						if (Mathf.Floor (bulletTime) > 0f) {
							CreateBullet (targetDir);
						} else if (bulletTime <= 0) {
							bulletTime = 1.1f;
						}
					}
				}
				if(anim.GetCurrentAnimatorStateInfo(0).IsName("idle") || anim.GetCurrentAnimatorStateInfo(0).IsName("rifle_reload")){
					muzzle.GetComponent<Renderer>().enabled = false;
				}
			} else {
				anim.SetBool("shoot", false);
			}
		}
	}

	/// <summary>
	/// Health above zero triggers the attacked animation and is reduced with a floor of zero, so 15
	/// damage at 10 health leaves 0. Die runs only for a hit that arrives once health is already
	/// zero.
	/// </summary>
	void ApplyDamage(float damage){
		if(health <= 0)
		Die();
		else if(health >= 0){
			GetComponent<Animator>().SetTrigger("attacked");
				if (health - damage > 0){
					health -= damage;
				} else {
					health = 0;
				}
		}
		if (!attacked) {
			print ("GetAttack");
			attacked = true;
			GetComponent<ArmedEnemyShootingPoint>().enabled = true;
		}
	}
	void Die(){
		// The die flag makes Die run once, so the kill count rises once per enemy.
		if(!die){
		die = true;
		muzzle.GetComponent<Renderer>().enabled = false;
		GetComponent<AudioSource>().Stop();
		SetSound(dieSound, false, 1f);
		GetComponent<Animator>().SetBool("shoot", false);
		GetComponent<Animator>().SetTrigger("die");
		CheckForCameraChanging();
		}
	}
	/// <summary>
	/// targetDir is not normalised, so the bullet's impulse grows with distance. Each bullet is
	/// removed after two seconds.
	/// </summary>
	void CreateBullet(Vector3 targetDir){
		GameObject obj = Instantiate(bullet, origin.position, muzzle.transform.rotation) as GameObject;
		obj.GetComponent<Rigidbody>().AddForce(targetDir * force, ForceMode.Impulse);
		Destroy(obj, 2);
	}

	void SetSound(AudioClip clip, bool isloop, float vol){
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.loop = isloop;
		source.volume = vol;
		// Play is called only when the source is silent, so calling this every frame does not
		// restart the loop.
		if(!source.isPlaying){
			source.Play();
		}
	}
	void CheckForCameraChanging(){
		ScriptManager mgr= GameManager.GetComponent<ScriptManager> ();
		mgr.killCount++;
		// Reaching the required total leaves destruction of this enemy to WaitForChangingCamera.
		if(mgr.killCount >= mgr.totalKillCount){ // simple condition for changing camera during bank robbery:
				EndPoint.SetActive(true);
				SM.EndPointParticles.SetActive(true);
				SM.EndPoint.SetActive(true);
				StartCoroutine(WaitForChangingCamera(3f));
		} else {
			Destroy(gameObject, 5);
		}
	}

	/// <summary>
	/// WaitForSeconds follows Time.timeScale, so at 0.6 the 3 second wait lasts about 5 real
	/// seconds. The parameter hides the time field.
	/// </summary>
	IEnumerator WaitForChangingCamera(float time){
		yield return new WaitForSeconds(0.5f); // seconds waiting until target is died, and changing camera timeScale.
		LastKilledEffect(0.6f, true, transform);
		yield return new WaitForSeconds(time);
		LastKilledEffect(1f, false, target);
		Destroy(gameObject, 2);
	}

	void LastKilledEffect(float scale, bool active, Transform currentTar){
		Time.timeScale = scale;
		incomingEffect.SetActive(active);
		// The enemy is framed at distance 1.5, height 1 and angle 180; the target is framed
		// through its child "Origin".
		if(currentTar != target){
			SetCamera(currentTar, 1.5f, 1f, 180);
		} else {
			SetCamera(currentTar.FindChild("Origin"), 1f, 0.5f, 0);
		}
	}
	void SetCamera(Transform curTar, float dist, float height, float angle){
		SmoothFollow follow = cutCam.GetComponent<SmoothFollow>();
		follow.target = curTar;
		follow.distance = dist;
		follow.height = height;
		follow.angle = angle;
	}
	void BloodEffect(){
		// The blood object appears 0.8 units above the pivot and is removed after two seconds.
		GameObject obj = Instantiate(bloodObj, transform.position + new Vector3(0, 0.8f, 0), transform.rotation) as GameObject;
		Destroy(obj, 2);
	}
}
