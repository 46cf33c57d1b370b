/*
 * One chapter entry in a scroll list, bound to a StoryChapter whose state decides both how the
 * button looks and what a click does. SetData fills the thumbnail and label, then OnStatusChange
 * draws the lock, countdown slider and watch-video button for that state. A chapter that is free
 * to unlock runs a countdown: SetDurationTime asks NotificationLogic for the seconds left, updates
 * slider and label, and restarts the RefreshUnlockTime coroutine until time runs out, when the
 * chapter is unlocked and redrawn. Chapter names are numbers held as strings, except on promotion
 * entries.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Threading;
using UnityEngine.SceneManagement;

public class ScrolItemChapter : ScrollItem<StoryChapter>
{

		/// <summary>
		/// Seconds between countdown redraws. It starts at 60, and SetDurationTime drops it to 1
		/// once less than an hour remains, never raising it again.
		/// </summary>
		float refreshrate = 60;

        public void Start()
        {
           base.Start();
        }

        public override void OnClick ()
        {
                Debug.Log ("Klikno na ItemChapter " + data.name);

            
                switch (data.state) {
                // The name is one-based, so chapter "3" selects story chapter index 2 before
                // moving to the next scene.
                case GlobalEnum.ChapterStatus.Unlock:
		                GlobalVariables.SetChapterStory (int.Parse (data.name) - 1);
		                GameObject.Find ("Canvas").GetComponent<ScenaControler> ().GoToNextScene ();
                        break;
                case GlobalEnum.ChapterStatus.FreeToUnlock:

                        // This player name skips the reward ad and unlocks at once, for
                        // free-to-unlock and locked chapters alike.
                        if (GlobalVariables.strMyName == "TestericLock") {
                                GlobalVariables.storyBook.SetChaoterUnlock (data);
                                OnStatusChange ();
                        } else {
                                // The zero-based chapter index is saved before the reward ad is
                                // requested, so it persists past the ad call.
                                PlayerPrefs.SetInt ("ChapterReward", int.Parse (data.name) - 1);
                                PlayerPrefs.Save ();
                                ZenvirixCMS.Instance.FlurryEvent ("GetReward" + data.name);
                                ZenvirixCMS.Instance.ShowAd ("Reward");
                        }
		
                        break;
                case GlobalEnum.ChapterStatus.Lock:

                        if (GlobalVariables.strMyName == "TestericLock") {
                                GlobalVariables.storyBook.SetChaoterUnlock (data);
                                OnStatusChange ();
                        } else {
                                // Outside MainMenu, clicking a locked chapter does nothing.
                                if (SceneManager.GetActiveScene ().name == "MainMenu") {
                                        GameObject.Find("Canvas").transform.Find("PopUp").GetComponent<PopUpManager> ().ShowFinishPrevious ();
                                }
                        }
                        break;

                // End entries ignore clicks.
                case GlobalEnum.ChapterStatus.End:
		
                break;
		
                case GlobalEnum.ChapterStatus.Promotion:
		
		                if (data.name == "vampire") {
						
			                ZenvirixCMS.Instance.FlurryEvent ("Promotion_Vampire");
		                } else {
			
			                ZenvirixCMS.Instance.FlurryEvent ("Promotion_Elf");
                        }
		                // Opens the store link held by the entry.
		                Application.OpenURL (data.linkgp);
                        break;
                }
        }

        public override void SetData (System.Object objData)
        {
                data = (StoryChapter)objData;
                // An item whose button is not set up yet runs Start first, because everything
                // below goes through button.
                if (button == null) {
                        Start ();
                }

			
                // Thumbnails are looked up as "chapter_"+name in the static dictionary; a missing
                // key throws.
                button.transform.Find ("Chapter_Img").GetComponent<Image> ().sprite = ScrollManager.dicSpriteChapterThumb ["chapter_" + data.name];
                if (data.state != GlobalEnum.ChapterStatus.Promotion) {
                        button.transform.Find ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.chapter + " " + data.name;
                } else {	
                        if (data.name == "vampire") {
                                button.transform.Find ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.vampire;
                        } else {
                                button.transform.Find ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.elfadventure;
                        }
                }
			
                OnStatusChange ();
        }

        public void OnStatusChange ()
        {
		
                switch (data.state) {
                case GlobalEnum.ChapterStatus.Unlock:
                case GlobalEnum.ChapterStatus.Promotion:
			
			
                        button.transform.Find ("ImgLock").GetComponent<Image> ().enabled = false;
			
                        button.transform.Find ("Slider").gameObject.SetActive (false);
                        button.transform.Find ("Slider/TextTime").gameObject.SetActive (false);
			
                        button.transform.Find ("ButtonWatchVideo").gameObject.SetActive (false);
			
                        button.GetComponent<Image> ().color = Color.white;
                        // Ends the countdown loop; it was started by name, and the string form of
                        // StopCoroutine only stops coroutines started that way.
                        StopCoroutine ("RefreshUnlockTime");
                        break;
                case GlobalEnum.ChapterStatus.FreeToUnlock:
			
                        button.transform.Find ("ImgLock").GetComponent<Image> ().enabled = true;
			
                        button.transform.Find ("Slider").gameObject.SetActive (true);
                        button.transform.Find ("Slider/TextTime").gameObject.SetActive (true);
			
                        button.transform.Find ("ButtonWatchVideo").gameObject.SetActive (true);
			
                        button.GetComponent<Image> ().color = Color.gray;
                        // Starts the countdown, or continues it if it is already running.
                        SetDurationTime ();
			
                        break;
                case GlobalEnum.ChapterStatus.Lock:
			
                        button.transform.Find ("ImgLock").GetComponent<Image> ().enabled = true;
			
                        button.transform.Find ("Slider").gameObject.SetActive (false);
                        button.transform.Find ("Slider/TextTime").gameObject.SetActive (false);
			
                        button.transform.Find ("ButtonWatchVideo").gameObject.SetActive (false);
			
                        button.GetComponent<Image> ().color = Color.gray;
			
                        break;
                case GlobalEnum.ChapterStatus.End:
			
                        // After End is drawn the button stays non-interactable, because no other
                        // branch turns it back on.
                        button.GetComponent<Button> ().interactable = false;
			
                        button.transform.Find ("ImgLock").GetComponent<Image> ().enabled = false;
			
                        button.transform.Find ("Slider").gameObject.SetActive (false);
                        button.transform.Find ("Slider/TextTime").gameObject.SetActive (false);
			
                        button.transform.Find ("ButtonWatchVideo").gameObject.SetActive (false);
			
                        button.GetComponent<Image> ().color = Color.white;
			
                        button.transform.Find ("Chapter/Text").GetComponent<Text> ().text = LanguageManager.end;
                        break;
                }
        }

        public override void OnLanguageChange ()
        {
		
        }
		
        public override void RefreshUnlockItemData ()
        {
		
        }

		
        /// <summary>
        /// One refresh step. SetDurationTime starts a new step each time, so this loops until the
        /// countdown ends or the loop is stopped.
        /// </summary>
        IEnumerator RefreshUnlockTime ()
        {
                yield return new WaitForSeconds (refreshrate);
                SetDurationTime ();
        }

        public void SetDurationTime ()
        {
                // NotificationLogic must sit on the same GameObject as the singleton instance.
                NotificationLogic nl = ZenvirixCMS.Instance.gameObject.GetComponent<NotificationLogic> ();
			
                // On the first call for a chapter, GetChapterTime starts its timer and schedules
                // its notification.
                int sec = nl.CheckChapterTime (data.name);
                if (sec <= 0) {
                        // Time is up: the chapter is unlocked and the item redrawn.
                        GlobalVariables.storyBook.SetChaoterUnlock (data);
                        OnStatusChange ();
                } else {
                        button.transform.Find ("Slider/TextTime").GetComponent<Text> ().text = nl.GetFormatedTime (sec);
                        // Shows the share already elapsed. With a 60 s duration, 45 s left gives
                        // 0.25, while 59 s left gives about 0.017, which is raised to 0.05 so the
                        // bar never looks empty.
                        float sliderValue = 1 - ((float)sec / nl.GetChapterDurationInSeconds (data.name));
                        sliderValue = sliderValue < 0.05 ? 0.05f : sliderValue;
                        button.transform.Find ("Slider").GetComponent<Slider> ().value = sliderValue;
                        if (sec < 3600) {
                                refreshrate = 1;
                        }
                        StartCoroutine ("RefreshUnlockTime");
                }
        }


}
