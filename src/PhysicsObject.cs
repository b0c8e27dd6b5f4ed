using UnityEngine;

/// <summary>
/// A loose object that can be held still and thrown.
/// </summary>
public class PhysicsObject : MonoBehaviour
{
	Rigidbody body;

	void OnEnable()
	{
		body = GetComponent<Rigidbody>();
	}

	public void ParentTo(Transform holder)
	{
		body.isKinematic = true;
		transform.parent = holder;
	}

	public void UnParent()
	{
		transform.parent = null;
		body.isKinematic = false;
	}

	public void AddForce(Vector3 force)
	{
		body.AddForce(force);
	}
}
