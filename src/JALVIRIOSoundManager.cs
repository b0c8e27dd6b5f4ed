using UnityEngine;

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

	public static ImpactSound GetRandomImpactSound(SurfaceType a, SurfaceType b)
	{
		return null;
	}

	public static void PlayOneShot(AudioClip clip, Vector3 position, Transform parent = null, float volume = 1, float maxDistance = 500, bool occlude = true)
	{
	}
}
