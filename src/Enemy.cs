using UnityEngine;

public class Enemy : MonoBehaviour
{
	public float health = 1;

	public bool IsDeadOrWillDie()
	{
		return health <= 0;
	}
}
