using UnityEngine;
using System.Collections;

/// <summary>
/// A broken piece falls for a few seconds, then keeps still as scenery.
/// </summary>
public class RemovePhysicsAndCollision : MonoBehaviour
{
	public float delay = 3.0f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<Collider>());
		Destroy(this);
	}
}
