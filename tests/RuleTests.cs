/*
 * xUnit tests that drive the game's story book, XML parser, text box, notification timer and menus
 * through the helpers of the TestGame base: Book, Parser, Find, Tap, PlayScene and Restart. Each
 * test reads state back through getters and the PlayerPrefs-backed GlobalVariables, so every
 * assertion depends on the calls made before it. The expected chapters, scenes and lines come from
 * the sample book data.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the jobs rest on: the book's navigation and states, parsing, formatting.</summary>
public class RuleTests : TestGame
{
	[Fact]
	public void StoryBook_WalksLinesChoicesResponsesAndItems()
	{
		// Scene index 1 is scene_6, as the parser test shows.
		Book.SetCurrentScene(1);
		Book.ReadCurrentScene();
		Assert.StartsWith("Friday night", Book.GetCurrentLine().textLine);
		Assert.StartsWith("I hardly", Book.GetNextLine().textLine);
		// GetNextLine gives null at the end of the current item's lines and stays on that item;
		// only GetNextStoryItem moves on to the next item.
		Assert.Null(Book.GetNextLine());
		Assert.Equal(GlobalEnum.StoryItemType.StoryLine, Book.GetCurrentType());

		Assert.NotNull(Book.GetNextStoryItem());
		Assert.Null(Book.GetCurrentLine());
		Assert.Equal(GlobalEnum.StoryItemType.Choices, Book.GetCurrentType());
		Assert.Equal("Who should I call for a ride home?", Book.GetCurrentQuestion().textLine);
		Assert.Equal(new[] { "Call Steven", "Call Michael" }, Book.GetListAnswer().Select(a => a.textAnswer));

		// Index 1 picks "Call Michael", whose only action branches to scene 8.
		ActionStory branch = Book.SetAnswer(1).Single();
		Assert.Equal("NextScene", branch.function);
		Assert.Equal(new[] { "8" }, branch.listParameter);
		Assert.Equal(GlobalEnum.StoryItemType.Response, Book.GetCurrentType());
		Assert.StartsWith("Michael picks up", Book.GetCurrentLine().textLine);
		Assert.Null(Book.GetNextLine());

		Assert.NotNull(Book.GetNextStoryItem());
		// Leaving the response resets the chosen answer to -1.
		Assert.Equal(-1, Book.GetCurrentAnswerIndex());
		Assert.StartsWith("A few minutes later", Book.GetCurrentLine().textLine);
		// Null marks the end of the scene.
		Assert.Null(Book.GetNextStoryItem());
	}

	[Fact]
	public void StoryBook_NextSceneFollowsOrderOrBranchAndEndsWithTheChapter()
	{
		// With no branch set, the order is followed, so scene_0 leads to scene_6; a branch to 8
		// jumps to the chapter's last scene, after which nothing follows.
		Assert.Equal("scene_6", Book.GetNextScene().nameScene);
		GlobalVariables.SetNextScene("8");
		Assert.Equal("scene_8", Book.GetNextScene().nameScene);
		Assert.Null(Book.GetNextScene());

		Book.SetCurrentScene(2);
		GlobalVariables.SetNextScene("9");
		// Scene 9 is not in this chapter, so the branch gives no scene.
		Assert.Null(Book.GetNextScene());

		// The next chapter starts at scene_9; a third call gives null because only two story
		// chapters exist, and the chapter number stays at 2.
		Assert.Equal("2", Book.GetNextChapter().name);
		Assert.Equal("scene_9", Book.GetCurrentScene().nameScene);
		Assert.Null(Book.GetNextChapter());
		Assert.Equal(2, Book.GetCurrentNumOfChapter());
	}

	[Theory]
	[InlineData("7", "scene_41", "42b", null, null, 1)]
	[InlineData("4", "scene_19", "20b", "scene_20b", "21d", 3)]
	public void EnteringChapter_StartsAtTheSceneItsBranchesChose(string chapter, string scene, string branch, string scene2, string branch2, int start)
	{
		// Renaming the chapter changes which saved NextScene_ branches choose its first scene, as
		// in "4": scene_19 to 20b, then scene_20b to 21d, giving scene 3.
		Book.listChapter[1].name = chapter;
		PlayerPrefs.SetString("NextScene_" + scene, branch);
		if (scene2 != null) PlayerPrefs.SetString("NextScene_" + scene2, branch2);
		Book.GetNextChapter();
		Assert.Equal(start, Book.GetCurrentNumOfScene());
	}

	[Fact]
	public void ChapterStates_ChangeByTheRulesAndAreSavedOverTheBook()
	{
		// A chapter that is already unlocked keeps its state and nothing is saved, so the stored
		// status stays -1.
		Book.SetChapterFreeToUnlock(0);
		Assert.Equal(GlobalEnum.ChapterStatus.Unlock, Book.listChapter[0].state);
		Assert.Equal(-1, GlobalVariables.GetChapterStatus(0));

		Book.SetChapterFreeToUnlock(1);
		Assert.Equal((int)GlobalEnum.ChapterStatus.FreeToUnlock, GlobalVariables.GetChapterStatus(1));
		// Restart reloads the book, which takes the saved status over the one in the data.
		Restart();
		Assert.Equal(GlobalEnum.ChapterStatus.FreeToUnlock, Book.listChapter[1].state);

		Book.SetChaoterUnlock(Book.listChapter[1]);
		Assert.Equal((int)GlobalEnum.ChapterStatus.Unlock, GlobalVariables.GetChapterStatus(1));
	}

	[Fact]
	public void Parser_ReadsTheSampleBookAndScenes()
	{
		Assert.Equal(new[] { "Narator", "Narator_Clock", "Me", "Steven" }, Book.dicActorsData.Keys);
		Assert.Equal("girl_texture", Book.dicActorsData["Me"].texture);
		Assert.Equal(new[] { "1", "2", "vampire" }, Book.listChapter.Select(c => c.name));
		// The promotion chapter is not counted in numberOfStoryChapter.
		Assert.Equal(new[] { GlobalEnum.ChapterStatus.Unlock, GlobalEnum.ChapterStatus.Lock, GlobalEnum.ChapterStatus.Promotion }, Book.listChapter.Select(c => c.state));
		Assert.Equal(2, Book.numberOfStoryChapter);
		Assert.Equal(new[] { "scene_0", "scene_6", "scene_7", "scene_8" }, Book.listChapter[0].listStoryScene.Select(s => s.nameScene));

		// The "****" name mark stays in the parsed text; it is only replaced when the line is
		// shown.
		Line first = Parser.ReadXMLScene("scene_0")[0].listLine[1];
		Assert.Equal(new object[] { "Me", GlobalEnum.ActorEmotion.Fear, "Okay, ****, deep breath. You can do this." }, new object[] { first.actor, first.emotion, first.textLine });
		Assert.Equal("ChangeClothes", first.actions.Single().function);
		// A line without an emotion gets Neutral.
		Assert.Equal(GlobalEnum.ActorEmotion.Neutral, Parser.ReadXMLScene("scene_0")[0].listLine[0].emotion);
		Answer answer = Parser.ReadXMLScene("scene_6")[1].listAnswer[0];
		Assert.Equal(new[] { "Color_Blue", "On my way. Wait for me by the door!" }, new[] { answer.tex, answer.listLine.Single().textLine });
	}

	[Fact]
	public void FormatLine_WrapsLongLinesAfterPuttingInTheName()
	{
		PlayScene(0);
		TextBox textBox = Find("Canvas/Panel/Talk").GetComponentInChildren<TextBox>();
		Func<string, string> shown = line => { textBox.SetText(line); return TextBoxText; };

		Assert.Equal("Maybe I will!", shown("Maybe I will!"));
		// A single 32-character word is kept whole.
		Assert.Equal(new string('a', 32), shown(new string('a', 32)));
		// "aaaaaaaaaa bbbbbbbbbb cccccc " is 29 characters, and adding "dddd " would pass 32, so
		// the break goes before it; every word keeps a trailing space.
		Assert.Equal("aaaaaaaaaa bbbbbbbbbb cccccc " + Environment.NewLine + "dddd ", shown("aaaaaaaaaa bbbbbbbbbb cccccc dddd"));
		GlobalVariables.SetMyName("Maximiliana Alexandra");
		// The name is put in before wrapping, so the long name pushes "welcome!" onto a second
		// line.
		Assert.Equal("Hi Maximiliana Alexandra, " + Environment.NewLine + "welcome! ", shown("Hi ****, welcome!"));
	}

	[Fact]
	public void FormatLine_ArabicWrapsAtFortyMovesLeadingDotsAndShapes()
	{
		Tap("العربية");
		Tap("Play");
		TextBox textBox = Find("Canvas/Panel/Talk").GetComponentInChildren<TextBox>();
		string line = "aaaaaaaaaa bbbbbbbbbb cccccc dddd";
		textBox.SetText(line);
		// In Arabic the limit is 40, so this 33-character line is not wrapped.
		Assert.Equal(line, TextBoxText);
		textBox.SetText("..سلام");
		// Leading dots go to the end before the text is shaped for right-to-left display.
		Assert.Equal(ArabicSupport.ArabicFixer.Fix("سلام..", false, false), TextBoxText);
		Assert.Contains("ﻡﻼﺳ", TextBoxText);
	}

	[Fact]
	public void NotificationLogic_FormatsSecondsMinutesAndHours()
	{
		NotificationLogic notifications = ZenvirixCMS.Instance.GetComponent<NotificationLogic>();
		// 9 gives "09 s", 75 gives one minute and 15 seconds, and 3725 gives one hour and 2
		// minutes.
		Assert.Equal(new[] { "09 s", "01:15 min", "1:02 h" }, new[] { 9, 75, 3725 }.Select(notifications.GetFormatedTime));
	}

	[Fact]
	public void GetEnumType_GivesThePositionOrTheCountForAnUnknownName()
	{
		Assert.Equal(2, GlobalEnum.GetEnumType("Lock", typeof(GlobalEnum.ChapterStatus)));
		// An unknown name gives the number of members, 5, instead of failing.
		Assert.Equal(5, GlobalEnum.GetEnumType("Open", typeof(GlobalEnum.ChapterStatus)));
	}

	[Fact]
	public void ScrollToPosition_CountsVisibleAdItemsBeforeTheChapter()
	{
		Book.SetChapterFreeToUnlock(1);
		ChooseEnglish();
		Transform scroll = Find("Canvas/Chapters/ChapterScroll/Scroll").transform;
		// Two ads are added: one 100 wide and one of zero width, which counts as hidden.
		foreach (int width in new[] { 100, 0 })
		{
			GameObject ad = new GameObject("NativeAd");
			ad.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 400);
			ad.transform.SetParent(scroll);
			ad.transform.SetAsFirstSibling();
		}
		scroll.GetComponent<Scroll>().ScrollToLast();
		// Only the visible ad adds its 120 to the chapter's -365 position.
		Assert.Equal(-365 - 120, scroll.GetComponent<RectTransform>().anchoredPosition.x);
	}

	[Fact]
	public void SetMyLanguge_RefusesAnUnknownCode()
	{
		// An unknown code leaves the language at "_usa" with English strings.
		GlobalVariables.SetMyLanguge("_xx");
		Assert.Equal("_usa", LanguageManager.chosenLanguage);
		Assert.Equal("Chapter", LanguageManager.chapter);
	}
}
