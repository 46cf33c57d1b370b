using UnityEngine;
using System.Collections.Generic;
using System; 

public static class GlobalVariables
{
	public static bool isAppStarted, isFirstSceneLoaded, disableGUI = false;
	public static int isNextScene;
	public static float timeForScrollRefresh = 0.5f;
	public static bool isUnlockAll = false;

	public static string strAnimActor;
	public static string strMyName, strMyLanguage, strMyChlothes, strMyHairstyle;

	public static StoryBook storyBook;

	public static int semafor = 0;
	public static int semaforLimit = 1;

	public static string [] skinParamNames = { "ForheadSize", "HeadWidth", "CheeksRoundness", "Brows", "EyesSize", "AsianEyes", "EyeDialation", "EyeSize", "NoseNarrow", "NoseHump", "NoseShape", "NoseWide", 
		"NostrillsSize", "NistrillTilt", "MouthSmall", "MouthSize", "MouthFullnessUpperLip", "MouthFullnessLowerLip", "ChinShape", "ChinHeight", "ChinPortruded", "JawWidth" };
	public static void SetStoryBook()
	{
		if(PlayerPrefs.HasKey("choosenLanguage"))
		{
			strMyLanguage = PlayerPrefs.GetString("choosenLanguage");
		}
		else
		{
			SetMyLanguge("_usa");
		}
		storyBook = new StoryBook();
		Parser.ReadXMLBook();

		// UNLOCK SVA POLJA AKO SU OLD LOCK 
		int indexLastChapter = storyBook.numberOfStoryChapter - 1;
		if(!PlayerPrefs.HasKey("chapter_" + indexLastChapter  + "_old"))
		{
			PlayerPrefs.SetInt("chapter_" + indexLastChapter + "_old", 1);
			PlayerPrefs.Save();
			for(int i = indexLastChapter; i >= 1 ; i--)
			{
				if(PlayerPrefs.HasKey("Finished_" + i))
				{
					storyBook.SetChaoterUnlockAtIndex(i);
				}
			}
		}

		if(PlayerPrefs.HasKey("currentScene"))
		{
		    storyBook.SetCurrentChapter(PlayerPrefs.GetInt("currentChapter"));

		    storyBook.SetCurrentScene(PlayerPrefs.GetInt("currentScene"));

		    storyBook.SetCurrentStoryItem(PlayerPrefs.GetInt("currentStoryItem"));

		    storyBook.SetCurrentAnswerIndex(PlayerPrefs.GetInt("currentAnswer"));

		    storyBook.SetCurrentLine(PlayerPrefs.GetInt("currentLine"));
		}
		
		

		if (PlayerPrefs.HasKey("myname"))
		{
			strMyName = PlayerPrefs.GetString("myname");
			HelpTest.CheckTestOnBtn();
		}
		else
		{
			SetMyName("Player");
		}


		//..........clothes
		if (PlayerPrefs.HasKey("myclothes"))
		{
			strMyChlothes = PlayerPrefs.GetString("myclothes");
		}
		else
		{
			SetMyClothes("Default");
		}

		//..........hair
		if (PlayerPrefs.HasKey("myhair"))
		{
			strMyHairstyle = PlayerPrefs.GetString("myhair");
		}
		else
		{
			SetMyHairstyle("Straight");
		}
		
		
		strAnimActor = "none";
		    
	}

	public static int GetLastUnlockSceneIndex()
	{
		int result = 0;
		for (int i = 0; i < storyBook.listChapter.Count; i++)
		{
			StoryChapter chapter = storyBook.listChapter[i];
			if ((chapter.state == GlobalEnum.ChapterStatus.End)
			    || (chapter.state == GlobalEnum.ChapterStatus.Lock))
			{
				break;
			}

			result = i;
			if (chapter.state == GlobalEnum.ChapterStatus.FreeToUnlock)
			{
				break;
			}
		}
		return result;
	}

	public static void ResetStory()
	{
		storyBook.SetCurrentChapter(0);
		storyBook.SetCurrentScene(0);
		storyBook.SetCurrentStoryItem(0);
		storyBook.SetCurrentAnswerIndex(-1);
		storyBook.SetCurrentLine(0);		

		PlayerPrefs.SetInt("currentChapter", 0);
		PlayerPrefs.SetInt("currentScene", 0);
		PlayerPrefs.SetInt("currentStoryItem", 0);
		PlayerPrefs.SetInt("currentAnswer", -1);
		PlayerPrefs.SetInt("currentLine", 0);
		PlayerPrefs.Save();
	}

