using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
	public static float DesiredTimeScale = 1;
}
