using UnityEngine;

public class Bodypart : MonoBehaviour
{
	public Enemy enemy;

	public void Hit(float damage, Vector3 direction, Weapon weapon)
	{
	}
}
