/*
 * Tracks health and a special meter, both clamped to 0..1 and drawn by scaling UI bars on x. Enemy
 * punches go through height, range, facing and block checks before they cost health and special. A
 * full meter lets Q start sniping, which slows time and drains the meter until it empties. When
 * health reaches zero, Die drops the weapon, disables the listed behaviours and mouse rotators,
 * and detaches the main camera as a physics body.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	public const float MaxPunchDistance = 2.0f;
	const float MaxBlockAngle = 80.0f;
	const float MaxPunchAngle = 35.0f;
	
	public float health = 1;
	public Image healthBar;
	
	public float special;
	public Image specialBar;
	public Outline specialBarOutline;
	public Text specialBarText;
	/// <summary>
	/// Alpha starts at 0, so the outline is invisible until special is full or sniping begins.
	/// </summary>
	Color specialBarOutlineColour = new Color(1, 1, 1, 0);
	
	public AudioClip hitSound;
	public AudioClip blockSound;
	
	public ScreenOverlay bloodOverlay;
	public bool blocking;
	public bool sniping;
	public LayerMask snipeLayerMask;
	WeaponAttack weaponAttack;
	
	public Behaviour[] disableWhenDead;
	bool dead = false;
	
	public bool IsDead() { return dead; }
	
	void Awake()
	{
		EntityManager.SetPlayer(this); 
	}
	
	void OnEnable()
	{
		EntityManager.SetPlayer(this);
		weaponAttack = GetComponent<WeaponAttack>();
	}
	
	// Use this for initialization
	void Start () 
	{
		SetSpecial(0);
	}
	
	void Update ()
	{	
		// SubtractHealth sets intensity to 1, and it fades by scaled time. At time scale 1 it
		// clears in one second; at the 0.1 sniping scale it takes ten seconds.
		if(!dead && bloodOverlay.intensity > 0)
		{
			bloodOverlay.intensity -= (Time.deltaTime);
			
			if(bloodOverlay.intensity < 0)
			{
				bloodOverlay.intensity = 0;
			}
		}

		if((special >= 1) || sniping)
		{
			// PingPong moves alpha from 0 to 1 and back, taking one second each way.
			specialBarOutlineColour.a = Mathf.PingPong(Time.time, 1);
			specialBarOutline.effectColor = specialBarOutlineColour;
		}
		else
		{
			specialBarOutlineColour.a = 0;
			specialBarOutline.effectColor = specialBarOutlineColour;
		}
		
		// Exact equality is reliable because SetSpecial clamps, so a full bar is stored as exactly
		// 1.
		if((special == 1) && !sniping)
		{
			if(Input.GetKeyDown(KeyCode.Q))
			{
				sniping = true;
				weaponAttack.StartSniping();
				TimeScaleManager.DesiredTimeScale = .1f;
			}
		}
		else if(sniping)
		{
			// The drain uses unscaled time so the 0.1 slowdown doesn't stretch it. At 0.06 per
			// real second, a full bar lasts about 16.7 seconds. Clamping lets the == 0 check below
			// be reached.
			SubtractSpecial(Time.unscaledDeltaTime * .06f);
			
			if(special == 0)
			{
				TimeScaleManager.DesiredTimeScale = 1;
				sniping = false;
				weaponAttack.StopSniping();
			}
		}
	}

	public void AddHealth(float amount)
	{
		SetHealth(health + amount);
	}
	
	public void SubtractHealth(float amount)
	{
		SetHealth(health - amount);
		bloodOverlay.intensity = 1;
		
		JALVIRIOSoundManager.PlayOneShot(hitSound, transform.position);
	}
	
	public void SetHealth(float newHealth)
	{
		health = Mathf.Clamp01(newHealth);
		
		Vector3 barScale = healthBar.rectTransform.localScale;
		barScale.x = health;
		healthBar.rectTransform.localScale = barScale;
		
		// Die sets dead before its first yield, so later hits at zero health don't start it again.
		if(health <= 0 && !dead)
		{
			Analytics.LogGoogle("GameState", "Died", 0);
			StartCoroutine(Die());
		}
	}
	
	public void AddSpecial(float amount) { SetSpecial(special + amount); }
	
	public void SubtractSpecial(float amount) { SetSpecial(special - amount); }
	
	public void SetSpecial(float newSpecial)
	{
		var oldSpecial = special;
		
		special = Mathf.Clamp01(newSpecial);
		
		Vector3 barScale = specialBar.rectTransform.localScale;
		barScale.x = special;
		specialBar.rectTransform.localScale = barScale;	
		
		specialBarText.enabled = (special >= 1);

		// The sniper text shows only on the transition to full and is hidden whenever the bar is
		// below full.
		if(special == 1 && oldSpecial < 1)
		{
			Phone.Instance.ShowSniperTxt();
		}
		else if(special < 1)
		{
			Phone.Instance.HideSniperTxt();
		}
	}
	
	public void GetPunched(Transform enemyTransform, float damageMultiplier, float weaponRange)
	{
		Vector3 myPos = transform.position;
		
		// Punches from more than one unit above or below are ignored.
		if(Mathf.Abs(myPos.y - enemyTransform.position.y) > 1)
		{
			return;
		}
		
		// Flattening to the enemy's height measures range horizontally. For example, weaponRange 2
		// gives maxDistSqrd 4.
		myPos.y = enemyTransform.position.y;
		Vector3 toEnemy = myPos - enemyTransform.position;
		
		float distSqrd = toEnemy.sqrMagnitude;
		float maxDistSqrd = weaponRange * weaponRange;
		
		// ignore hits from beyond the weapon's range
		if(distSqrd > maxDistSqrd)
		{
			return;
		}
		
		Vector3 forward = new Vector3(0, 0, 1);
		// This is the player's position in the enemy's local space. Its angle from local +z is how
		// far off the enemy is aiming, and it must be 35 degrees or less.
		Vector3 enemyDir = enemyTransform.InverseTransformPoint(myPos).normalized;
		
		// check enemy is facing me somewhat
		if(Vector3.Angle(forward, enemyDir) > MaxPunchAngle)
		{
			return;
		}
		
		Vector3 enemyPos = enemyTransform.position;
		enemyPos.y = transform.position.y;
		// A block only works if the enemy lies within 80 degrees of the player's own forward.
		Vector3 myDir = transform.InverseTransformPoint(enemyPos).normalized;
		float punchAngle = Vector3.Angle(forward, myDir);

		// check that player is blocking in the right direciton
		if(blocking && punchAngle < MaxBlockAngle)
		{
			JALVIRIOSoundManager.PlayOneShot(blockSound, transform.position);
			return;
		}
		
		// hurt player
		SubtractHealth(.1f * damageMultiplier);
		// Each landed hit also takes half the special bar, which ends sniping at the next Update
		// if the bar empties.
		SubtractSpecial(.5f);
	}
	
	IEnumerator Die()
	{
		dead = true;
		
		GetComponent<WeaponAttack>().DropWeapon();
		
		// disable scripts
		for(int i = 0; i < disableWhenDead.Length; i ++)
		{
			disableWhenDead[i].enabled = false;
		}
		
		SimpleMouseRotator[] mouseRotators = GetComponentsInChildren<SimpleMouseRotator>();
		
		for(int i = 0; i < mouseRotators.Length; i ++)
		{
			mouseRotators[i].enabled = false;
		}
		
		Transform cameraTransform = Camera.main.transform;
		
		// Enabling the camera's collider and adding a rigidbody makes it fall. The force leans
		// upward and is scaled by a random 1 to 10.
		cameraTransform.gameObject.GetComponent<MeshCollider>().enabled = true;
		
		Rigidbody rBody = cameraTransform.gameObject.AddComponent<Rigidbody>();
		
		Vector3 randomForce = new Vector3(Random.Range(-1,1f),
						   				  Random.Range(0,1f),
						                  Random.Range(-1,1f));
		
		rBody.AddForce(randomForce * Random.Range(1.0f, 10.0f));
		
		// Unparenting lets the camera tumble independently of the player transform.
		cameraTransform.parent = null;
		EntityManager.ShowDeadText();
		yield break;
	}
}
