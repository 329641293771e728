using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class Player
{
	public string ID;
	
	public int credits;

	public int lives = 5;
	
	public int score;

	public List<string> blueprints;

	public Inventory inventory;

	public List<DialogProgression> dialogProgression = new List<DialogProgression>();

	public PlayerItemStates itemStates;

	public bool isCheater;

	public List<PlayerLevel> levelProgression = new List<PlayerLevel>();

	/// <summary>
	/// Method call on deserialization of this object
	/// </summary>
	/// <param name="context"></param>
	[OnDeserialized]
	internal void OnDeserializedCallback(StreamingContext context)
	{
		if(null == itemStates)
		{	
			Debug.Log("Missing item state property");
			itemStates = new PlayerItemStates();
		}
	}
	
	/// <summary>
	/// Get (or create if necessary) the stat progression of this player
	/// </summary>
	/// <param name="level">The level Game object</param>
	/// <param name="addNotFound">If set to true, add a new PlayerLevel to the progression list</param>
	/// <returns>Return the PlayerLevel of the current Level data</returns>
	public PlayerLevel GetProgressionByLevel(LevelData level, bool addNotFound = true)
	{
		int levelID = level.GetID();
		// Check if progression level exists
		for(int i=0; i < levelProgression.Count; i++)
		{
			if(null == levelProgression[i])
			{
				continue;
			}
			if(levelProgression[i].levelID == levelID)
			{
				return levelProgression[i];
			}
		}
		
		// If progression level does not exists and try to setscore
		if(!addNotFound)
		{
			return null;
		}
		PlayerLevel pLevel = new PlayerLevel();
		pLevel.levelID = levelID;
		levelProgression.Add(pLevel);
		return pLevel;
	}
}
