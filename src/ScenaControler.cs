/*
 * Drives scene flow around the story: it forces the game to start from MainMenu, plays the black
 * transition cover when story and end scenes open and close, fills the end-of-chapter menu with
 * the ending picture and the next chapter button, and loads the next scene, home or end menu.
 * Leaving a scene has two steps: GoToNextScene, GoToHome and GoToEndMenu write a target into
 * GlobalVariables.isNextScene (1, 0 or 2) and start the cover's closing animation, while the
 * matching AfterAnim methods load the scene. It needs a MenuManager on the same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScenaControler : MonoBehaviour
{
		MenuManager _menuManager;
		GameObject blackCover;
		public Button btnRemoveAds;
		public Button btnRestore;
		public Button btnUnlockAll;
		
		ScrollManager scrollManager;


		void Awake ()
		{
				// The first scene opened in a run must be MainMenu; any other scene loads MainMenu
				// instead and disables this component, so its Start never runs.
				if (!GlobalVariables.isFirstSceneLoaded && SceneManager.GetActiveScene ().name != "MainMenu") {
						SceneManager.LoadScene ("MainMenu");
						enabled = false;
				} else {
						_menuManager = this.gameObject.GetComponent<MenuManager> ();
						// blackCover is only found outside MainMenu, so every method that animates
						// it assumes a story or end scene.
						if (SceneManager.GetActiveScene ().name != "MainMenu") {
								blackCover = transform.Find ("TransitionCover").gameObject;
						} else if (GlobalVariables.ShowStartLanguage ()) {
								Debug.Log ("Prikazujem startni screen za jezike!!!");
								Animator anim = transform.Find ("StartLanguage").GetComponent<Animator> ();
								transform.GetComponent<MenuManager> ().PlayOpenAnimation (anim);
						}
				}
				// Set in both branches, so the redirect to MainMenu can happen at most once per
				// run.
				GlobalVariables.isFirstSceneLoaded = true;
				Debug.Log ("Application.loadedLevelName = " + SceneManager.GetActiveScene ().name);
        }

		void Start ()
		{
		
				if (SceneManager.GetActiveScene ().name != "MainMenu") {
						_menuManager.PlayOpenSingleAnimaton (blackCover.GetComponent<Animator> ());
						// The ending picture depends on the choice stored for scene 6: next scene
						// 7 shows one ending, any other value shows the other, each with its own
						// effect object turned on.
						if (SceneManager.GetActiveScene ().name == "EndMenu_1") {
								if (PlayerPrefs.HasKey ("NextScene_scene_6")) {
										Image img = transform.Find ("MainMenu/BgIntro/Bg_EndStory").GetComponent<Image> ();
										img.color = Color.white;
										int nextSceneNum = int.Parse (PlayerPrefs.GetString ("NextScene_scene_6"));
										if (nextSceneNum == 7) {
												img.sprite = GlobalVariables.GetSpriteByName ("end_steven", "Texture/end_steven");
												img.transform.Find ("B2/Lisce").gameObject.SetActive (true);
		
										} else {
												img.sprite = GlobalVariables.GetSpriteByName ("end_michael", "Texture/end_michael");
												img.transform.Find ("B1/Zvezide_na_nebu").gameObject.SetActive (true);
										}
								}
								Transform gmb = transform.Find ("MainMenu/ButtonEmpty");
								GlobalVariables.storyBook.SetChapterFreeToUnlock (1);
								gmb.GetComponent<ScrolItemChapter> ().SetData (GlobalVariables.storyBook.listChapter [1]);
								SetUnlockAll();

						} else if (SceneManager.GetActiveScene ().name.Contains ("EndMenu_")) {
								// "EndMenu_" is 8 characters, so "EndMenu_3" yields 3; that number
								// is both the chapter made free to unlock and the listChapter
								// index shown on the button.
								int chapterIndex = int.Parse (SceneManager.GetActiveScene ().name.Substring (8));
								Transform gmb = transform.Find ("MainMenu/ButtonEmpty");
								GlobalVariables.storyBook.SetChapterFreeToUnlock (chapterIndex);
                


		
								gmb.GetComponent<ScrolItemChapter> ().SetData (GlobalVariables.storyBook.listChapter [chapterIndex]);
								SetUnlockAll();
						}
		
						// An ad is requested on entering every non-menu scene except scene_0.
						if (SceneManager.GetActiveScene ().name != "scene_0") {
								ZenvirixCMS.Instance.ShowAd ("Click");
						}
				} else {
						SetRemoveAds ();
						SetUnlockAll();
				}
		}

		public void SetRemoveAds ()
		{
				if (SceneManager.GetActiveScene ().name == "MainMenu") {
						btnRemoveAds.gameObject.SetActive (false);
						btnRestore.gameObject.SetActive (false);

				}
        }

		/// <summary>
		/// In MainMenu and in end menus the unlock-all button is always hidden.
		/// </summary>
		public void SetUnlockAll ()
		{
				if (SceneManager.GetActiveScene ().name == "MainMenu" || SceneManager.GetActiveScene ().name.Contains ("EndMenu_")) {
						btnUnlockAll.gameObject.SetActive (false);
				}
		}

		void SetUnlockPrice ()
		{

				if (SceneManager.GetActiveScene ().name == "MainMenu" || SceneManager.GetActiveScene ().name.Contains ("EndMenu_")) {
						btnUnlockAll.transform.Find ("Image/Text").GetComponent<Text> ().text = ZenvirixCMS.Instance.unlockAllPrice;
				}

		}


		

		public void GoToNextScene ()
		{
				// In MainMenu the next scene loads at once, with no cover animation.
				if (SceneManager.GetActiveScene ().name != "MainMenu") {
						GlobalVariables.isNextScene = 1;
						_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
				} else {
						GoToNextSceneAfterAnima ();
				}
		}

		public void GoToNextSceneAfterAnima ()
		{
				// The clamped number only feeds the log line; the scene actually loaded is the
				// current scene's nameScene.
				int nextSceneNum = GlobalVariables.storyBook.GetCurrentNumOfScene ();
				if (nextSceneNum < 0 || nextSceneNum > 8)
						nextSceneNum = 0;
            
				SceneManager.LoadScene (GlobalVariables.storyBook.GetCurrentScene ().nameScene);
				Debug.Log ("Application.LoadLevel - scene_" + nextSceneNum);
		}

		public void GoToHome ()
		{
				GlobalVariables.isNextScene = 0;
				_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
				// Progress is saved immediately, while the closing animation is still playing.
				Aplikacija.Instance.SaveProgress ();
		}

		public void GoToHomeAfterAnim ()
		{
				SceneManager.LoadScene ("MainMenu");
		}

		public void GoToEndMenu ()
		{
				GlobalVariables.isNextScene = 2;
				_menuManager.PlayStopSingleAnimaton (blackCover.GetComponent<Animator> ());
		}

		public void GoToEndMenuAfterAnim ()
		{
				// Builds the same name Start parses back, so chapter 3 loads EndMenu_3.
				SceneManager.LoadScene ("EndMenu_" + GlobalVariables.storyBook.GetCurrentNumOfChapter ());
		}
    
		public void ShowInsertName ()
		{
				Debug.Log ("Prikazujem screen za ubacivanje!!!");
				Animator anim = transform.Find ("InsertName").GetComponent<Animator> ();
				transform.GetComponent<MenuManager> ().PlayOpenAnimation (anim);
		}

		public void SetScrollChapters ()
		{
				// The lookup is cached, so later calls reopen the same scroll without searching
				// again.
				if (scrollManager == null) {
						scrollManager = transform.Find ("Chapters/ChapterScroll/Scroll").GetComponent<ScrollManager> ();
						if (scrollManager == null) {
								Debug.LogError ("Ne mogu da pronadjem objekat Chapters/ChapterScroll/Scroll");
								return;
						}
				}

				scrollManager.OpenScroll ("Chapter");
				
		}

		/// <summary>
		/// MainMenu rebuilds the whole chapter list, while an end menu only redraws its single
		/// chapter button.
		/// </summary>
		public void RefreshChapterInterface ()
		{
				if (SceneManager.GetActiveScene ().name == "MainMenu") {
						SetScrollChapters ();
				} else if (SceneManager.GetActiveScene ().name.Contains ("EndMenu_")) {
						Transform gmb = transform.Find ("MainMenu/ButtonEmpty");
						gmb.GetComponent<ScrolItemChapter> ().OnStatusChange ();
				}
		}
		
}
