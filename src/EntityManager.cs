using UnityEngine;

public class EntityManager : MonoBehaviour
{
	public static bool EveryoneIsAngry;
	public static bool EveryoneIsLooking;
	public static bool FirstRun = true;
	public static Player MainPlayer;

	public static void SetPlayer(Player player)
	{
		MainPlayer = player;
	}

	public static void BluntWoundEffect(Transform bodypart, Vector3 point, Vector3 direction)
	{
	}

	public static Weapon CreateWeapon(Weapon prefab, bool intoPlayersHand)
	{
		return null;
	}

	public static void ShowDeadText()
	{
	}
}
