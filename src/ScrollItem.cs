/*
 * Base class for the list items that Scroll creates. Start looks up the item's Button and replaces
 * its runtime click listeners with one that calls the subclass's OnClick. Subclasses supply the
 * data, language and unlock refresh handlers that Scroll reaches by message.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ScrollItem<T> : MonoBehaviour {
	public T data;

	protected Button button;

	public static GameObject lastCenaPressed;

	public void Start () {
		button = gameObject.GetComponent<Button>();
		ButtonSetup(button);
	}

	protected void ButtonSetup (Button but) {
		but.onClick.RemoveAllListeners();
		but.onClick.AddListener(handleButton);
	}

	void handleButton() {
		Debug.Log("Button pressed!");
		OnClick();
	}

	/// <summary>
	/// index picks a persistent listener set in the Inspector. RemoveAllListeners in ButtonSetup
	/// leaves those in place, so they are switched on or off here instead.
	/// </summary>
	public void setOnOnClickAction(int index){
		button.onClick.SetPersistentListenerState(index,UnityEngine.Events.UnityEventCallState.RuntimeOnly);
	}

	public void setOffOnClickAction(int index){
		button.onClick.SetPersistentListenerState(index,UnityEngine.Events.UnityEventCallState.Off);
	}

	public void ResetCenaAnimator() {
		Debug.Log ("ResetCenaAnimator()");
	} 

	public abstract void OnClick();

	public abstract void SetData (object objData);

	public abstract void OnLanguageChange ();

	public abstract void RefreshUnlockItemData();
}
