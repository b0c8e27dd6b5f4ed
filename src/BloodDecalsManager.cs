using UnityEngine;

/// <summary>
/// Leaves blood decals on the level's surfaces.
/// </summary>
public class BloodDecalsManager : MonoBehaviour
{
	static BloodDecalsManager Instance;
	public GameObject decalPrefab;

	void OnEnable()
	{
		Instance = this;
	}

	// A decal at the point, facing into the surface.
	public static GameObject CreateDecal(Vector3 point, Vector3 normal, Collider collider)
	{
		return (GameObject)Instantiate(Instance.decalPrefab, point, Quaternion.LookRotation(-normal));
	}
}
