using UnityEngine;

public class PhysicsObject : MonoBehaviour
{
	public void ParentTo(Transform holder)
	{
	}

	public void UnParent()
	{
	}

	public void AddForce(Vector3 force)
	{
	}
}