	public static void SaveCurrentProgress()
	{
		PlayerPrefs.SetInt("currentChapter", storyBook.GetCurrentNumOfChapter());
		PlayerPrefs.SetInt("currentScene", storyBook.GetCurrentNumOfScene());
		PlayerPrefs.SetInt("currentStoryItem", storyBook.GetCurrentNumOfStoryItem());
		PlayerPrefs.SetInt("currentAnswer", storyBook.GetCurrentAnswerIndex());
		PlayerPrefs.SetInt("currentLine", storyBook.GetCurrentNumOfLine());
		PlayerPrefs.Save();

		Debug.Log("- " + storyBook.GetCurrentNumOfChapter() 
		          + "- " + storyBook.GetCurrentNumOfScene()
		          + " - " + storyBook.GetCurrentNumOfStoryItem()
		          + " - "  + storyBook.GetCurrentNumOfLine());
	}

	public static void SetChapterStory(int index)
	{
		if(storyBook.GetCurrentNumOfChapter() != index)
		{
			ResetStory();
			storyBook.SetCurrentChapter(index);
			SaveCurrentProgress();
		}
	}

	public static void SetChapterStatus(int index, GlobalEnum.ChapterStatus status)
	{
		PlayerPrefs.SetInt("ChapterStatus_" + index, (int)status);
		PlayerPrefs.Save();
	}
	public static int GetChapterStatus(int index)
	{
		if (PlayerPrefs.HasKey("ChapterStatus_" + index))
		{
			return PlayerPrefs.GetInt("ChapterStatus_" + index);
		}
		return -1;
		
	}


	public static void SetFinished(string chapNumber)
	{
		PlayerPrefs.SetString("Finished_" + chapNumber, "End");
		PlayerPrefs.Save();
	}

