// Stand-ins for the Unity Standard Assets image effects and mouse look that the scripts use.
// They keep their values; no image is drawn and the mouse is not read.
using UnityEngine;

public class Tonemapping : MonoBehaviour
{
	public enum TonemapperType { SimpleReinhard, AdaptiveReinhard }
	public enum AdaptiveTexSize { Square16, Square32 }

	public float adaptionSpeed;
	public AdaptiveTexSize adaptiveTextureSize;
	public float exposureAdjustment;
	public float middleGrey;
	public AnimationCurve remapCurve;
	public Shader tonemapper;
	public TonemapperType type;
	public bool validRenderTextureFormat;
	public float white;
}

public class ScreenOverlay : MonoBehaviour
{
	public float intensity;
}

public class SimpleMouseRotator : MonoBehaviour { }
