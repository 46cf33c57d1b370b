using UnityEngine;

/// <summary>
/// Called whenever the player's name is set: reports whether the tester's name turns test mode on.
/// </summary>
public static class HelpTest {

	public static void CheckTestOnBtn(){
		Debug.Log("Test mode: " + (GlobalVariables.strMyName == "TestericLock" ? "on" : "off"));
	}
}
