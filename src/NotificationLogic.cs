// notifikacije
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationLogic : MonoBehaviour
{
		/// <summary>
		/// Lazily built table from notification key to notification ID; getId fills it on first use
		/// and never changes it afterwards.
		/// </summary>
		Dictionary<string, int> dicNotifikacijeID;
		/// <summary>
		/// Rebuilt on every getText call, so chapter texts always take the current value of
		/// LanguageManager.chapterUnlocked.
		/// </summary>
		Dictionary<string, string> dicNotifikacijeText;
		/// <summary>
		/// Default countdown lengths in seconds keyed by the bare chapter name, filled lazily by
		/// getSecond.
		/// </summary>
		Dictionary<string, int> dicNotifikacijeSecond;
		int defaultDuration = 3; // 3 sekunda
		// Use this for initialization
		void Start ()
		{
		}

		/// <summary>
		/// Schedules a native notification through the current Android activity. The key is first
		/// turned into an ID and display text, so sending and CloseNotification with the same key
		/// address the same notification. Any exception from the Java bridge is caught and only
		/// logged.
		/// </summary>
		public void SendNotification (string text, int secDuration)
		{
				// Logs the moment the notification should fire: now plus secDuration.
				Debug.Log ("......................................................SendNotification " + text + " : " + DateTime.Now.AddSeconds (secDuration).ToString ());
				try {
						int id = getId (text);
						text = getText (text);
						Debug.Log ("+++++++++++++++++++++++++++++++ Saljem notifikaciju: " + text + " - za period: " + secDuration + " s  ; id = " + id);
						using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
								using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
										// The activity method receives the text, then the delay in
										// seconds, then the ID.
										jo.Call ("sendNotification", text, secDuration, id);
								}
						}
				} catch {
						Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: " + text + " - za period: " + secDuration + " s");
				}
		}

		/// <summary>
		/// Cancels by ID only, so the key must match the one given to SendNotification; every
		/// unknown key maps to the same fallback ID.
		/// </summary>
		public void CloseNotification (string text)
		{
				Debug.Log ("......................................................closeNotification " + text);
				try {
						int id = getId (text);
						text = getText (text);
						Debug.Log ("+++++++++++++++++++++++++++++++ Zatvaram notifikaciju: " + text + " ; id = " + id);
						using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
								using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
										jo.Call ("cancelNotification", id);
								}
						}
				} catch {
						Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Zatvaram notifikaciju: " + text);
				}
		}

		/// <summary>
		/// Maps "chapter2" to "chapter20" to fixed IDs; any other key, including "backGame", gets
		/// the shared fallback ID below.
		/// </summary>
		private int getId (string text)
		{
				if (dicNotifikacijeID == null) {
						dicNotifikacijeID = new Dictionary<string, int> ();
						dicNotifikacijeID.Add ("chapter2", 1112332);
						dicNotifikacijeID.Add ("chapter3", 1112333);
						dicNotifikacijeID.Add ("chapter4", 1112334);
						dicNotifikacijeID.Add ("chapter5", 1112335);
						dicNotifikacijeID.Add ("chapter6", 1112336);
						dicNotifikacijeID.Add ("chapter7", 1112337);
						dicNotifikacijeID.Add ("chapter8", 1112338);
						dicNotifikacijeID.Add ("chapter9", 1112339);
						dicNotifikacijeID.Add ("chapter10", 1112340);
						dicNotifikacijeID.Add ("chapter11", 1112341);
						dicNotifikacijeID.Add ("chapter12", 1112342);
						dicNotifikacijeID.Add ("chapter13", 1112343);
						dicNotifikacijeID.Add ("chapter14", 1112344);
						dicNotifikacijeID.Add ("chapter15", 1112345);
						dicNotifikacijeID.Add ("chapter16", 1112346);
						dicNotifikacijeID.Add ("chapter17", 1112347);
						dicNotifikacijeID.Add ("chapter18", 1112348);
						dicNotifikacijeID.Add ("chapter19", 1112349);
						dicNotifikacijeID.Add ("chapter20", 1112350);
						
				}
				if (dicNotifikacijeID.ContainsKey (text)) {
						return dicNotifikacijeID [text];
				}
				return 1112330;
		}

		/// <summary>
		/// Used only when PlayerPrefs holds no duration override. Chapter "2" waits 10 seconds, and
		/// every other chapter waits 60.
		/// </summary>
		private int getSecond (string text)
		{
				if (dicNotifikacijeSecond == null) {
						dicNotifikacijeSecond = new Dictionary<string, int> ();
						dicNotifikacijeSecond.Add ("2", 10);
				}
				if (dicNotifikacijeSecond.ContainsKey (text)) {
						return dicNotifikacijeSecond [text];
				}
				return 60;
		}

		/// <summary>
		/// Only "chapter2" to "chapter7" get the unlocked-chapter text; any other key, for example
		/// "chapter8", falls back to the "Back to story!" text.
		/// </summary>
		private string getText (string text)
		{
				if (dicNotifikacijeText == null) {
						dicNotifikacijeText = new Dictionary<string, string> ();
				} else {
						dicNotifikacijeText.Clear ();
				}
				dicNotifikacijeText.Add ("backGame", "Back to story!");
				dicNotifikacijeText.Add ("chapter2", LanguageManager.chapterUnlocked);
				dicNotifikacijeText.Add ("chapter3", LanguageManager.chapterUnlocked);
				dicNotifikacijeText.Add ("chapter4", LanguageManager.chapterUnlocked);
				dicNotifikacijeText.Add ("chapter5", LanguageManager.chapterUnlocked);
				dicNotifikacijeText.Add ("chapter6", LanguageManager.chapterUnlocked);
				dicNotifikacijeText.Add ("chapter7", LanguageManager.chapterUnlocked);
				
				if (dicNotifikacijeText.ContainsKey (text)) {
						return dicNotifikacijeText [text];
				}
				return dicNotifikacijeText ["backGame"];
		}

		private void OnApplicationPause (bool pauseStatus)
		{
				if (!pauseStatus) {
				}
		}

		/// <summary>
		/// Starts a chapter's countdown once. The first call schedules the notification for key
		/// "chapter"+chapterName and stores the start time; later calls only log, so the countdown
		/// is never restarted.
		/// </summary>
		public void SetChapterTime (string chapterName)
		{
				string keyCh = "Notify_Time_Chapter_" + chapterName;
				if (PlayerPrefs.HasKey (keyCh)) {
						Debug.Log ("Vec je podeseno vreme za chapter_" + chapterName);
				} else {
						SendNotification ("chapter" + chapterName, GetChapterDurationInSeconds (chapterName));
						// Stored in invariant culture so GetChapterTime can parse it back whatever
						// the device locale.
						PlayerPrefs.SetString (keyCh, DateTime.Now.ToString (System.Globalization.CultureInfo.InvariantCulture));
						PlayerPrefs.Save ();
				}
		}
		
		/// <summary>
		/// Reading a chapter that has no stored time starts its countdown as a side effect and
		/// reports now as the start.
		/// </summary>
		public DateTime GetChapterTime (string chapterName)
		{
				Debug.Log ("GetChapterTime");
				string keyCh = "Notify_Time_Chapter_" + chapterName;
				if (PlayerPrefs.HasKey (keyCh)) {
						string strDateTime = PlayerPrefs.GetString (keyCh);
						return DateTime.Parse (strDateTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
				} else {
						SetChapterTime (chapterName);
						return DateTime.Now;
				}
		}

		/// <summary>
		/// Overrides the getSecond default for this chapter from the next
		/// GetChapterDurationInSeconds call on.
		/// </summary>
		public void SetChapterDuration (string chapterName, int sec)
		{
				string keyCh = "Notify_Duration_Chapter_" + chapterName;
				PlayerPrefs.SetInt (keyCh, sec);
				PlayerPrefs.Save ();
		}

		public int GetChapterDurationInSeconds (string chapterName)
		{
				string keyCh = "Notify_Duration_Chapter_" + chapterName;
				if (PlayerPrefs.HasKey (keyCh)) {
						return PlayerPrefs.GetInt (keyCh);
				} else {
						return getSecond (chapterName);
				}
		}
		
		/// <summary>
		/// Returns the seconds left until the chapter unlocks, where zero or below means time is
		/// up. Example: started at 10:00:00 with a 60 s duration and checked at 10:00:20, it gives
		/// 40.
		/// </summary>
		public int CheckChapterTime (string chapterName)
		{
				DateTime toDay = DateTime.Now;
				DateTime chap = GetChapterTime (chapterName);
				int sec = GetChapterDurationInSeconds (chapterName);
				chap = chap.AddSeconds (sec);
				TimeSpan intervalToNow = chap - toDay;
				return (int)intervalToNow.TotalSeconds;
		}

		/// <summary>
		/// Picks the unit by size: 45 gives "45 s", 75 gives "01:15 min", and 3725 gives "1:02 h",
		/// which drops the seconds.
		/// </summary>
		public string GetFormatedTime (int second)
		{
				if (second < 60) {
						return CheckBitNumber (second) + " s";
				} else if (second < 3600) {
						int min = second / 60;
						return CheckBitNumber (min) + ":" + CheckBitNumber (second % 60) + " min";
				} else {
						int hour = second / 3600;
						int min = (second % 3600) / 60;
						return hour + ":" + CheckBitNumber (min) + " h";
				}
		}

		/// <summary>
		/// Pads single digits with a leading zero, so 7 gives "07".
		/// </summary>
		public string CheckBitNumber (int value)
		{
				if (value < 10) {
						return "0" + value;
				}
				return value.ToString ();
		}
}
