using UnityEngine;

public class WeaponAttack : MonoBehaviour
{
	public bool isSwinging;
	public bool isStabbing;

	public void PickUpWeapon(Weapon weapon)
	{
	}

	public void DropWeapon()
	{
	}

	public void StabInto(Transform target, Vector3 normal)
	{
	}

	public void StartSniping()
	{
	}

	public void StopSniping()
	{
	}
}
