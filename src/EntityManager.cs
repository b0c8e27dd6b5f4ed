/*
 * Holds the fight's shared static state, such as whether enemies are angry and who the main player
 * is. Its static helpers spray blood, copy weapons and show the death text through the last
 * enabled instance, so they need one enabled first.
 */
using UnityEngine;
using UnityEngine.UI;

public class EntityManager : MonoBehaviour
{
	public static bool EveryoneIsAngry;
	public static bool EveryoneIsLooking;
	public static bool FirstRun = true;
	public static Player MainPlayer;
	static EntityManager Instance;

	public GameObject bloodSprayPrefab;
	public Text deadText;

	void OnEnable()
	{
		Instance = this;
	}

	public static void SetPlayer(Player player)
	{
		MainPlayer = player;
	}

	// Blood sprays from the wound along the blow and moves with the body part.
	public static void BluntWoundEffect(Transform bodypart, Vector3 point, Vector3 direction)
	{
		GameObject spray = (GameObject)Instantiate(Instance.bloodSprayPrefab, point, Quaternion.LookRotation(direction));
		spray.transform.parent = bodypart;
	}

	public static Weapon CreateWeapon(Weapon prefab, bool intoPlayersHand)
	{
		// Into the hand, the copy takes the hand's position and rotation; otherwise it keeps the
		// prefab's own.
		Transform place = intoPlayersHand ? MainPlayer.GetComponent<WeaponAttack>().hand : prefab.transform;
		return (Weapon)Instantiate(prefab, place.position, place.rotation);
	}

	public static void ShowDeadText()
	{
		Instance.deadText.enabled = true;
	}
}
