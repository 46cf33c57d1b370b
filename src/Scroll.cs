/*
 * Builds and positions the item buttons of a horizontal layout that sits under a ScrollRect.
 * AddList clears the old items, clones a hidden template child once per data object, attaches a
 * component named by a string and sends it SetData. Refresh requests and scroll events only set
 * flags, and LateUpdate acts on them at most once per frame. ScrollToLast picks a chapter name
 * from the global story book, and ScrollToPosition shifts the content's anchored X by the widths
 * of the items placed before that chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class Scroll : MonoBehaviour {
	[HideInInspector]
	protected GameObject buttonEmpty;
	public bool refreshLaguage;
	public bool refreshPrice;
	protected bool onClear;
	private bool inScrollFunction;
	private bool isCalled;
	private string tempNameScrollTo = string.Empty;

	public void Awake () {
		buttonEmpty = transform.Find("ButtonEmpty").gameObject;
		buttonEmpty.SetActive(false);
		//hide "ButtonEmpty" at start

		// adding Listener to action when headerContainer changes anchoredPosition
		transform.parent.GetComponent<ScrollRect>().onValueChanged.AddListener (delegate {OnScrolling ();});
	}
	/// <summary>
	/// Flags set during a frame are handled here once, so several requests in one frame lead to a
	/// single broadcast. Every child except the template receives the message, and Unity logs an
	/// error for a child that has no matching method.
	/// </summary>
	private void LateUpdate() {
		if (refreshLaguage) {
			refreshLaguage = false;
			foreach (Transform t in this.transform) {
				if (t.name != "ButtonEmpty") {
					t.SendMessage ("OnLanguageChange");
				}
			}
		}

		if (isCalled) {
			isCalled = false;
			ScrollingFromUpdate ();
		}

		if (refreshPrice) {
			refreshPrice = false;
			foreach (Transform t in this.transform) {
				if (t.name != "ButtonEmpty") {
					t.SendMessage ("RefreshUnlockItemData");
				}
			}
		}
	}
	public void ClearScroll() {

		// wait to finish scroll operations
		for (int i = 0; inScrollFunction == true; 	i++) {
			if (i > 1000) {
				break;
				//break if inScrollFunction stay true for long time (more 1000 iterition)
			}
		}

		GameObject.Find ("Canvas").GetComponent<NativeManager>().ScrollClearItem ();
		foreach (Transform child in this.transform) {
			if (child.name != "ButtonEmpty") {
				Debug.Log ("DestroyItem");
				GameObject.Destroy (child.gameObject);
			}
		}
	}
	private void ClearFlag () {
		Debug.Log("ClearFlag");
		onClear = false;
		OnScrolling ();
	}

	public GameObject AddButton () {
		GameObject obj = Instantiate(buttonEmpty, buttonEmpty.transform.position, buttonEmpty.transform.rotation);
		obj.SetActive (true);
		obj.transform.SetParent (transform);
		// dont scale
		obj.transform.localScale = (buttonEmpty.transform.localScale);

		return obj;
	}
	public void AddButton (string componentName, object data) {
		GameObject obj = AddButton();
		// Type.GetType must resolve the string to a component type, or AddComponent fails. The new
		// component gets its data through SetData right away, before its own Start runs.
		obj.AddComponent (Type.GetType (componentName));
		obj.GetComponent (Type.GetType (componentName)).SendMessage ("SetData", data);
	}
	public void Test (int num) {
		ClearScroll ();
		for (int i = 0; i < num; i++) {
			AddButton ();
		}
	}
	public void AddList(string name, List<object> listItems) {
		onClear = true;
		ClearScroll ();

		foreach (var item in listItems) {
			AddButton (name, item);
		}
		// After two seconds ClearFlag sets onClear back to false and raises a scroll update
		// itself.
		Invoke ("ClearFlag", 2f);
		refreshLaguage = true;
	}
	//called when headerContainer changes anchoredPosition
	public void OnScrolling () {
		isCalled = true;
	}
	private void ScrollingFromUpdate () {
		if (onClear) {
			return;
		}
	}
	public void ScrollToLast () {
		tempNameScrollTo = string.Empty;
		// Walks the chapters in order and keeps the name of the last one before the first End or
		// Lock chapter. The first FreeToUnlock chapter is kept too, and the walk stops there.
		// Example: states [other, FreeToUnlock, Lock] pick the second name. If the first chapter
		// is already Lock, the name stays empty and ScrollToPosition does nothing.
		foreach (var item in GlobalVariables.storyBook.listChapter) {
			if (item.state == GlobalEnum.ChapterStatus.End || item.state == GlobalEnum.ChapterStatus.Lock) {
				break;
			}
			tempNameScrollTo = item.name;
			if (item.state == GlobalEnum.ChapterStatus.FreeToUnlock) {
				break;
			}
		}
		ScrollToPosition ();
	}
	public void ScrollToPosition () {
		int i = -1;
		// checking if it is int
		if (int.TryParse (tempNameScrollTo, out i) && i > -1) {
			float spacing = transform.GetComponent<HorizontalLayoutGroup> ().spacing;
			float left = transform.GetComponent<HorizontalLayoutGroup>().padding.left;
			float anchoredPositionX = left;
			float offsetToCenter = 0f;
			// Children are walked in layout order. Each chapter item before the target moves the
			// content left by its width plus the spacing, and so does each visible child that is
			// neither a chapter item nor the template. The loop stops at the target, and if
			// nothing matches, all items are counted.
			foreach (Transform t in this.transform) {
				ScrolItemChapter sic = t.GetComponent<ScrolItemChapter>();
				if (sic != null) {
					if (sic.data.name != tempNameScrollTo) {
						float itemWidth = t.GetComponent<RectTransform> ().rect.width;
						anchoredPositionX += - (itemWidth + spacing);
						offsetToCenter = itemWidth / 2;
					} else {
						break;
					}
				} else {
					if (t.name != "ButtonEmpty") {
						float itemWidth = t.GetComponent<RectTransform> ().rect.width;
						// dont run is width is 0 (is not visible item)
						if (itemWidth > 0) {
							anchoredPositionX += - (itemWidth + spacing);
						}
					}
				}
			}
			// Example: left padding 10, spacing 5 and two chapter items 100 wide before the target
			// give 10 - 105 - 105 = -200, with offsetToCenter 50. The final x is then -200 + 5 -
			// 25 = -220.
			transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2(anchoredPositionX + spacing - offsetToCenter/2, transform.GetComponent<RectTransform> ().anchoredPosition.y);
		}
	}
}
