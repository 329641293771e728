/*
 * Starts Steamworks through a child SteamManager and caches the user's name, Steam ID and app ID.
 * It adds an AchievementManager child and writes the Steam ID into the saved player. Stat storage
 * is requested through the static StoreUserStats and carried out in Update, with retries on
 * failure.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class SteamController : SingletonMonoBehavior<SteamController> 
{
	private GameObject steamManager = null;

	private string steamName = null;
	private CSteamID steamId;
	private CGameID appID;

	private AchievementManager achievementManager = null;

	private bool storeUserStatsFlag = false;
	private int attemptCount = 0;
	
	public int retryAttempts = 10;

	protected override void Awake ()
	{
		base.Awake();

		// Create Steam Manager and Achievement Manager
		steamManager = new GameObject("Steamworks.net");
		steamManager.transform.SetParent(this.transform);
		steamManager.AddComponent<SteamManager>();

		// When Steam fails to start, the name stays null and the IDs keep default values. No
		// achievement manager or player sync happens, and Update then does nothing.
		if( !SteamManager.Initialized ) 
		{
			Debug.LogError("[Steamworks.NET] Steam manager has not been initialized.", this);
			return;
		}

		steamName = SteamFriends.GetPersonaName();
		steamId = SteamUser.GetSteamID();
		appID = new CGameID( SteamUtils.GetAppID() );

		InitAchievement();

		SyncPlayer();
	}

	void OnApplicationQuit()
	{
		SteamAPI.Shutdown();
	}

	private void Update ()
	{
		if( !SteamManager.Initialized ) 
		{
			return;
		}

		if( storeUserStatsFlag )
		{
			RunStoreUserStats ();
		}
	}

	private void RunStoreUserStats ()
	{
		bool success = SteamUserStats.StoreStats();
		// A failed store leaves the flag set so that Update retries each frame. With retryAttempts
		// at 10, the tenth consecutive failure logs an error and stops the retries.
		storeUserStatsFlag = !success;

		if( success )
		{
			Debug.Log("[SteamController] User stats has been stored");
			attemptCount = 0;
		}
		else
		{
			attemptCount++;
			if( attemptCount >= retryAttempts )
			{
				Debug.LogError("[SteamController] Steam retry attempts has exceeded " + retryAttempts, this);
				storeUserStatsFlag = false;
			}
		}
	}

	IEnumerator EnableStoreUserStats ()
	{
		// Setting the flag at end of frame means the store runs in the next frame's Update rather
		// than during the caller's frame.
		yield return new WaitForEndOfFrame();
		storeUserStatsFlag = true;
	}

	public static void StoreUserStats ()
	{
		instance.StartCoroutine( instance.EnableStoreUserStats () );
	}

	public static string GetSteamName ()
	{
		return instance.steamName;
	}

	public static CSteamID GetSteamID ()
	{
		return instance.steamId;
	}

	public static CGameID GetAppID ()
	{
		return instance.appID;
	}

	private void InitAchievement()
	{
		GameObject achievementManagerObj = new GameObject("AchievementManager");
		achievementManagerObj.transform.SetParent(this.transform);
		achievementManager = achievementManagerObj.AddComponent<AchievementManager>();
	}

	private void SyncPlayer()
	{
		PlayerController playerController = SaveManager.PlayerController();
		playerController.player.ID = steamId.ToString ();
	}
}
