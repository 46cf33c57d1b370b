using UnityEngine;
using System.Collections.Generic;

//*
// * Jedna linija teksta koju izgovara glumac, sa emocijom i akcijama
//*/
public class Line
{
	public string actor;
	public GlobalEnum.ActorEmotion emotion = GlobalEnum.ActorEmotion.Neutral;
	public string textLine = string.Empty;
	public List<ActionStory> actions = new List<ActionStory>();
}
