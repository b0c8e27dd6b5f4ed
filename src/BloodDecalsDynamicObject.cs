using UnityEngine;

public class BloodDecalsDynamicObject : MonoBehaviour
{
	public void AddDecalProjector(Vector3 point, Vector3 normal, Collider collider)
	{
	}
}
