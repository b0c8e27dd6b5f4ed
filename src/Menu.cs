/*
 * Runs the main menu. It logs a start event only on the first menu visit in a process, since the
 * static flag survives scene reloads. While enabled, it drops steak objects near the menu every
 * 1.5 to 4 seconds, and it handles the start, quit and link buttons.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour 
{
	public GameObject steak;
	static bool FirstTimeInMenu = true;
	void OnEnable()
	{
	}

	IEnumerator Start() 
	{
		if (FirstTimeInMenu == true)
		{
			Analytics.LogGoogle("GameStarted","GameStarted", 0);
		}
		FirstTimeInMenu = false;
		while (enabled)
		{
			yield return new WaitForSeconds(Random.Range(1.5f,4.0f));
			Instantiate(steak,transform.position + new Vector3(Random.Range(-2.0f,2.0f),Random.Range(0.0f,1.0f),Random.Range(-1.0f,1.0f)),Quaternion.Euler(Random.Range(0.0f,360.0f),Random.Range(0.0f,360.0f),Random.Range(0.0f,360.0f)));
		}
	}

	public void StartGame()
	{
		// These static flags are reset before the scene loads, because static state carries over
		// between scene loads.
		EntityManager.EveryoneIsAngry = false;
		EntityManager.EveryoneIsLooking = false;
		EntityManager.FirstRun = true;
		UnityEngine.Application.LoadLevel("AttackTest");
	}

	public void Quit()
	{
		UnityEngine.Application.Quit();
	}

	public void Greenlight()
	{
		UnityEngine.Application.OpenURL("http://studio.example/paintthetownred/greenlight");
		Analytics.LogGoogle("GreenlightButton","ButtonPressed", 0);
	}
}
