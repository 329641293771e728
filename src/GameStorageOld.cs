/*
 * Static save store that keeps all saves in one list. The whole list is written with
 * BinaryFormatter to a single .gd file, named by a hash of the key and file name. Init loads or
 * creates a GameFiles index the same way GameStorage does, but Save and Load here read and write
 * their own list file. Save needs current to be set because it calls OnFileSave on it; AddNew sets
 * current before saving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Timers;
using System.Security.Cryptography;
using UnityEngine;

public static class GameStorageOld
{
  private static List<SaveFileAbstract> files = new List<SaveFileAbstract>();
  private static SaveFileAbstract current;
  private const string DEFAULT_FILE = "savefile";

  private static GameFiles gameFiles;

  public static void Init(string key)
  {
    if(string.IsNullOrEmpty(key)) {
      throw new Exception("Storage key is empty or null");
    }

    LoadGameFiles(key);
  }

  /**
   * New way of storing game files
   **/
  private static void LoadGameFiles(string key) {
    FileInfo fileInfo = FileHelper.CreateHashFileInfoPersistent(key, "game-files", "gd");

    BinaryFormatter bf = new BinaryFormatter();
    bf.Binder = new SaveFileBinder();

    Debug.Log("Loading game file meta information with key(" + key + ") " + fileInfo.FullName);
    Debug.Log(fileInfo.Name);

    FileStream fileStream;
    if(fileInfo.Exists) {
      fileStream = fileInfo.Open(FileMode.Open);
      gameFiles = (GameFiles)bf.Deserialize(fileStream);
      Debug.Log("Load");
    }
    else {
      gameFiles = GameFiles.Create(fileInfo);
      fileStream = fileInfo.Create();
      bf.Serialize(fileStream, gameFiles);
      Debug.Log("Create");
    }

    fileStream.Close();
  }

  /// <summary>
  /// The List indexer throws for an index outside 0 to Count minus 1.
  /// </summary>
  public static SaveFileAbstract Get(int i)
  {
    return files[i];
  }

  public static bool IsEmpty()
  {
    return files.Count <= 0;
  }

  public static SaveFileAbstract First()
  {
    if(files.Count == 0){
      return null;
    }

    return files[0];
  }

  public static SaveFileAbstract Last()
  {
    if(files.Count == 0){
      return null;
    }

    return files[files.Count-1];
  }

  public static SaveFileAbstract Latest()
  {
    return null;
  }

  public static SaveFileAbstract GetCurrent() {
    return current;
  }

  public static void SetCurrent(SaveFileAbstract c) {
    current = c;
  }

  /*
   * Save current save data as a new save
   * Useful for creating a new save based on someone else's save data
   **/
  public static void SaveNew(string key, SaveFileAbstract save) {
    // The save is cloned so later changes to the caller's object do not alter the stored copy.
    SaveFileAbstract cpy = DeepClone(save);
    AddNew(key, cpy);
  }

	public static void AddNew(string key, SaveFileAbstract save) {
		files.Add(save);
    current = save;
		Save(key);
	}

	public static void Save(string key) {
		Save(key, Application.persistentDataPath, DEFAULT_FILE);
	}

  /**
   * This either creates a new file or overwrites an existing file!!!! 
   **/
  public static void Save(string key, string file_path, string file_name) {
    // Only current receives the OnFileSave hook, although every save in the list is written.
    current.OnFileSave();

		BinaryFormatter bf = new BinaryFormatter();

		// Trailing slashes are trimmed so exactly one separator joins the folder and the hashed
		// name.
		string concat = file_path.TrimEnd(new char[] { '/' }) + "/" + HashFileName(key, file_name) + ".gd";
		
		Debug.Log("Creating file at " + concat);

		FileStream file = File.Create(concat);

		bf.Serialize(file, files);
		file.Close();
	}

	public static SaveFileAbstract AutoLoad(string key) {
		Load(key);
		return current = Latest();
	}

	public static void Load(string key) {
		Load(key, Application.persistentDataPath, DEFAULT_FILE);
	}

	public static void Load(string key, string file_path, string file_name) {
		string path = file_path.TrimEnd(new char[] { '/' }) + "/" + HashFileName(key, file_name) + ".gd";

    Debug.Log("Look up file : " + path);

    // If the file is missing, the in-memory list is left as it was.
    if(File.Exists(path) == false) {
    	Debug.Log("File not found");
    	return;
    }

    BinaryFormatter bf = new BinaryFormatter();
    bf.Binder = new SaveFileBinder();
    FileStream fs = File.Open(path, FileMode.Open);

    // The loaded list replaces the whole in-memory list, and each save in it then gets OnFileLoad.
    files = (List<SaveFileAbstract>)bf.Deserialize(fs);
    fs.Close();

    Debug.Log(files.Count + " save in list");

    foreach(SaveFileAbstract save in files) {
      save.OnFileLoad();
    }
	}

	/// <summary>
	/// Hashes the ASCII bytes of the key followed by the file name and writes each byte as two
	/// lowercase hex digits. With the default SHA256 that is 32 bytes, so 64 characters.
	/// </summary>
	public static string HashFileName(string key, string file_name, string hash_algo = "SHA256") {
		HashAlgorithm hash_algo_val = HashAlgorithm.Create(hash_algo);

		ASCIIEncoding enc = new ASCIIEncoding();
		byte[] barr = enc.GetBytes(key + file_name);
		byte[] hashed = hash_algo_val.ComputeHash(barr);
		string concat = string.Empty;

		foreach(byte b in hashed) {
			concat += b.ToString("x2");
		}

		return concat;
	}

  /// <summary>
  /// Same in-memory BinaryFormatter round trip as GameStorage.DeepClone.
  /// </summary>
  public static T DeepClone<T>(T obj) {
    using(var ms = new MemoryStream()) {
      var formatter = new BinaryFormatter();
      formatter.Serialize(ms, obj);
      ms.Position = 0;

      return (T)formatter.Deserialize(ms);
    }
  }
}
