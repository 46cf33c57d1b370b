using UnityEngine;
using System.Collections.Generic;

//*
// * Jedan clan liste chapter-a (pravi chapter ili promocija druge aplikacije)
//*/
public class StoryChapter
{
	public string name;
	public GlobalEnum.ChapterStatus state = GlobalEnum.ChapterStatus.Lock;
	// Link ka prodavnici, samo za promocije
	public string linkgp = string.Empty;
	public List<StoryScene> listStoryScene = new List<StoryScene>();
}
