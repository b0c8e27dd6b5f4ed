/*
 * Turns particle hits into blood decals and throttled splat sounds. On each collision the event
 * buffer is grown to the safe size and the events are read. Roughly one event in three places a
 * decal, on the hit object's BloodDecalsDynamicObject if it has one, otherwise through
 * BloodDecalsManager.
 */
using UnityEngine;

public class BloodCollision : MonoBehaviour
{
	const float TimeBetweenSplatSounds = .05f;
	public ParticleSystem part;
	public ParticleCollisionEvent[] collisionEvents;
	public AudioClip[] splatSounds;
	float lastSplatSound;
	public float splatVolume = .2f;


	void OnEnable()
	{
		part = GetComponent<ParticleSystem>();
		collisionEvents = new ParticleCollisionEvent[16];
	}

	void OnParticleCollision(GameObject other)
	{
		int safeLength = part.GetSafeCollisionEventSize();
		if (collisionEvents.Length < safeLength)
			collisionEvents = new ParticleCollisionEvent[safeLength];

		int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);
		for (int i = 0; i < numCollisionEvents; i++)
		{

			// Integer Random.Range excludes the upper bound, so this picks 0, 1 or 2 and passes
			// one time in three.
			if( Random.Range( 0, 3 ) == 1 )
			{
				Collider otherCollider = collisionEvents[i].collider;
				// Real time since startup allows at most one sound per 0.05 s per component, even
				// when the time scale changes.
				if( Time.realtimeSinceStartup - lastSplatSound > TimeBetweenSplatSounds )
				{
					lastSplatSound = Time.realtimeSinceStartup;
					JALVIRIOSoundManager.PlayOneShot( splatSounds[Random.Range(0,splatSounds.Length)], collisionEvents[i].intersection, null, splatVolume, 50f, false );
				}
				// check to see if the collider has a BloodDecalsDynamicObject component
				BloodDecalsDynamicObject decalObject = otherCollider.GetComponent<BloodDecalsDynamicObject>();
				if( decalObject )
				{
					// add decal
					decalObject.AddDecalProjector( collisionEvents[i].intersection, collisionEvents[i].normal, otherCollider );
				}
				else
				{
					// create decal
					BloodDecalsManager.CreateDecal( collisionEvents[i].intersection, collisionEvents[i].normal, otherCollider );
				}
			}
		}
	}

}
