/*
 * Defines the story enums (item kinds, actor roles, emotions, chapter states) and a helper that
 * maps an enum name string to its position among that enum's names.
 */
using UnityEngine;
using System;

public static class GlobalEnum
{
	public enum StoryItemType
	{
		Narator = 0,
		StoryLine,
		Choices,
		Response,
		TheEnd,
	}

	public enum ActorType
	{
		Narator = 0,
		Me,
		Other,
	}

	public enum ActorEmotion
	{
		Neutral  = 0,  
		Joy ,  
		Surprise ,  
		Contempt ,  
		Eyeroll ,  
		Wink, 
		Sadness,    
		Anger,   
		Disgust, 
		Fear,
	}

	public enum ChapterStatus
	{
		Unlock = 0,
		FreeToUnlock,
		Lock,
		End,
		Promotion,
	}

	/// <summary>
	/// Counts through the names in value order, which here equals the value because each enum
	/// starts at 0 without gaps. For example, "Wink" in ActorEmotion gives 5. Matching is
	/// case-sensitive. An unknown name logs an error and returns the name count, which is 10 for
	/// ActorEmotion.
	/// </summary>
	public static int GetEnumType(string type, Type enumType)
	{
		
		string[] enumNames = Enum.GetNames (enumType);
		int result = 0;
		foreach(string nameEnum in  enumNames)
		{
			if(nameEnum == type)
			{
				return result;
			}
			result++;
		}

		Debug.LogError("GetEnumType : " + "_" + type + "_");
		return result;
	}
}
