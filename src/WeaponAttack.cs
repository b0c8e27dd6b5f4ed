using UnityEngine;
using System.Collections;

/// <summary>
/// The player's hands: they hold one weapon or none, and swing, stab, block and throw with it.
/// </summary>
public class WeaponAttack : MonoBehaviour
{
	public Transform hand;
	public ArmsWeapon arms;
	public float pickUpDistance = 2.0f;
	public float swingTime = 0.5f;
	public float stabTime = 0.4f;
	public float throwForce = 1000.0f;

	public bool isSwinging;
	public bool isStabbing;
	public Weapon heldWeapon;
	bool sniping;
	Player player;

	void OnEnable()
	{
		player = GetComponent<Player>();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.E))
		{
			PickUpNearestWeapon();
		}

		if (!isSwinging && !isStabbing)
		{
			// While sniping, a click throws the weapon where the camera looks.
			if (Input.GetMouseButtonDown(0) && sniping && heldWeapon)
			{
				ThrowWeapon();
			}
			else if (Input.GetMouseButtonDown(0))
			{
				StartCoroutine(Attack(true, swingTime));
			}
			else if (Input.GetKeyDown(KeyCode.F))
			{
				StartCoroutine(Attack(false, stabTime));
			}
		}

		player.blocking = Input.GetMouseButton(1);
	}

	IEnumerator Attack(bool swing, float attackTime)
	{
		// The first attack starts the fight.
		EntityManager.EveryoneIsAngry = true;
		isSwinging = swing;
		isStabbing = !swing;

		Weapon weapon = heldWeapon;
		if (weapon) weapon.StartAttacking();
		else arms.StartAttacking();

		yield return new WaitForSeconds(attackTime);

		isSwinging = false;
		isStabbing = false;
		// A weapon that broke, stuck or was dropped meanwhile is left as it is.
		if (!weapon) arms.StopAttacking();
		else if (weapon == heldWeapon) weapon.StopAttacking();
	}

	void PickUpNearestWeapon()
	{
		Weapon nearest = null;
		float nearestDistance = pickUpDistance;
		foreach (Weapon weapon in FindObjectsOfType<Weapon>())
		{
			float distance = Vector3.Distance(weapon.transform.position, hand.position);
			if (!weapon.held && !weapon.thrown && distance <= nearestDistance)
			{
				nearest = weapon;
				nearestDistance = distance;
			}
		}

		if (nearest) PickUpWeapon(nearest);
	}

	public void PickUpWeapon(Weapon weapon)
	{
		DropWeapon();
		heldWeapon = weapon;
		weapon.PickUp(hand, this);
		weapon.SetHandHoldPosition(hand.position, hand.forward, hand.up);
	}

	public void DropWeapon()
	{
		if (heldWeapon) heldWeapon.Drop();
		heldWeapon = null;
	}

	void ThrowWeapon()
	{
		EntityManager.EveryoneIsAngry = true;
		Weapon weapon = heldWeapon;
		heldWeapon = null;
		weapon.Throw(Camera.main.transform.forward * throwForce);
	}

	// Leaves the held weapon stuck in the target, pulled in 0.1 along the contact normal.
	public void StabInto(Transform target, Vector3 normal)
	{
		Weapon weapon = heldWeapon;
		heldWeapon = null;
		weapon.Reparent(target);
		weapon.transform.position -= normal * 0.1f;
		weapon.Destroy();
	}

	public void StartSniping()
	{
		sniping = true;
	}

	public void StopSniping()
	{
		sniping = false;
	}
}
