using UnityEngine;

public class AddBloodOnCollisionStay : MonoBehaviour
{
	public float distanceBetweenDecals = 0.2f;
	float distanceBetweenDecalsSqr = 0.2f;
	Vector3 lastDecalPosition;


	void OnEnable()
	{
		// Compared against squared distances to skip a square root; the default 0.2 gives 0.04.
		distanceBetweenDecalsSqr = distanceBetweenDecals * distanceBetweenDecals;
		// Starting at the current position means no decal until the object has moved that far.
		lastDecalPosition = transform.position;
	}


	void OnCollisionStay( Collision collisionInfo )
	{
		if( !enabled )
			return;

		// just so we dont do to many decals lets check to see if we are far enough away
		if( Vector3.SqrMagnitude( lastDecalPosition - transform.position ) < distanceBetweenDecalsSqr )
			return;
		// Updated before the loop so one move allows decals for all contacts at once.
		lastDecalPosition = transform.position;

		for (int i = 0, length = collisionInfo.contacts.Length; i < length; i++)
		{
			// check to see if the collider has a BloodDecalsDynamicObject component
			Collider otherCollider = collisionInfo.contacts[i].otherCollider;
			BloodDecalsDynamicObject decalObject = otherCollider.GetComponent<BloodDecalsDynamicObject>();
			if( decalObject )
			{
				// add decal
				decalObject.AddDecalProjector( collisionInfo.contacts[i].point, collisionInfo.contacts[i].normal, otherCollider );
			}
			else
			{
				// create decal
				BloodDecalsManager.CreateDecal( collisionInfo.contacts[i].point, collisionInfo.contacts[i].normal, otherCollider );
			}
		}
	}

}