	public static void SetNextScene(string toScene)
	{
		PlayerPrefs.SetString("NextScene_" + storyBook.GetCurrentScene().nameScene, toScene);
		PlayerPrefs.Save();
	}
	public static int GetNextScene()
	{
		int result = storyBook.GetCurrentNumOfScene();
		string currentScene = storyBook.GetCurrentScene().nameScene;
		
		if (PlayerPrefs.HasKey("NextScene_" + currentScene))
		{
			string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
			int index = 0;
			foreach (StoryScene scene in storyBook.GetCurrentChapter().listStoryScene)
			{
				if(scene.nameScene == ("scene_" + nextScene))
				{
					return index;
				}
				index++;
			}

			return storyBook.GetCurrentChapter().listStoryScene.Count;
		}

		return (result+1);
	}
	public static int GetStartScene()
	{
		if(storyBook.GetCurrentChapter().name == "4")
		{
			string currentScene = "scene_19";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "20a")
				{
					currentScene = "scene_20a";
					if (PlayerPrefs.HasKey("NextScene_" + currentScene))
					{
						
						nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
						if(nextScene == "21a")
						{
							return 0;
						}
						else if(nextScene == "21b")
						{
							return 1;
						}					
					}
				}
				else if(nextScene == "20b")
				{
					currentScene = "scene_20b";
					if (PlayerPrefs.HasKey("NextScene_" + currentScene))
					{						
						nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
						if(nextScene == "21c")
						{
							return 2;
						}
						else if(nextScene == "21d")
						{
							return 3;
						}					
					}
				}
				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "7")
		{
			string currentScene = "scene_41";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "42a")
				{
					return 0;
				}
				else if(nextScene == "42b")
				{
					return 1;
				}
				else if(nextScene == "42c")
				{
					return 2;
				}
				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "12")
		{
			string currentScene = "scene_68";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "69a")
				{
					return 0;
				}
				else if(nextScene == "69b")
				{
					return 1;
				}

				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "16")
		{
			string currentScene = "scene_102";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "103a")
				{
					return 0;
				}
				else if(nextScene == "103b")
				{
					return 1;
				}
				else if(nextScene == "103c")
				{
					return 2;
				}
				
			}
			
		}
		else if(storyBook.GetCurrentChapter().name == "17")
		{
			string currentScene = "scene_102";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "103a")
				{
					return 0;
				}
				else if(nextScene == "103b")
				{
					return 1;
				}
				else if(nextScene == "103c")
				{
					return 2;
				}
				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "18")
		{
			string currentScene = "scene_102";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "103a")
				{
					currentScene = "scene_117a";
					if (PlayerPrefs.HasKey("NextScene_" + currentScene))
					{
						string nextScene2 = PlayerPrefs.GetString("NextScene_" + currentScene);
						if(nextScene2 == "118a")
						{
							return 0;
						}
						else if(nextScene2 == "118d")
						{
							return 3;
						}
					}
				}
				else if(nextScene == "103b")
				{
					currentScene = "scene_117b";
					if (PlayerPrefs.HasKey("NextScene_" + currentScene))
					{
						string nextScene2 = PlayerPrefs.GetString("NextScene_" + currentScene);
						if(nextScene2 == "118b")
						{
							return 1;
						}
						else if(nextScene2 == "118e")
						{
							return 4;
						}
					}
				}
				else if(nextScene == "103c")
				{
					currentScene = "scene_117c";
					if (PlayerPrefs.HasKey("NextScene_" + currentScene))
					{
						string nextScene2 = PlayerPrefs.GetString("NextScene_" + currentScene);
						if(nextScene2 == "118c")
						{
							return 2;
						}
						else if(nextScene2 == "118f")
						{
							return 5;
						}
					}
				}
				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "19")
		{
			string currentScene = "scene_102";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "103a")
				{
					return 0;
				}
				else if(nextScene == "103b")
				{
					return 1;
				}
				else if(nextScene == "103c")
				{
					return 2;
				}
				
			}
		}
		else if(storyBook.GetCurrentChapter().name == "20")
		{
			string currentScene = "scene_102";
			if (PlayerPrefs.HasKey("NextScene_" + currentScene))
			{
				string nextScene = PlayerPrefs.GetString("NextScene_" + currentScene);
				if(nextScene == "103a")
				{
					return 0;
				}
				else if(nextScene == "103b")
				{
					return 1;
				}
				else if(nextScene == "103c")
				{
					return 2;
				}
				
			}
		}

		return 0;
	}

	public static Sprite GetSpriteEmotion(string nameEmo, ActorData actor)
	{
		
		if(nameEmo != "null")
		{
			Sprite []spriteLoad = Resources.LoadAll<Sprite>("Texture/" + actor.texture);
			foreach(Sprite s in spriteLoad)
			{
				if(s.name == actor.name.Replace("_Phone", string.Empty) + "_" + nameEmo)
				{
					return s;
				}
			}
		}

		if(actor.name != "Narator" && actor.name != "Narator_Clock")
		   Debug.LogError("Ne postoji Emo sa imenom: " + actor.name + "_" + nameEmo + " u tex " + actor.texture);

		return null;
	}

	public static Sprite GetSpriteByName(string name, string pathTexture)
	{
		if(name != "null")
		{
			Sprite []spriteLoad = Resources.LoadAll<Sprite>(pathTexture);
			foreach(Sprite s in spriteLoad)
			{
				if(s.name == name)
				{
					return s;
				}
			}
		}
		Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u tex : " + pathTexture);
		return null;
	}
	public static Sprite GetSpriteFromSpriteArray(Sprite[] sprites, string name)
	{
		if(name != "null")
		{
			foreach(Sprite s in sprites)
			{
				if(s.name == name)
				{
					return s;
				}
			}
		}
		Debug.LogError("Ne postoji Sprite sa imenom: " + name + " , u zadatoj sliti");
		return null;
	}

	public static bool ShowStartLanguage()
	{
		if(PlayerPrefs.HasKey("isAppStarted"))
		{
			return false;
		}

		PlayerPrefs.SetInt("isAppStarted", 1);
		PlayerPrefs.Save();

		return true;
	}

	public static void SetMyName(string name)
	{
		if(name != string.Empty)
		{
			strMyName = name;
			PlayerPrefs.SetString("myname", name);
			PlayerPrefs.Save();
			HelpTest.CheckTestOnBtn();
		}
		else
		{
			Debug.LogError("Invalid Format - prazan string");
		}
	}

	public static void	SetMyLanguge(string language)
	{
		string allLanguageCode = "_usa_eng_srb_ru_fr_de_es_pt_ita_tr_pl_el_hols_br_ar_ir_id";

		if(allLanguageCode.Contains(language))
		{
			strMyLanguage =  language;
			PlayerPrefs.SetString("choosenLanguage", language);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.LogError("Jezik --" + language + "-- ne postoji u listi jezika!!!");
		}
	}

	public static void SetMyClothes(string clothes)
	{
		if (clothes != string.Empty)
		{
			strMyChlothes = clothes;
			PlayerPrefs.SetString("myclothes", clothes);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.LogError("Invalid Format - prazan string");
		}
		
	}

	public static void SetMyHairstyle(string hair)
	{
		if(hair != string.Empty)
		{
			strMyHairstyle = hair;
			PlayerPrefs.SetString("myhair", hair);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.LogError("Invalid Format - prazan string");
		}
	}

	public static void SetTackaForArabian(ref string resultStr)
	{
		if(resultStr.Length > 0)
		{
			for( int i = 0;(resultStr[0] == '.' || resultStr[0] == '!') && i < 3 ; i++)
			{
				resultStr = resultStr.Remove(0, 1);
				resultStr = resultStr + ".";
			}			
		}
	}

	public static string GetFireBaseTopic()
	{
		if(PlayerPrefs.HasKey("FirebaseTeenStoryTopic"))
		{
			return PlayerPrefs.GetString("FirebaseTeenStoryTopic");
		}

		return "TeenStory_gp_usa";
	}
	public static void SetFireBaseTopic(string topic)
	{
		PlayerPrefs.SetString("FirebaseTeenStoryTopic", topic);
		PlayerPrefs.Save();
	}

	#if UNITY_ANDROID
	public static string GetDataPath()
	 {
			
	 	return Application.persistentDataPath;
	 }
	#else
	public static string GetDataPath()
	{
		return Application.persistentDataPath;
	}
	#endif

	public static Texture2D GetTexture2D(string texName)
	{
		return (Texture2D)Resources.Load("Textures/" + texName);
	}
}
