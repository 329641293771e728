using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Save Load Controller
///
/// </summary>
public class SaveLoadController : MonoBehaviour
{
	private const int DEFAULT_SHIP_COUNT = 3;

	/// <summary>
	/// Key used to initialize the storage
	/// </summary>
	private string storage_key;

	public SaveLoadEvent onNewGameStart = new SaveLoadEvent();

	public SaveLoadEvent onNewGameEnd = new SaveLoadEvent();

	public UnityEvent onLoadStart = new UnityEvent();

	public SaveLoadEvent onLoadEnd = new SaveLoadEvent();

	public SaveLoadEvent onSaveStart = new SaveLoadEvent();

	public SaveLoadEvent onSaveEnd = new SaveLoadEvent();

	public SaveFile newGameDefaults;

	private bool has_loaded = false;

	private SaveFile _current;

	private static GameStorage storage;

	private IEnumerator saveCoroutine;

	public SaveFile current
	{
		get
		{
			return _current;
		}
	}

	public TextAsset[] defaultShips = new TextAsset[DEFAULT_SHIP_COUNT];

	private void Start()
	{
		var player = GetComponent<PlayerController>();

		if (storage == null)
		{
			Debug.Log("[SAVELOAD] Initialize storage with key [" + storage_key + "]", gameObject);

			// Init storage manually using storage_key
			string key = storage_key;

			// Or default to player identifier
			if (string.IsNullOrEmpty(key))
			{
				string identifer = player.GetIdentifier();
				key = string.IsNullOrEmpty(identifer) ? "DEFAULT_STORAGE_KEY" : identifer;
			}

			// Init
			InitializeStorage(key);
		}
	}

	/// <summary>
	/// Initialize Storage
	/// </summary>
	/// <param name="storagekey">Storagekey.</param>
	public void InitializeStorage(string storagekey)
	{
		storage = new GameStorage(storagekey);
	}

	public GameStorage GetStorage()
	{
		return storage;
	}

	public bool IsEmpty()
	{
		return storage.IsEmpty();
	}

	public SaveFileMeta[] GetAllMeta()
	{
		return storage.GetAllMeta();
	}

	public void NewGame(string name = "New Game")
	{
		Debug.Log("New game create");
		onNewGameStart.Invoke(newGameDefaults);
		var newsave = (SaveFile) storage.NewGame(newGameDefaults, true, name);
		_current = newsave;

		// Overwrite defaults for new game
		this.ProcessDefaultShips(newsave);
		onNewGameEnd.Invoke(newsave);
		TutorialController.NextStep();
	}

	public void Load()
	{
		if (storage.IsEmpty())
		{
			Debug.Log("Cannot load files. Storage empty");
			return;
		}
		Load(storage.Latest());
		MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
	}

	/// <summary>
	/// Load the specified save file.
	/// </summary>
	/// <param name="meta">Meta.</param>
	public void Load(SaveFileMeta meta)
	{
		onLoadStart.Invoke();
		var newsave = (SaveFile) storage.LoadGame(meta);
		has_loaded = true;
		_current = newsave;
		onLoadEnd.Invoke(newsave);
		MasterController.LoadSceneSingle(SceneIndex.UI_HANGER);
	}

	/// <summary>
	/// Save the current game to storage
	/// </summary>
	public void Save()
	{
		Debug.Log("[SAVE] Saving game");
		onSaveStart.Invoke(current);
		_current = (SaveFile) storage.SaveGame(null);
		onSaveEnd.Invoke(_current);
	}

	/// <summary>
	/// Saves the current game to storage
	/// with delay as optimization
	/// </summary>
	public void SaveDelay()
	{
		SaveDelay((SaveFile s) => {});
	}

	/// <summary>
	/// Saves the current game to storage
	/// with delay as optimization. Allows passing in a function
	/// that will execute when save finishes.
	/// </summary>
	/// <param name="complete">Write callback function.</param>
	public void SaveDelay(System.Action<SaveFile> complete)
	{
		Debug.Log("[SAVE] Saving game (coroutine)");
		this._current = (SaveFile) storage.GetCurrent();
		this.onSaveStart.Invoke(current);
		if (saveCoroutine != null)
			StopCoroutine(saveCoroutine);
		saveCoroutine = RunSave(complete, this._current);

		// Run it
		StartCoroutine(saveCoroutine);
	}

	private IEnumerator RunSave(System.Action<SaveFile> complete, SaveFile save)
	{
		yield return null;
		Debug.Log("[SAVE] runSave coroutine triggered");
		storage.SaveGame(null);
		onSaveEnd.Invoke(_current);
		complete(save);
	}

	/// <summary>
	/// Delete the specified save
	/// </summary>
	/// <param name="save">Save.</param>
	public void Delete(SaveFile save)
	{
		Delete(save.meta);
	}

	public void Delete(SaveFileMeta meta)
	{
		storage.RemoveGame(meta);
	}

	/// <summary>
	/// Process the default ships
	/// </summary>
	/// <param name="saveFile">Save file.</param>
	private void ProcessDefaultShips(SaveFile saveFile)
	{
		string hash = saveFile.meta.hash;
		Player player = saveFile.player;
		if (player.blueprints == null)
		{
			player.blueprints = new List<string>();
		}

		for (int x = 0; x < defaultShips.Length; x++)
		{
			string filename = string.Format("/{0}-{1}.ship", hash, x);
			string out_path = FileHelper.ConcatPath(OSController.ShipSavePath(), filename, "/");

			// Get string content
			TextAsset textAsset = defaultShips[x];
			string content = string.Empty;
			if (textAsset != null)
			{
				content = textAsset.text;
			}

			FileHelper.FilePutContents(out_path, content);

			// Add to blueprint
			player.blueprints.Add(filename);
		}

		// Save
		storage.SaveGame(saveFile, null);

	}
}
