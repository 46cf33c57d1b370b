using UnityEngine;

/// <summary>
/// Sits on the "Aplikacija" object of every scene. The app's first scene loads the story book and
/// the player's settings, once per run.
/// </summary>
public class Aplikacija : MonoBehaviour {

	public static Aplikacija Instance;

	void Awake(){
		Instance = this;
		if (!GlobalVariables.isAppStarted) {
			GlobalVariables.isAppStarted = true;
			GlobalVariables.SetStoryBook();
		}
	}

	public void SaveProgress(){
		GlobalVariables.SaveCurrentProgress();
	}
}
