/*
 * Shows one of several pop-up messages inside one animated window: an update prompt, a
 * finish-previous-chapter prompt, a built-in promotion, and a promotion whose title, icon and link
 * are downloaded. Awake caches the three panels and their text labels by child name. Each Show
 * method plays the opening animation through the Canvas MenuManager, then DisableAll hides
 * everything before the matching panel and button pair are turned back on. Downloads run as
 * coroutines and fill the panel whenever they finish, and OtherPromotion opens the link they
 * stored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{

	Text textMessage;
	Text textMessagePromotion;
	Text textMessageOtherPromotion;

	public Button btnUpdate;
	public Button btnUpdateClose;

	public Button btnPrevious;
	public Button btnClosePrevious;

	public Button btnPromotion;
	public Button btnPromotionClose;

	public Button btnOtherPromotion;
	public Button btnOtherPromotionClose;

	GameObject panel;
	GameObject panelPromotion;
	GameObject panelOtherPromotion;

	/// <summary>
	/// Set only by GetUrlLink after a successful download, and kept until the next successful one.
	/// </summary>
	string linkPromotion;

	public Button btnPlay;
	/// <summary>
	/// Requires children named Panel, PanelPromotion and PanelOtherPromotion, each with a child
	/// Text holding a Text component; if one is missing, this throws.
	/// </summary>
	void Awake ()
	{
		panel = transform.Find ("Panel").gameObject;
		panelPromotion = transform.Find ("PanelPromotion").gameObject;
		panelOtherPromotion = transform.Find ("PanelOtherPromotion").gameObject;
		textMessage = panel.transform.Find ("Text").GetComponent<Text> ();
		textMessagePromotion = panelPromotion.transform.Find ("Text").GetComponent<Text> ();
		textMessageOtherPromotion = panelOtherPromotion.transform.Find ("Text").GetComponent<Text> ();
	}

	public void ShowPopUpMenu ()
	{
		GameObject.Find ("Canvas").GetComponent<MenuManager> ().PlayOpenAnimation (this.gameObject.GetComponent<Animator> ());
	}

	public void ShowUpdate ()
	{
		ShowPopUpMenu ();
		DisableAll ();
		btnUpdate.gameObject.SetActive (true);
		btnUpdateClose.gameObject.SetActive (true);
		panel.SetActive (true);
		textMessage.text = LanguageManager.updatePopUp;
	}

	/// <summary>
	/// Shares its panel and label with ShowUpdate; only the visible button pair and the message
	/// differ.
	/// </summary>
	public void ShowFinishPrevious ()
	{
		ShowPopUpMenu ();
		DisableAll ();
		btnPrevious.gameObject.SetActive (true);
		btnClosePrevious.gameObject.SetActive (true);
		panel.SetActive (true);
		textMessage.text = LanguageManager.completPrevious;
		
	}

	/// <summary>
	/// One app name uses localized text bundled with the game. Any other name starts three
	/// downloads that finish after this method returns, so until they arrive the panel shows
	/// whatever title, icon and link were left from earlier.
	/// </summary>
	public void ShowPromotion (string appName)
	{
		if (appName == "romanticadventures") {
			ShowPopUpMenu ();
			textMessagePromotion.text = LanguageManager.elfadventure;
			DisableAll ();
			panelPromotion.SetActive (true);
			btnPromotion.gameObject.SetActive (true);
			btnPromotionClose.gameObject.SetActive (true);
			
		} else {
			ShowPopUpMenu ();
			StartCoroutine (GetUrlTitle (appName));
			StartCoroutine (GetUrlSprite (appName));
			StartCoroutine (GetUrlLink (appName));
			DisableAll ();
			panelOtherPromotion.SetActive (true);
			btnOtherPromotion.gameObject.SetActive (true);
			btnOtherPromotionClose.gameObject.SetActive (true);
			
		}
	}

	public IEnumerator GetUrlTitle (string appName)
	{	
		// The file is chosen by the current language; on error the label keeps its current text.
		WWW www = new WWW ("http://games.example/promotions/" + appName + "/" + LanguageManager.chosenLanguage + ".txt");
		
		yield return www;
		if (www.error == null) {
			textMessageOtherPromotion.text = www.text;
		}
		www.Dispose ();
		
	
	}

	public IEnumerator GetUrlSprite (string appName)
	{
		WWW www = new WWW ("http://games.example/promotions/" + appName + "/ic_launcher.png");
		yield return www;
		// Captured before Dispose so the check below can still use it.
		string error = www.error;
		
		// Initial size only; LoadImageIntoTexture replaces it with the downloaded image's size.
		Texture2D tex = new Texture2D (140, 140);
		www.LoadImageIntoTexture (tex);
		www.Dispose ();
		
		if (tex != null && error == null) {
			// Covers the whole texture, with its pivot at the bottom-left corner.
			Sprite sprite = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0, 0));
			GameObject gmo = transform.Find ("PanelOtherPromotion/PromotionOtherImage").gameObject;
			// The Image is only enabled here, after a successful download.
			gmo.GetComponent<Image> ().enabled = true;
			gmo.GetComponent<Image> ().sprite = sprite;
			
		}
	}
	public IEnumerator GetUrlLink (string appName)
	{
		WWW www = new WWW ("http://games.example/promotions/" + appName + "/link.txt");
		yield return www;
		if (www.error == null) {
			linkPromotion = www.text;
		}
		www.Dispose ();
		
	}

	/// <summary>
	/// Does nothing until a link has been downloaded.
	/// </summary>
	public void OtherPromotion ()
	{
		if (!string.IsNullOrEmpty (linkPromotion)) {
			Application.OpenURL (linkPromotion);
		}
	}
	public IEnumerator GetWWW (WWW www)
	{

		yield return www;

		if (www.error != null) {
			www.Dispose ();
			yield break;
		}


		
		
		
	}

	/// <summary>
	/// Simulates a press on btnPlay, running all of its listeners.
	/// </summary>
	public void ConfirmFinishPrevios ()
	{
		btnPlay.onClick.Invoke ();
	}

	/// <summary>
	/// Hides every panel and button of the pop-up, so each Show method starts from the same state.
	/// </summary>
	public void DisableAll ()
	{
		btnUpdate.gameObject.SetActive (false);
		btnUpdateClose.gameObject.SetActive (false);
		btnPrevious.gameObject.SetActive (false);
		btnClosePrevious.gameObject.SetActive (false);
		btnPromotion.gameObject.SetActive (false);
		btnPromotionClose.gameObject.SetActive (false);
		btnOtherPromotion.gameObject.SetActive (false);
		btnOtherPromotionClose.gameObject.SetActive (false);
		panel.SetActive (false);
		panelPromotion.SetActive (false);
		panelOtherPromotion.SetActive (false);
	}
}
