using System;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

// The engine's state is static: one test at a time, each on a freshly laid out level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
	protected GameTest()
	{
		Random.InitState(7);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Time.timeScale = 1;
		TimeScaleManager.DesiredTimeScale = 1;
		EntityManager.EveryoneIsAngry = false;
	}

	// The AttackTest level after its first frame.
	protected static void Level()
	{
		Levels.Load("AttackTest");
		Levels.Frame();
	}

	protected static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Levels.Run(command);
	}

	protected static string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Run(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}
}
