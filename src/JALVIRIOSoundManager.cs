using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds once each, at a place, quieter and lower behind doorways.
/// </summary>
public class JALVIRIOSoundManager : MonoBehaviour
{
	public enum SurfaceType { Flesh, Wood, Concrete }

	[System.Serializable]
	public class ImpactSound
	{
		public AudioClip audioClip;
		public float volume = 1;
		public SurfaceType surfaceA;
		public SurfaceType surfaceB;
	}

	static JALVIRIOSoundManager Instance;
	public ImpactSound[] impactSounds;

	void OnEnable()
	{
		Instance = this;
	}

	// Any of the impact sounds for the two surfaces, in either order; null when there is none.
	public static ImpactSound GetRandomImpactSound(SurfaceType a, SurfaceType b)
	{
		List<ImpactSound> matches = new List<ImpactSound>();
		foreach (ImpactSound sound in Instance.impactSounds)
		{
			if ((sound.surfaceA == a && sound.surfaceB == b) || (sound.surfaceA == b && sound.surfaceB == a))
			{
				matches.Add(sound);
			}
		}
		return matches.Count > 0 ? matches[Random.Range(0, matches.Count)] : null;
	}

	public static void PlayOneShot(AudioClip clip, Vector3 position, Transform parent = null, float volume = 1, float maxDistance = 500, bool occlude = true)
	{
		GameObject soundObject = new GameObject("OneShot " + clip.name);
		soundObject.transform.position = position;
		soundObject.transform.parent = parent;

		AudioSource source = soundObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.maxDistance = maxDistance;

		SoundOcclusionListener listener = (SoundOcclusionListener)FindObjectOfType(typeof(SoundOcclusionListener));
		JALVIRIO.SoundOcclusionPath path = occlude && listener ? listener.FindPath(position) : null;
		if (path != null)
		{
			// Each doorway on the way takes its share off, all of it once the listener is its
			// distance away from the doorway.
			foreach (JALVIRIO.SoundOcclusionPathNode node in path.pathNodes)
			{
				SoundOcclusionPortal portal = node.zone as SoundOcclusionPortal;
				if (!portal) continue;
				float distance = Vector3.Distance(listener.transform.position, portal.CenterPosition);
				source.volume *= 1 - portal.volumeReduction * Mathf.Clamp01(distance / portal.volumeReductionDistance);
				source.pitch += portal.pitchReduction * Mathf.Clamp01(distance / portal.pitchReductionDistance);
			}
		}

		source.Play();
		Destroy(soundObject, clip.length);
	}
}
