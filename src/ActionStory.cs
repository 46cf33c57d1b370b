using UnityEngine;
using System.Collections.Generic;

//*
// * Akcija koja se izvrsava uz liniju ili odgovor (ActionManager.DoAction bira funkciju po imenu)
//*/
public class ActionStory
{
	public string function;
	public List<string> listParameter = new List<string>();
}
