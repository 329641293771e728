using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class PlayerController : MonoBehaviour {

	public Player player;
	public List<Text> creditText;

	void Start () {
	
	}

	public void UpdateText()
	{
		for(int i=0; i < creditText.Count; i++)
		{
			Text text = creditText[i];
			text.text = player.credits.ToString("n0");
		}
	}

	public void OnGameLoadEnd(SaveFile save)
	{
		SetPlayerData(save.player);
		UpdateText();
	}

	public void OnNewGameEnd(SaveFile save)
	{
		SetPlayerData(save.player);
	}

	public void OnGameSaveEnd(SaveFile save)
	{

	}

	public string GetIdentifier()
	{
		return player.ID;
	}

	/// <summary>
	/// Set the player data to this controller
	/// </summary>
	/// <param name="player">The player information</param>
	public void SetPlayerData(Player player)
	{
		this.player = player;
	}

	/// <summary>
	/// Return the player data of this controller
	/// </summary>
	/// <returns>The player data</returns>
	public Player GetPlayerData()
	{
		return player;
	}

	public void AddCredit(float amt)
	{
		AddCredit(amt, false);
	}

	public void AddCredit(float amt, bool updateText)
	{
		AddCredit((int)amt, updateText);
	}

	public void AddCredit(int amt, bool updateText)
	{
		Debug.Log("[ADD CREDIT] " + player.credits + " - " + amt);
		player.credits += amt;
		
		if(updateText)
		{
			EventManager.Broadcast("player.update.credit");
		}
	}

	public void SubCredit(float amt)
	{
		SubCredit(amt, false);
	}

	public void SubCredit(float amt, bool updateText)
	{
		SubCredit((int)amt, updateText);
	}

	public void SubCredit(int amt, bool updateText)
	{
		Debug.Log("[SUB CREDIT] " + player.credits + " - " + amt);
		player.credits -= amt;
		
		if(updateText)
		{
			EventManager.Broadcast("player.update.credit");
		}
	}

	/// <summary>
	/// Get the amount of credit
	/// </summary>
	/// <returns></returns>
	public float GetCredits()
	{
		return player.credits;
	}
	
	/// <summary>
	/// Get the player inventory
	/// </summary>
	/// <returns>The inventory object</returns>
	public Inventory GetInventory()
	{
		return player.inventory;
	}

	/// <summary>
	/// Set the player inventory
	/// </summary>
	/// <param name="inventory">The player inventory object</param>
	public void SetInventory(Inventory inventory)
	{
		player.inventory = inventory;
	}

	/// <summary>
	/// Add life to the player
	/// </summary>
	public void AddLife(int life = 1)
	{
		player.lives += life;
	}
	
	/// <summary>
	/// Remove life to the player
	/// </summary>
	public void RemoveLife(int life = 1)
	{
		player.lives -= life;
	}

	/// <summary>
	/// Unlock level for player
	/// </summary>
	public PlayerLevel UnlockLevel(LevelData level)
	{
		PlayerLevel pLevel = player.GetProgressionByLevel(level, true);
		pLevel.unlock = true;
		
		return pLevel;
	}

	/// <summary>
	/// Set player score (and completion)
	/// </summary>
	/// <param name="level"></param>
	/// <param name="score"></param>
	/// <param name="completed"></param>
	public PlayerLevel SetLevelScore(LevelData level, int score, string rank, bool completed)
	{
		PlayerLevel pLevel = GetPlayerLevel(level);
		pLevel.AddScore(score, rank, completed);
		return pLevel;
	}

	public PlayerLevel GetPlayerLevel(LevelData level, bool addNotFound = true)
	{
		return player.GetProgressionByLevel(level, addNotFound);
	}

	/// <summary>
	/// Tell if the level is unlocked for the player
	/// </summary>
	/// <param name="level">Level to check</param>
	/// <returns>True if the level is unlocked</returns>
	public bool IsLevelUnlock(LevelData level)
	{
		PlayerLevel pLevel = GetPlayerLevel(level, false);
		return pLevel == null ? false : pLevel.unlock;
	}
	
	/// <summary>
	/// Tell if the item is unlock
	/// </summary>
	/// <param name="item">Item identifier</param>
	/// <returns>True if item is unlock</returns>
	public bool IsItemUnlock(ItemDataInterface item)
	{
		return player.itemStates.IsUnlock(item);
	}

	/// <summary>
	/// Tell if the item is lock (default status)
	/// </summary>
	/// <param name="item">Item identifier</param>
	/// <returns>True if item is lock</returns>
	public bool IsItemLock(ItemDataInterface item)
	{
		return player.itemStates.IsLocked(item);
	}

	/// <summary>
	/// Set a state to an item to unlock
	/// </summary>
	/// <param name="item">The item object</param>
	public void UnlockItem(ItemDataInterface item)
	{
		player.itemStates.UnlockItem(item);
	}

	/// <summary>
	/// Set a state to an item to lock (cancel unlock)
	/// </summary>
	/// <param name="item">The item object</param>
	public void LockItem(ItemDataInterface item)
	{
		player.itemStates.LockItem(item);
	}

	/// <summary>
	/// Mark the dialog sequence into progression list
	/// </summary>
	/// <param name="sequence">Dialog sequence</param>
	public void CompleteDialog(DialogSequence sequence)
	{
		DialogProgression prog = FindDialogProgression(sequence.title);
		if(null == prog)
		{
			prog = new DialogProgression("dialog.complete", ProgressState.COMPLETE, sequence.title);
			player.dialogProgression.Add(prog);
		}
		prog.SetState(ProgressState.COMPLETE);
	}

	/// <summary>
	/// Tell if the dialog is completed for this player
	/// </summary>
	/// <param name="sequence">Dialog sequence</param>
	/// <returns>True if this dialog is completed for this player</returns>
	public bool IsDialogComplete(DialogSequence sequence)
	{
		return IsDialogComplete(sequence.title);
	}

	/// <summary>
	/// Tell if the dialog sequence is completed for this player with the identifier
	/// </summary>
	/// <param name="sequenceTitle">Title of the dialog sequence</param>
	/// <returns>True if this dialog sequence is completed for this player</returns>
	public bool IsDialogComplete(string sequenceTitle)
	{
		DialogProgression prog = FindDialogProgression(sequenceTitle);
		if(null == prog)
		{
			return false;
		}
		return prog.GetState() == ProgressState.COMPLETE;
	}

	public DialogProgression FindDialogProgression(string sequenceTitle)
	{
		List<DialogProgression> progs = player.dialogProgression;
		for(int i=0; i < progs.Count; i++)
		{
			DialogProgression prog = progs[i];
			if(prog.GetResource() == sequenceTitle)
			{
				return prog;
			}
		}
		return null;
	}

	public void SetCheatState(bool state = true)
	{
		player.isCheater = state;
	}
	
	public bool GetCheatState()
	{
		return player.isCheater;
	}
}
