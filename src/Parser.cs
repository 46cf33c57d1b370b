/*
 * Reads the story from XML text assets under Resources/Story. ReadXMLBook fills
 * GlobalVariables.storyBook with actors and with chapters listing their scene names. ReadXMLScene
 * turns one scene's file into StoryItems made of lines, a question and answers. Both go through
 * LoadXml, which logs and returns null on a missing or malformed file, and then walk element
 * children only, skipping text and comments. Actions under lines and answers become ActionStory
 * objects holding the function name and its parameter texts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

//*
// * Cita pricu iz XML fajlova u Resources/Story: "book" (glumci i chapter-i sa imenima scena) i
// * po jedan fajl za svaku scenu (njeni StoryItem-i).
//*/
public static class Parser
{
	/// <summary>
	/// Puni GlobalVariables.storyBook iz "Story/book"; sacuvano stanje chapter-a ima prednost nad
	/// stanjem iz fajla.
	/// </summary>
	public static void ReadXMLBook()
	{
		StoryBook book = GlobalVariables.storyBook;
		XmlElement root = LoadXml("Story/book");
		if (root == null)
		{
			return;
		}

		foreach (XmlElement xmlActor in ChildElements(root, "actors", "actor"))
		{
			ActorData actor = new ActorData();
			actor.name = xmlActor.GetAttribute("name");
			actor.texture = xmlActor.GetAttribute("texture");
			// Indexed assignment, so a second actor with the same name replaces the first instead
			// of throwing.
			book.dicActorsData[actor.name] = actor;
		}

		// Only the count is reset here. Chapters are appended to listChapter, whose current Count
		// is the index used for the saved state below.
		book.numberOfStoryChapter = 0;
		foreach (XmlElement xmlChapter in ChildElements(root, "chapters", "chapter"))
		{
			StoryChapter chapter = new StoryChapter();
			chapter.name = xmlChapter.GetAttribute("name");
			chapter.state = (GlobalEnum.ChapterStatus)GlobalEnum.GetEnumType(xmlChapter.GetAttribute("state"), typeof(GlobalEnum.ChapterStatus));
			chapter.linkgp = xmlChapter.GetAttribute("linkgp");

			// A chapter's position in listChapter is its save key: with an empty list the first
			// chapter reads index 0, the next one 1. A result of -1 means nothing is saved, and
			// then the state from the file stands.
			int savedState = GlobalVariables.GetChapterStatus(book.listChapter.Count);
			if (savedState != -1)
			{
				chapter.state = (GlobalEnum.ChapterStatus)savedState;
			}

			// GetElementsByTagName searches all descendants, not only direct children, so scene
			// elements nested deeper inside a chapter are taken too, in document order.
			foreach (XmlElement xmlScene in xmlChapter.GetElementsByTagName("scene"))
			{
				StoryScene scene = new StoryScene();
				scene.nameScene = xmlScene.GetAttribute("name");
				chapter.listStoryScene.Add(scene);
			}

			book.listChapter.Add(chapter);
			// Promotion chapters stay in listChapter but are left out of numberOfStoryChapter. For
			// example, three chapters with one Promotion give 3 in the list and 2 in the count.
			if (chapter.state != GlobalEnum.ChapterStatus.Promotion)
			{
				book.numberOfStoryChapter++;
			}
		}
	}

	/// <summary>
	/// Cita StoryItem-e scene iz "Story/&lt;sceneName&gt;"; ako fajla nema, lista je prazna.
	/// </summary>
	public static List<StoryItem> ReadXMLScene(string sceneName)
	{
		List<StoryItem> result = new List<StoryItem>();
		XmlElement root = LoadXml("Story/" + sceneName);
		if (root == null)
		{
			return result;
		}

		foreach (XmlNode node in root.ChildNodes)
		{
			XmlElement xmlItem = node as XmlElement;
			// Only item elements become StoryItems. Other root children are skipped without a log,
			// unlike unknown children inside an item, which are logged.
			if (xmlItem == null || xmlItem.Name != "item")
			{
				continue;
			}

			StoryItem item = new StoryItem();
			item.type = (GlobalEnum.StoryItemType)GlobalEnum.GetEnumType(xmlItem.GetAttribute("type"), typeof(GlobalEnum.StoryItemType));
			foreach (XmlNode child in xmlItem.ChildNodes)
			{
				XmlElement xmlChild = child as XmlElement;
				if (xmlChild == null)
				{
					continue;
				}
				switch (xmlChild.Name)
				{
					case "line":
					item.listLine.Add(ReadLine(xmlChild));
					break;
					case "question":
					// A second question element replaces the first, while line and answer elements
					// accumulate.
					item.question = ReadLine(xmlChild);
					break;
					case "answer":
					item.listAnswer.Add(ReadAnswer(xmlChild));
					break;
					default:
					Debug.LogError("Parser - nepoznat element u item-u: " + xmlChild.Name + " (" + sceneName + ")");
					break;
				}
			}
			result.Add(item);
		}
		return result;
	}

