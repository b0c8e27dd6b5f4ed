/*
 * Spawns a PhysicsObject from testPrefab one unit in front of this transform, parents it here
 * while held, then pushes it along the facing direction when thrown. A non-null heldObject means
 * something is held.
 */
using UnityEngine;

public class ObjectHold : MonoBehaviour
{
	public PhysicsObject heldObject;
	public GameObject testPrefab;
	public float throwStrength = 50.0f;
	
	void OnEnable ()
	{
		
	}
	
	void Update ()
	{	
		if(!heldObject && Input.GetKeyUp(KeyCode.O))
		{
			CreateObject();
		}
		
		if(heldObject && Input.GetKeyDown(KeyCode.Space))
		{
			ThrowObject(throwStrength);
		}
		
		// A left click with nothing held spawns and throws in the same frame, so that object is
		// never kept.
		if(!heldObject && Input.GetMouseButtonDown(0))
		{
			CreateObject();
			ThrowObject(throwStrength); 
		}
	}
	
	public void ThrowObject(float power)
	{
		heldObject.UnParent();
		heldObject.AddForce(transform.forward * power);
		heldObject = null;
	}
	
	void CreateObject()
	{
		heldObject = ((GameObject)GameObject.Instantiate(testPrefab, 
													   transform.position + transform.forward, 
	                                              		transform.rotation)).GetComponent<PhysicsObject>();
		heldObject.ParentTo(transform);
	}
}
