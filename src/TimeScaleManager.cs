using UnityEngine;

/// <summary>
/// Eases the game's time scale to the one asked for.
/// </summary>
public class TimeScaleManager : MonoBehaviour
{
	public static float DesiredTimeScale = 1;
	public float changePerSecond = 5.0f;

	void Update()
	{
		Time.timeScale = Mathf.MoveTowards(Time.timeScale, DesiredTimeScale, changePerSecond * Time.unscaledDeltaTime);
	}
}
