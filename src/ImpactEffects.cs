using UnityEngine;

/// <summary>
/// While enabled, a contact plays the impact sound for this surface and the other's.
/// </summary>
public class ImpactEffects : MonoBehaviour
{
	public JALVIRIOSoundManager.SurfaceType surfaceType;

	void OnCollisionEnter(Collision collision)
	{
		if (!enabled) return;

		ImpactEffects other = collision.contacts[0].otherCollider.GetComponent<ImpactEffects>();
		JALVIRIOSoundManager.ImpactSound impactSound = JALVIRIOSoundManager.GetRandomImpactSound(surfaceType, other ? other.surfaceType : surfaceType);
		if (impactSound != null)
		{
			JALVIRIOSoundManager.PlayOneShot(impactSound.audioClip, collision.contacts[0].point, null, impactSound.volume, 50);
		}
	}
}
