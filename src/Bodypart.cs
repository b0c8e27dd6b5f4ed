using UnityEngine;

/// <summary>
/// One collider of an enemy: blows on it hurt the enemy and push the part.
/// </summary>
public class Bodypart : MonoBehaviour
{
	public Enemy enemy;
	public float pushForce = 100.0f;

	public void Hit(float damage, Vector3 direction, Weapon weapon)
	{
		enemy.health -= damage;

		Rigidbody body = GetComponent<Rigidbody>();
		if (body) body.AddForce(direction * pushForce);
	}
}
