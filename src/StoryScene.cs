using UnityEngine;
using System.Collections.Generic;

//*
// * Scena u chapter-u; njeni StoryItem-i se citaju iz fajla "Story/<nameScene>" kad se scena otvori
//*/
public class StoryScene
{
	public string nameScene;
	// null dok se scena ne procita (StoryBook.ReadCurrentScene)
	public List<StoryItem> listStoryItem;
}