	static XmlElement LoadXml(string path)
	{
		// Resources.Load takes a path relative to a Resources folder, without the file extension.
		TextAsset asset = Resources.Load<TextAsset>(path);
		if (asset == null)
		{
			Debug.LogError("Parser - ne postoji fajl: " + path);
			return null;
		}
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(asset.text);
			return doc.DocumentElement;
		}
		catch (XmlException e)
		{
			Debug.LogError("Parser - neispravan XML u " + path + ": " + e.Message);
			return null;
		}
	}

	// Elementi "itemName" unutar prvog elementa "groupName" ispod root-a
	static List<XmlElement> ChildElements(XmlElement root, string groupName, string itemName)
	{
		List<XmlElement> result = new List<XmlElement>();
		// root[groupName] is the first direct child element with that name. A missing group gives
		// an empty list.
		XmlElement group = root[groupName];
		if (group != null)
		{
			foreach (XmlNode node in group.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == itemName)
				{
					result.Add(element);
				}
			}
		}
		return result;
	}

	// <line actor=".." emotion=".." text=".."><action .../></line>, isto i za <question>
	static Line ReadLine(XmlElement xmlLine)
	{
		Line line = new Line();
		line.actor = xmlLine.GetAttribute("actor");
		line.textLine = xmlLine.GetAttribute("text");
		string emotion = xmlLine.GetAttribute("emotion");
		// GetAttribute gives an empty string for a missing attribute, so emotion keeps its default
		// when the attribute is absent.
		if (emotion != string.Empty)
		{
			line.emotion = (GlobalEnum.ActorEmotion)GlobalEnum.GetEnumType(emotion, typeof(GlobalEnum.ActorEmotion));
		}
		foreach (XmlNode node in xmlLine.ChildNodes)
		{
			XmlElement xmlAction = node as XmlElement;
			if (xmlAction != null && xmlAction.Name == "action")
			{
				line.actions.Add(ReadAction(xmlAction));
			}
		}
		return line;
	}

	// <answer text=".." tex=".."><action .../><line .../></answer>
	static Answer ReadAnswer(XmlElement xmlAnswer)
	{
		Answer answer = new Answer();
		answer.textAnswer = xmlAnswer.GetAttribute("text");
		answer.tex = xmlAnswer.GetAttribute("tex");
		foreach (XmlNode node in xmlAnswer.ChildNodes)
		{
			XmlElement xmlChild = node as XmlElement;
			if (xmlChild == null)
			{
				continue;
			}
			// Actions and lines fill separate lists, each in document order. Other elements are
			// ignored without a log.
			if (xmlChild.Name == "action")
			{
				answer.actions.Add(ReadAction(xmlChild));
			}
			else if (xmlChild.Name == "line")
			{
				answer.listLine.Add(ReadLine(xmlChild));
			}
		}
		return answer;
	}

	// <action function="NextScene"><param>7</param></action>
	static ActionStory ReadAction(XmlElement xmlAction)
	{
		ActionStory action = new ActionStory();
		action.function = xmlAction.GetAttribute("function");
		foreach (XmlNode node in xmlAction.ChildNodes)
		{
			XmlElement xmlParam = node as XmlElement;
			if (xmlParam != null && xmlParam.Name == "param")
			{
				// Parameters stay strings: <param>7</param> gives "7", with any surrounding
				// whitespace kept.
				action.listParameter.Add(xmlParam.InnerText);
			}
		}
		return action;
	}
}
