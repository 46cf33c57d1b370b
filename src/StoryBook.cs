using UnityEngine;
using System.Collections.Generic;

//*
// * Cela prica: lista chapter-a, podaci o glumcima i kursor (chapter, scena, StoryItem, odgovor, linija)
// * do kog je igrac stigao.
//*/
public class StoryBook
{
	// Svi clanovi liste chapter-a redom, ukljucujuci promocije
	public List<StoryChapter> listChapter = new List<StoryChapter>();
	// Broj pravih chapter-a (onih koji nisu Promotion)
	public int numberOfStoryChapter = 0;
	public Dictionary<string, ActorData> dicActorsData = new Dictionary<string, ActorData>();

	int numChapter = 0;
	int numScene = 0;
	int numStoryItem = 0;
	// -1 dok odgovor nije izabran
	int answerIndex = -1;
	int numLine = 0;

	#region CURSOR
	/// <summary>
	/// Ulazak u chapter: scena je startna scena chapter-a (GlobalVariables.GetStartScene), od
	/// pocetka.
	/// </summary>
	public void SetCurrentChapter(int index)
	{
		numChapter = index;
		EnterChapter();
	}

	public void SetCurrentScene(int index)
	{
		numScene = index;
	}

	public void SetCurrentStoryItem(int index)
	{
		numStoryItem = index;
	}

	public void SetCurrentAnswerIndex(int index)
	{
		answerIndex = index;
	}

	public void SetCurrentLine(int index)
	{
		numLine = index;
	}

	public int GetCurrentNumOfChapter()
	{
		return numChapter;
	}

	public int GetCurrentNumOfScene()
	{
		return numScene;
	}

	public int GetCurrentNumOfStoryItem()
	{
		return numStoryItem;
	}

	public int GetCurrentAnswerIndex()
	{
		return answerIndex;
	}

	public int GetCurrentNumOfLine()
	{
		return numLine;
	}

	// GetStartScene cita trenutni chapter, zato se indeks chapter-a postavlja pre poziva.
	void EnterChapter()
	{
		numScene = 0;
		if (GetCurrentChapter() != null)
		{
			numScene = GlobalVariables.GetStartScene();
		}
		numStoryItem = 0;
		answerIndex = -1;
		numLine = 0;
	}
	#endregion

	#region CHAPTER / SCENE
	public StoryChapter GetCurrentChapter()
	{
		if (numChapter >= 0 && numChapter < listChapter.Count)
		{
			return listChapter[numChapter];
		}
		return null;
	}

	public StoryScene GetCurrentScene()
	{
		StoryChapter chapter = GetCurrentChapter();
		if (chapter != null && numScene >= 0 && numScene < chapter.listStoryScene.Count)
		{
			return chapter.listStoryScene[numScene];
		}
		return null;
	}

	/// <summary>
	/// Cita StoryItem-e trenutne scene iz njenog fajla; kursor ostaje gde jeste, pa se sacuvana
	/// igra nastavlja od sacuvanog mesta.
	/// </summary>
	public void ReadCurrentScene()
	{
		StoryScene scene = GetCurrentScene();
		if (scene == null)
		{
			Debug.LogError("ReadCurrentScene - ne postoji scena " + numScene + " u chapter-u " + numChapter);
			return;
		}
		scene.listStoryItem = Parser.ReadXMLScene(scene.nameScene);
	}

	/// <summary>
	/// Prelazi na scenu koju daje GlobalVariables.GetNextScene (prati NextScene grananje); null
	/// kada je to posle poslednje scene chapter-a.
	/// </summary>
	public StoryScene GetNextScene()
	{
		if (GetCurrentScene() == null)
		{
			numScene++;
		}
		else
		{
			numScene = GlobalVariables.GetNextScene();
		}
		numStoryItem = 0;
		answerIndex = -1;
		numLine = 0;
		return GetCurrentScene();
	}

	/// <summary>
	/// Prelazi na sledeci chapter. Vraca ga samo ako je pravi chapter; inace null, a kursor ostaje
	/// pomeren (EndMenu tada prikazuje promociju).
	/// </summary>
	public StoryChapter GetNextChapter()
	{
		numChapter++;
		EnterChapter();
		if (numChapter < numberOfStoryChapter)
		{
			return GetCurrentChapter();
		}
		return null;
	}
	#endregion

