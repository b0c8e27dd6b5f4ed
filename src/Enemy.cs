using UnityEngine;

/// <summary>
/// Once everyone is angry, the enemy turns to the player and punches every few seconds.
/// </summary>
public class Enemy : MonoBehaviour
{
	public float health = 1;
	public float timeBetweenPunches = 2.0f;
	float nextPunchTime;

	public bool IsDeadOrWillDie()
	{
		return health <= 0;
	}

	void Update()
	{
		if (!EntityManager.EveryoneIsAngry || IsDeadOrWillDie()) return;

		Vector3 toPlayer = EntityManager.MainPlayer.transform.position - transform.position;
		toPlayer.y = 0;
		transform.rotation = Quaternion.LookRotation(toPlayer, Vector3.up);

		if (Time.time >= nextPunchTime)
		{
			nextPunchTime = Time.time + timeBetweenPunches;
			EntityManager.MainPlayer.GetPunched(transform, 1, Player.MaxPunchDistance);
		}
	}
}
