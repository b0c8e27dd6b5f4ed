using UnityEngine;

public class BloodDecalsManager : MonoBehaviour
{
	public static GameObject CreateDecal(Vector3 point, Vector3 normal, Collider collider)
	{
		return null;
	}
}
