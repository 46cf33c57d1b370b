/*
 * Plays the whole game through the helpers of TestGame, one fact per job. A test taps buttons by
 * their label, runs frames with Game.Run, and then checks several things: the screen text, the
 * scene name, components found by hierarchy path, PlayerPrefs, and the call logs that
 * NativeManager, ZenvirixCMS and the AndroidJavaObject stub keep. Restart checks what survives a
 * relaunch. The exact-list checks on AndroidJavaObject.calls hold only if that static list is
 * empty when a test starts. Two tests sleep ten real seconds before running a frame, because the
 * chapter countdown is passed only after that much clock time.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each of the game's jobs, played through the example's scenes.</summary>
public class JobTests : TestGame
{
	[Fact]
	public void Start_FirstRunOpensLanguageScreenWithBookAndSettingsLoaded()
	{
		Assert.Equal("MainMenu", Scene);
		Assert.True(Shows("English"));
		Assert.Equal(3, Book.listChapter.Count);
		Assert.Equal(new[] { "Player", "_usa", "Default", "Straight" }, new[] { GlobalVariables.strMyName, GlobalVariables.strMyLanguage, GlobalVariables.strMyChlothes, GlobalVariables.strMyHairstyle });
		Assert.True(SoundManager.soundOn);

		// After Restart the saved language skips the chooser, so "English" is no longer on screen.
		Restart();
		Assert.False(Shows("English"));
	}

	[Fact]
	public void ChapterList_ShowsItemsAndScrollsToLastOpenChapter()
	{
		Book.SetChapterFreeToUnlock(1);
		ChooseEnglish();

		// A line that ends right after the title means no timer or lock text follows: chapter 1 is
		// open, while the item for chapter 2 goes on after " | ".
		Assert.True(Shows("[chapter_1] | Chapter 1" + Environment.NewLine));
		Assert.True(Shows("[chapter_2] | Chapter 2 | "));
		Assert.True(Shows("[chapter_vampire] | Try our vampire story!"));
		// Chapter 2 (300 wide, spacing 20, left padding 10) is the last open one: 10 - 320 + 20 - 75.
		Assert.Equal(-365, Get<RectTransform>("Canvas/Chapters/ChapterScroll/Scroll").anchoredPosition.x);
		Assert.Contains("AddToScrollUI:Scroll:2", NativeManager.calls);

		Restart();
		// With chapter 1 locked no chapter is open, so the list stays at its start, x = 0.
		Book.listChapter[0].state = GlobalEnum.ChapterStatus.Lock;
		Tap("Chapters");
		Assert.Equal(0, Get<RectTransform>("Canvas/Chapters/ChapterScroll/Scroll").anchoredPosition.x);
	}

	[Fact]
	public void OpeningChapterItems_ActsOnEachState()
	{
		ChooseEnglish();
		Tap("Chapter 2");
		// Chapter 2 starts locked, so tapping it only shows the warning; after OK the game is in
		// scene_0.
		Assert.True(Shows("Finish the previous chapter first!"));
		Tap("OK");
		Assert.Equal("scene_0", Scene);

		Restart();
		Tap("Chapters");
		Tap("vampire");
		Assert.Equal("market://details?id=com.example.vampire", Application.lastOpenedURL);

		Book.SetChapterFreeToUnlock(1);
		Tap("Chapters");
		Tap("Chapter 2");
		// A FreeToUnlock chapter plays a reward ad, stores ChapterReward as 1 and starts a
		// countdown; "0\d s" matches 00 to 09, the seconds left just after a ten-second timer
		// starts.
		Assert.Contains("ShowAd:Reward", ZenvirixCMS.calls);
		Assert.Equal(1, PlayerPrefs.GetInt("ChapterReward"));
		Assert.Matches(@"Chapter 2 \| 0\d s \[locked\]", Game.Screen());

		Book.listChapter[1].state = GlobalEnum.ChapterStatus.End;
		Tap("Chapters");
		// An End chapter shows "Coming soon" as plain text with no button behind it.
		Assert.True(Shows("  Coming soon"));
		Assert.Null(Game.Button("Coming soon"));

		Tap("Chapter 1");
		Assert.Equal("scene_0", Scene);
	}

	[Fact]
	public void ChapterTimer_CountsDownNotifiesOnceAndUnlocks()
	{
		Book.SetChapterFreeToUnlock(1);
		ChooseEnglish();
		Assert.Matches(@"Chapter 2 \| (10|0\d) s \[locked\]", Game.Screen());
		Assert.InRange(Find("Canvas/Chapters/ChapterScroll/Scroll").transform.GetChild(2).Find("Slider").GetComponent<Slider>().value, 0.05f, 0.25f);
		// The notification is sent once with the 10 second delay; chapter 2 gets id 1112332 here,
		// and chapter 3 gets 1112333 in the notification test.
		Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.sendNotification(A new chapter is unlocked!, 10, 1112332)" }, AndroidJavaObject.calls);

		// Ten real seconds pass, then a 1.1 s frame lets the timer see that it expired: chapter 2
		// must be Unlock and no second notification may be sent.
		Thread.Sleep(10000);
		Game.Run(1.1f);
		Assert.True(Shows("[chapter_2] | Chapter 2" + Environment.NewLine));
		Assert.Equal((int)GlobalEnum.ChapterStatus.Unlock, GlobalVariables.GetChapterStatus(1));
		Assert.Single(AndroidJavaObject.calls);
	}

	[Fact]
	public void ReadingScene_TypesEachLineWithActorEmotionAndName()
	{
		GlobalVariables.SetMyName("Mila");
		PlayScene(0);
		Assert.True(Shows("Monday morning."));
		Assert.True(Shows("(sound: Bell)"));

		Tap("Next");
		Assert.Equal("Okay, Mila, deep breath. You " + Environment.NewLine + "can do this. ", TextBoxText);
		Assert.Equal("Me_Fear", Get<Image>("Canvas/Panel/Talk/Actor_Me/emotion").sprite.name);

		// Invoking onClick directly and running only 0.7 s leaves the next line half typed; Next
		// stays hidden until "Show all" completes it.
		Get<Button>("Canvas/Panel/Talk/ButtonNext").onClick.Invoke();
		Game.Run(0.7f);
		Assert.StartsWith("Hey", TextBoxText);
		Assert.NotEqual("Hey, you must be the new girl! ", TextBoxText.Split(Environment.NewLine)[0]);
		Assert.Null(Game.Button("Next"));
		Tap("Show all");
		Assert.Equal("Hey, you must be the new girl! " + Environment.NewLine + "I'm Steven. ", TextBoxText);
		Assert.Equal("Steven_Joy", Get<Image>("Canvas/Panel/Talk/Actor_Steven/emotion").sprite.name);
		Assert.NotNull(Game.Button("Next"));
	}

	[Fact]
	public void Choices_ShowQuestionAnswersAndGoOnWithTheResponse()
	{
		PlayScene(1);
		NextUntil("Who should I call for a ride");
		Assert.True(Shows("1) Call Steven | [Thumb_Color]"));
		Assert.True(Shows("2) Call Michael | [Thumb_Color]"));
		// There are only two answers, so no Answer2 object exists.
		Assert.Null(Find("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser/Answer2"));
		Assert.Equal(new Color(56f / 255f, 146f / 255f, 190f / 255f), Get<Image>("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser/Answer0/Thumb/Image").color);
		Assert.Equal(new Color(199f / 255f, 41f / 255f, 41f / 255f), Get<Image>("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser/Answer1/Thumb/Image").color);

		Tap("Call Michael");
		// The chosen answer turns green, and its next scene, 8, is stored under the key of scene 6
		// before the response plays.
		Assert.Equal(Color.green, Get<Image>("Canvas/Panel/Talk/BlackCoverChoiceser/Choiceser/Answer1").color);
		Assert.Equal("8", PlayerPrefs.GetString("NextScene_scene_6"));
		Assert.True(Shows("Michael picks up"));
		Assert.Null(Game.Button("Call"));
		Tap("Next");
		Assert.True(Shows("A few minutes later"));
		Tap("Next");
		Assert.Equal("scene_8", Scene);
	}

	[Fact]
	public void StoryActions_ReachTheirObjects()
	{
		PlayScene(0);
		ActionManager actions = Get<ActionManager>("Aplikacija");
		// act builds an ActionStory as the story data would and passes it straight to DoAction.
		Action<string, string[]> act = (function, args) => actions.DoAction(new ActionStory { function = function, listParameter = args.ToList() });

		act("ChangeClothes", new[] { "Casual" });
		act("ChangeHairstyle", new[] { "Ponytail" });
		// The shared Me_Steven picture is set to Ponytail first; the player's own hairstyle must
		// stay Ponytail after the ChangeHairstyleOther for Steven.
		Get<ActorManager>("Aplikacija").ChangeHairStyle("Ponytail", "MeSteven");
		act("ChangeHairstyleOther", new[] { "Straight", "Steven" });
		Assert.Equal("Ponytail", GlobalVariables.strMyHairstyle);
		Assert.True(Get<Image>("Canvas/Panel/Talk/Me_Steven/You/Image/Kosa_Ispred/Ponytail").enabled);
		Assert.Equal("Me_Casual", Get<Image>("Canvas/Panel/Talk/Actor_Me/Telo").sprite.name);
		Assert.Equal("Me_HairFront_Ponytail", Get<Image>("Canvas/Panel/Talk/Actor_Me/Kosa_Ispred/Ponytail").sprite.name);
		Assert.False(Get<Image>("Canvas/Panel/Talk/Actor_Me/Kosa_Ispred/Straight").enabled);

		act("PaperAnim", new string[0]);
		act("Rain", new[] { "Off" });
		act("LightRoom", new[] { "Off" });
		act("Particle", new[] { "Off" });
		act("StevenKiss", new[] { "Kiss" });
		Get<ActorManager>("Aplikacija").CheckFinishChoiceser();
		Assert.True(Find("Canvas/Panel/Talk/PaperFlaying").activeSelf);
		Assert.Null(Find("Canvas/Panel/Image/Rain"));
		act("Rain", new[] { "On" });
		Assert.NotNull(Find("Canvas/Panel/Image/Rain"));
		// 0.25882354 is 66/255 as a float.
		Assert.Equal(0.25882354f, Get<Image>("Canvas/Panel/Image").color.r);
		Assert.False(Get<ParticleSystem>("Canvas/Panel/Talk/Particle/Effect").enableEmission);
		Assert.Equal(1, Get<Animator>("Canvas/Panel/Talk/Me_Steven").GetInteger("mode"));

		act("SoundOn", new[] { "PartyMusic" });
		Assert.Equal("ZurkaMusic", Get<AudioSource>("Canvas").clip.name);
		act("AnalitcStoryItem", new[] { "5", "Hat" });
		act("LoadFBVideo", new[] { "clip" });
		Assert.Contains("FlurryEvent:StortyItem|scene|5|item|Hat", ZenvirixCMS.calls);
		Assert.Contains("LoadFbVideo:clip", ZenvirixCMS.calls);
		act("NextScene", new[] { "7" });
		act("Finished", new[] { "1" });
		// NextScene is stored under the key of the current scene, and Finished under the chapter
		// number it is given.
		Assert.Equal("7", PlayerPrefs.GetString("NextScene_scene_0"));
		Assert.Equal("End", PlayerPrefs.GetString("Finished_1"));
	}

	[Fact]
	public void ClockAction_TurnsTheNarratorClockHands()
	{
		PlayScene(3);
		Transform clock = Find("Canvas/Panel/Talk/Actor_Narator_Clock/HolderTexBox/Image/Shadow/Clock").transform;
		// 9:30: the hour hand at 360 - 30 * 9.5 = 75 degrees, the minute hand at 360 - 180 = 180.
		Assert.Equal(Math.Sin(75 * Math.PI / 360), clock.Find("mala").localRotation.z, 4);
		// Compared to 4 decimals; a rotation about z has z equal to the sine of half the angle, so
		// the angle goes in as angle * pi / 360; for 180 that gives sin(pi/2) = 1.
		Assert.Equal(Math.Sin(180 * Math.PI / 360), clock.Find("velika").localRotation.z, 4);
	}

	[Theory]
	[InlineData("Call Steven", "end_steven", "B2/Lisce")]
	[InlineData("Call Michael", "end_michael", "B1/Zvezide_na_nebu")]
	public void ChapterEnd_OpensEndMenuWithBranchPictureAndNextChapter(string answer, string picture, string decoration)
	{
		PlayScene(1);
		NextUntil(answer);
		Tap(answer);
		NextUntil("EndMenu");
		Assert.Equal("EndMenu_1", Scene);
		Image end = Get<Image>("Canvas/MainMenu/BgIntro/Bg_EndStory");
		Assert.Equal(picture, end.sprite.name);
		Assert.True(end.transform.Find(decoration).gameObject.activeSelf);
		Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, Book.listChapter[1].state);
		Assert.True(Shows("[chapter_2] | Chapter 2 | "));
	}

	[Fact]
	public void NextChapterAndStoryEnd_TimerOpensChapterTwoWhoseLastLineHidesNextThenThePromotion()
	{
		PlayScene(2);
		NextUntil("EndMenu_1");
		Thread.Sleep(10000);
		Game.Run(1.1f);
		Tap("Chapter 2");
		NextUntil("Welcome home");
		Get<Button>("Canvas/Panel/Talk/ButtonNext").onClick.Invoke();
		// On the last line of chapter 2 the Next button is removed instead of advancing; after 4
		// more seconds NextUntil reaches EndMenu_2 and its vampire promotion.
		Assert.Null(Find("Canvas/Panel/Talk/ButtonNext"));
		Game.Run(4);
		NextUntil("EndMenu_2");
		Assert.True(Shows("[chapter_vampire] | Try our vampire story!"));
	}

	[Fact]
	public void SavingAndResuming_GoesOnAtTheSavedAnswerAndLine()
	{
		PlayScene(1);
		NextUntil("Call Michael");
		Tap("Call Michael");
		Tap("Home");
		Assert.Equal("MainMenu", Scene);
		Assert.Equal(new[] { 0, 1, 1, 1, 0 }, new[] { "currentChapter", "currentScene", "currentStoryItem", "currentAnswer", "currentLine" }.Select(k => PlayerPrefs.GetInt(k)));

		Restart();
		Tap("Play");
		Assert.Equal("scene_6", Scene);
		Assert.True(Shows("Michael picks up"));
	}

	[Fact]
	public void Sound_SwitchIsSavedAndEffectsAndMusicFollowIt()
	{
		PlayScene(0);
		Assert.True(Get<AudioSource>("SoundManager/Bell").isPlaying);
		Tap("Sound");
		Assert.False(Get<AudioSource>("SoundManager/Bell").isPlaying);
		// Sound off stops the playing Bell, disables the music source on Canvas and makes later
		// SoundAction calls silent; the switch survives Restart.
		Assert.False(Get<AudioSource>("Canvas").enabled);
		SoundManager.SoundAction("DoorBell");
		Assert.False(Get<AudioSource>("SoundManager/DoorBell").isPlaying);

		Restart();
		Assert.False(SoundManager.soundOn);
		Tap("Sound");
		Assert.True(Get<AudioSource>("Canvas").enabled);
		SoundManager.SoundAction("DoorBell");
		Assert.True(Get<AudioSource>("SoundManager/DoorBell").isPlaying);
	}

	[Fact]
	public void Language_EveryAcceptedCodeHasItsStrings()
	{
		// Splitting on '_' and skipping the empty first piece gives usa through id, and each is
		// prefixed with '_' again.
		foreach (string code in "_usa_eng_srb_ru_fr_de_es_pt_ita_tr_pl_el_hols_br_ar_ir_id".Split('_').Skip(1).Select(c => "_" + c))
		{
			GlobalVariables.SetMyLanguge(code);
			Assert.Equal(code, LanguageManager.chosenLanguage);
			Assert.All(new[] { LanguageManager.chapter, LanguageManager.end, LanguageManager.chapterUnlocked, LanguageManager.updatePopUp,
				LanguageManager.completPrevious, LanguageManager.elfadventure, LanguageManager.vampire }, s => Assert.False(string.IsNullOrEmpty(s)));
			// Only the two English codes may keep the English text for an unlocked chapter.
			Assert.True(code.EndsWith("usa") || code.EndsWith("eng") || LanguageManager.chapterUnlocked != "A new chapter is unlocked!", code);
		}
		Game.Command("lang _srb");
		Assert.True(Shows("Poglavlje 1"));
	}

	[Fact]
	public void Language_ArabicIsRightAlignedRevealedFromTheRightAndShaped()
	{
		GlobalVariables.SetMyName("سلام");
		Tap("العربية");
		Tap("الفصل 1");
		Tap("Next");
		Assert.Equal(TextAnchor.UpperRight, Find("Canvas/Panel/Talk").GetComponentInChildren<TextBox>().transform.Find("Text").GetComponent<Text>().alignment);
		// The name is shown shaped and reversed, so its presentation-form letters appear in the
		// text.
		Assert.Contains("ﻡﻼﺳ", TextBoxText);

		Get<Button>("Canvas/Panel/Talk/ButtonNext").onClick.Invoke();
		Game.Run(0.7f);
		Assert.NotEqual("", TextBoxText);
		// Here the typed text is the expected end: after 0.7 s it must be a tail of the full line,
		// since right-to-left text is revealed from its end.
		Assert.EndsWith(TextBoxText, "Hey, you must be the new girl! I'm ");
	}

	[Fact]
	public void Player_NameClothesAndHairAreSetAndSaved()
	{
		ChooseEnglish();
		Tap("Name");
		Assert.True(Shows("Type: name"));
		// A blank name leaves Player in place; "Mila" is accepted and closes the prompt.
		Game.Command("name ");
		Assert.Equal("Player", GlobalVariables.strMyName);
		Game.Command("name Mila");
		Assert.False(Shows("Type: name"));

		Tap("Play");
		// Playing to "that's me" applies the Casual and Ponytail choices, which must be saved with
		// the name across Restart.
		NextUntil("that's me");
		Restart();
		Assert.Equal(new[] { "Mila", "Casual", "Ponytail" }, new[] { GlobalVariables.strMyName, GlobalVariables.strMyChlothes, GlobalVariables.strMyHairstyle });
		Tap("Play");
		Assert.Equal("Me_Casual", Get<Image>("Canvas/Panel/Talk/Actor_Me/Telo").sprite.name);
	}

	[Fact]
	public void PopUps_UpdateOwnAndFetchedPromotion()
	{
		ChooseEnglish();
		Game.Command("update");
		Assert.True(Shows("A new version is available. Update now?"));
		Tap("Later");
		Assert.False(Shows("A new version"));

		Game.Command("promo romanticadventures");
		Assert.True(Shows("Try our elf adventure story!"));
		Tap("Close");

		Game.Command("promo nosuchapp");
		// An unknown app shows no popup text, and its Get it button opens no address.
		Assert.False(Shows("Not found"));
		Tap("Get it");
		Assert.Null(Application.lastOpenedURL);

		Get<PopUpManager>("Canvas/PopUp").ShowPromotion("starcastle");
		Assert.False(Shows("Play Star Castle!"));
		// The image is fetched first, so the popup appears only after a frame runs; the width of
		// 140 comes from the PNG header.
		Game.Run(1);
		Assert.True(Shows("Play Star Castle!"));
		Assert.Equal(140, Get<Image>("Canvas/PopUp/PanelOtherPromotion/PromotionOtherImage").sprite.texture.width);
		Tap("Get it");
		Assert.Equal("market://details?id=com.example.starcastle", Application.lastOpenedURL);
	}

	[Fact]
	public void Ads_InterstitialOnEverySceneButTheFirst()
	{
		PlayScene(0);
		// The first scene shows no interstitial but still logs its analytics event; the ad comes
		// when scene_6 is reached.
		Assert.DoesNotContain("ShowAd:Click", ZenvirixCMS.calls);
		Assert.Contains("FlurryEvent:StortyItem|scene|0|item|Intro", ZenvirixCMS.calls);
		NextUntil("scene_6");
		Assert.Contains("ShowAd:Click", ZenvirixCMS.calls);
	}

	[Fact]
	public void Notifications_ScheduleAndCancelWithChapterIdAndText()
	{
		NotificationLogic notifications = ZenvirixCMS.Instance.GetComponent<NotificationLogic>();
		notifications.SetChapterTime("3");
		notifications.CloseNotification("chapter3");
		// Chapter 3 gets a 60 second delay and id 1112333, and closing "chapter3" cancels that
		// same id.
		Assert.Equal(new[] {
			"com.unity3d.player.UnityPlayer.currentActivity.sendNotification(A new chapter is unlocked!, 60, 1112333)",
			"com.unity3d.player.UnityPlayer.currentActivity.cancelNotification(1112333)" }, AndroidJavaObject.calls);

		CultureInfo locale = CultureInfo.CurrentCulture;
		// The time is saved under fa-IR and read under en-US; 55 to 60 seconds left shows that the
		// saved time still parses across cultures.
		CultureInfo.CurrentCulture = new CultureInfo("fa-IR");
		notifications.SetChapterTime("4");
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		try { Assert.InRange(notifications.CheckChapterTime("4"), 55, 60); }
		finally { CultureInfo.CurrentCulture = locale; }
	}

	[Fact]
	public void TestStrt_HoldsTheActiveSceneName()
	{
		PlayScene(0);
		Assert.Equal("scene_0", Get<TestStrt>("Canvas").nameScena);
	}
}
