using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, each test from cleared PlayerPrefs and static state.</summary>
public abstract class TestGame
{
	static readonly string dataPath = Path.Combine(Path.GetTempPath(), "story-tests-" + Environment.ProcessId);

	protected TestGame()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		PromotionsServer.Start(Path.Combine(AppContext.BaseDirectory, "promotions"));
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		ZenvirixCMS.calls.Clear();
		NativeManager.calls.Clear();
		AndroidJavaObject.calls.Clear();
		Application.lastOpenedURL = null;
		Restart();
	}

	/// <summary>A new run of the app: static state is gone, PlayerPrefs are read again from the file.</summary>
	protected static void Restart()
	{
		GlobalVariables.isAppStarted = false;
		GlobalVariables.isFirstSceneLoaded = false;
		GlobalVariables.storyBook = null;
		Game.Start();
	}

	protected static StoryBook Book { get { return GlobalVariables.storyBook; } }
	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	protected static void Tap(string label)
	{
		Button button = Game.Button(label);
		Assert.True(button != null, "no button " + label + " in" + Environment.NewLine + Game.Screen());
		Game.Tap(button);
	}

	protected static bool Shows(string text) { return Game.Screen().Contains(text); }

	protected static GameObject Find(string path) { return GameObject.Find(path); }

	protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

	/// <summary>Opens the chapter list, as the first run does once a language is chosen.</summary>
	protected static void ChooseEnglish() { Tap("English"); }

	/// <summary>Plays scene n of chapter 1 from the main menu's Play.</summary>
	protected static void PlayScene(int n)
	{
		ChooseEnglish();
		Book.SetCurrentScene(n);
		Tap("Play");
	}

	protected static string TextBoxText { get { return Find("Canvas/Panel/Talk").GetComponentInChildren<TextBox>().transform.Find("Text").GetComponent<Text>().text; } }

	protected static void NextUntil(string text)
	{
		for (int i = 0; i < 20 && !Shows(text); i++) Tap("Next");
		Assert.True(Shows(text), Game.Screen());
	}
}
