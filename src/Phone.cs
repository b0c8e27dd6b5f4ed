/*
 * Shows or hides the sniper text through the last enabled Phone, kept in Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Phone : MonoBehaviour
{
	public static Phone Instance;
	public Text sniperText;

	void OnEnable()
	{
		Instance = this;
	}

	public void ShowSniperTxt()
	{
		sniperText.enabled = true;
	}

	public void HideSniperTxt()
	{
		sniperText.enabled = false;
	}
}
