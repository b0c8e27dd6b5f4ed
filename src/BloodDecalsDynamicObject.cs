using UnityEngine;

/// <summary>
/// On things that move: their decals are children, so they move with them.
/// </summary>
public class BloodDecalsDynamicObject : MonoBehaviour
{
	public void AddDecalProjector(Vector3 point, Vector3 normal, Collider collider)
	{
		BloodDecalsManager.CreateDecal(point, normal, collider).transform.parent = collider.transform;
	}
}
