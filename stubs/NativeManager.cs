// Stand-in for the ad SDK's native-ad component (NativeManager) that puts ads into the chapter
// scroll: it adds and removes no items; each call is reported on standard error and kept in `calls`.
using System.Collections.Generic;
using UnityEngine;

public class NativeManager : MonoBehaviour
{
	// Every call, e.g. "AddToScrollUI:Content:2", "ScrollClearItem".
	public static List<string> calls = new List<string>();

	public void AddToScrollUI(GameObject scroll, int index)
	{
		Report("AddToScrollUI:" + (scroll != null ? scroll.name : "null") + ":" + index);
	}

	public void ScrollClearItem()
	{
		Report("ScrollClearItem");
	}

	static void Report(string call)
	{
		calls.Add(call);
		Debug.Log("NativeManager " + call);
	}
}