	#region STORY ITEM / LINE
	StoryItem GetCurrentStoryItem()
	{
		StoryScene scene = GetCurrentScene();
		if (scene == null)
		{
			return null;
		}
		if (scene.listStoryItem == null)
		{
			ReadCurrentScene();
		}
		if (numStoryItem >= 0 && numStoryItem < scene.listStoryItem.Count)
		{
			return scene.listStoryItem[numStoryItem];
		}
		return null;
	}

	Answer GetCurrentAnswer()
	{
		StoryItem item = GetCurrentStoryItem();
		if (item != null && answerIndex >= 0 && answerIndex < item.listAnswer.Count)
		{
			return item.listAnswer[answerIndex];
		}
		return null;
	}

	/// <summary>
	/// Linija na kursoru; kad je odgovor izabran, linija odgovora. null posle poslednje linije.
	/// </summary>
	public Line GetCurrentLine()
	{
		StoryItem item = GetCurrentStoryItem();
		if (item == null)
		{
			return null;
		}
		List<Line> lines = item.listLine;
		if (answerIndex >= 0)
		{
			Answer answer = GetCurrentAnswer();
			if (answer == null)
			{
				return null;
			}
			lines = answer.listLine;
		}
		if (numLine >= 0 && numLine < lines.Count)
		{
			return lines[numLine];
		}
		return null;
	}

	public Line GetNextLine()
	{
		numLine++;
		return GetCurrentLine();
	}

	/// <summary>
	/// Tip StoryItem-a; kod izbora sa vec izabranim odgovorom je Response, pa se posle odgovora
	/// ide na sledeci StoryItem.
	/// </summary>
	public GlobalEnum.StoryItemType GetCurrentType()
	{
		StoryItem item = GetCurrentStoryItem();
		if (item == null)
		{
			return GlobalEnum.StoryItemType.TheEnd;
		}
		if (item.type == GlobalEnum.StoryItemType.Choices && answerIndex >= 0)
		{
			return GlobalEnum.StoryItemType.Response;
		}
		return item.type;
	}

	public StoryItem GetNextStoryItem()
	{
		numStoryItem++;
		answerIndex = -1;
		numLine = 0;
		return GetCurrentStoryItem();
	}

	public Line GetCurrentQuestion()
	{
		StoryItem item = GetCurrentStoryItem();
		if (item != null)
		{
			return item.question;
		}
		return null;
	}

	public List<Answer> GetListAnswer()
	{
		StoryItem item = GetCurrentStoryItem();
		if (item != null)
		{
			return item.listAnswer;
		}
		return new List<Answer>();
	}

	/// <summary>
	/// Pamti izabrani odgovor, vraca se na prvu liniju odgovora i vraca akcije odgovora.
	/// </summary>
	public List<ActionStory> SetAnswer(int i)
	{
		answerIndex = i;
		numLine = 0;
		Answer answer = GetCurrentAnswer();
		if (answer != null)
		{
			return answer.actions;
		}
		Debug.LogError("SetAnswer - ne postoji odgovor " + i);
		return new List<ActionStory>();
	}
	#endregion

	#region CHAPTER STATUS
	/// <summary>
	/// Zakljucan chapter postaje FreeToUnlock; otvoren ostaje kakav jeste.
	/// </summary>
	public void SetChapterFreeToUnlock(int index)
	{
		if (index >= 0 && index < listChapter.Count && listChapter[index].state == GlobalEnum.ChapterStatus.Lock)
		{
			SetChapterState(index, GlobalEnum.ChapterStatus.FreeToUnlock);
		}
	}

	public void SetChaoterUnlock(StoryChapter chapter)
	{
		SetChaoterUnlockAtIndex(listChapter.IndexOf(chapter));
	}

	public void SetChaoterUnlockAtIndex(int index)
	{
		if (index >= 0 && index < listChapter.Count)
		{
			SetChapterState(index, GlobalEnum.ChapterStatus.Unlock);
		}
	}

	// Svaka promena stanja se cuva pod indeksom chapter-a u listChapter
	void SetChapterState(int index, GlobalEnum.ChapterStatus state)
	{
		listChapter[index].state = state;
		GlobalVariables.SetChapterStatus(index, state);
	}
	#endregion
}
