using UnityEngine;
using System.Collections.Generic;

//*
// * Jedan odgovor u izboru: tekst dugmeta, kljuc slicice (sa bojom posle "_"), akcije i linije odgovora
//*/
public class Answer
{
	public string textAnswer = string.Empty;
	public string tex = string.Empty;
	public List<ActionStory> actions = new List<ActionStory>();
	public List<Line> listLine = new List<Line>();
}
