/*
 * Holds a back-reference to its owning Weapon, assigned through Setup.
 */
using UnityEngine;

public class WeaponChild : MonoBehaviour
{
	public Weapon parentWeapon;
	
	public void Setup(Weapon parentWeapon)
	{
		this.parentWeapon = parentWeapon;
	}
}
