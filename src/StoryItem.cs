using UnityEngine;
using System.Collections.Generic;

//*
// * Deo scene: niz linija, a kod izbora (Choices) jos i pitanje sa odgovorima
//*/
public class StoryItem
{
	public GlobalEnum.StoryItemType type = GlobalEnum.StoryItemType.StoryLine;
	public List<Line> listLine = new List<Line>();
	public Line question;
	public List<Answer> listAnswer = new List<Answer>();
}
