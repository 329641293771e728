/*
 * Manages save games for one storage key. On construction it loads or creates the GameFiles index,
 * and every new, overwritten or removed save updates that index and writes it back. Save data goes
 * through BinaryFormatter into files under the persistent data path. Its SaveFileMeta lives only
 * in the index, because the meta field is not serialized with the data. The last saved or loaded
 * object is kept as current, which the parameterless SaveGame requires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class GameStorage
{
  private string storageKey;
  private GameFiles gameFiles;
  private SaveFileAbstract current;
  /// <summary>
  /// Stamped onto every meta that CreateMeta builds.
  /// </summary>
  public static readonly string version = "0.0.1";
  private const string DEFAULT_FILE = "savefile";

  public GameStorage(string storageKey)
  {
    if(string.IsNullOrEmpty(storageKey)) {
      throw new Exception("Storage key is empty or null");
    }

    this.storageKey = storageKey;
    LoadGameFiles();
  }

  public string key { get { return storageKey; } }

  public SaveFileAbstract GetCurrent() {
    return current;
  }

  public void SetCurrent(SaveFileAbstract c) {
    current = c;
  }

  public bool IsEmpty() {
    return gameFiles.saveMeta.Count <= 0;
  }

  public SaveFileMeta Latest() {
    return gameFiles.Latest();
  }

  public SaveFileMeta[] GetAllMeta() {
    return gameFiles.saveMeta.ToArray();
  }

  /**
   * Save new file based on current file
   **/
  public SaveFileAbstract NewGame(SaveFileAbstract data, bool overwrite = true, string name = DEFAULT_FILE) {
    // The path comes from the index hash plus the save name. The seed and the Unix timestamp are
    // appended to the string passed to CreateHashFileInfo, so the same name saved in a different
    // second gives a different input.
    string path = FileHelper.shard(gameFiles.hash + name, 2, 1);
    string absPath = FileHelper.ConcatPersistentPath(path);
    // Worked example: with 3 metas the seed is 2, and with 0 or 1 metas Mathf.Max clamps it to 0.
    int seed = Mathf.Max(gameFiles.saveMeta.Count - 1, 0);
    int uts = ConvertUnix.CurrentUnixTimestamp();

    // The data is cloned so the new save shares no object references with the caller's data.
    SaveFileAbstract newSave = DeepClone(data);
    FileInfo fileInfo = FileHelper.CreateHashFileInfo(key, gameFiles.hash + name + seed.ToString() + uts, absPath, "gd");

    Debug.Log("[GAMESTORAGE] New Game " + fileInfo.FullName);

    // With overwrite true, an existing file is not rejected; SerializeData truncates it instead.
    if(fileInfo.Exists && !overwrite) {
      throw new Exception("Cannot create new save. File already exists " + fileInfo.FullName);
    }

    // The file must exist before CreateMeta runs, because FromFileInfo reads its times and
    // relative path.
    SerializeData(newSave, fileInfo);

    // create meta file
    SaveFileMeta meta = CreateMeta(fileInfo, newSave, name);
    newSave.meta = meta;
    gameFiles.saveMeta.Add(meta);

    SaveGameFiles();

    SetCurrent(newSave);

    return newSave;
  }

  /**
   * Save current over the original save file
   **/
  public SaveFileAbstract SaveGame(string name = null) {
    if(null == current) {
      throw new MissingFieldException("Missing current SaveFileAbstract");
    }

    return SaveGame(current, name);
  }

  /*
   * Save/overwrite given game data
   * 
   * name - used to change the name of the save file.
   *        currently no method in place to load game by name
   **/
  public SaveFileAbstract SaveGame(SaveFileAbstract data, string name = null) {
    // if meta is null, first save!
    // NOTE: For first save, we will create a new save file and associated meta
    if(null == data.meta) {
      // A null meta means this object has no file yet. A new file is created, and any file with
      // the same path is overwritten.
      return NewGame(data, true, name ?? DEFAULT_FILE);
    }

    // Only the name in the meta changes; the file path stays the same.
    if(!string.IsNullOrEmpty(name) && (name != data.name)) {
      data.meta.name = name;
    }

    // overwrite existing save file
    FileInfo fileInfo = data.meta.GetFileInfo();

    // save over
    SerializeData(data, fileInfo);

    // data should have the same data
    // update meta for new checksum
    data.meta.FromFileInfo(fileInfo);

    // save updates to gameFiles meta
    SaveGameFiles();

    // After the file and the index are written, the saved object becomes current.
    SetCurrent(data);

    return data;
  }

  public SaveFileAbstract LoadLatest() {
    SaveFileMeta meta = gameFiles.Latest();

    // With an empty index nothing is loaded and null is returned.
    if(null == meta) {
      return null;
    }

    return LoadGame(meta);
  }

  public SaveFileAbstract LoadGame(SaveFileMeta meta) {
    // Deserialized data comes back without a meta, so the given meta is attached to it again.
    SaveFileAbstract data = DeserializeData(meta);

    SetCurrent(data);

    return data;
  }

  public void RemoveGame(SaveFileMeta meta) {
    FileInfo fileInfo = meta.GetFileInfo();

    // The index is saved before the file is deleted. List.Remove matches through
    // SaveFileMeta.Equals, which compares hash codes.
    gameFiles.Remove(meta);
    SaveGameFiles();

    if(fileInfo.Exists) {
      fileInfo.Delete();
      Debug.Log("[GAMESTORAGE] Save file has been deleted [" + fileInfo.FullName + "]");
    }
  }

  /*
   * Private methods
   **/

  private SaveFileMeta CreateMeta(FileInfo file, SaveFileAbstract data, string name = DEFAULT_FILE) {
    SaveFileMeta meta = new SaveFileMeta(name);
    meta.FromFileInfo(file);
    meta.version = GameStorage.version;

    data.meta = meta;

    return meta;
  }

  private void SerializeData(SaveFileAbstract data, FileInfo fileInfo) {
    // Lets the subclass prepare its state before it is written.
    data.OnFileSave();

    // Creates any missing folders the sharded path needs; FileInfo.Create then truncates an
    // existing file.
    fileInfo.Directory.Create();
    FileStream stream = fileInfo.Create();
    BinaryFormatter bf = new BinaryFormatter();
    bf.Serialize(stream, data);
    stream.Close();
  }

  private SaveFileAbstract DeserializeData(SaveFileMeta meta) {
    FileInfo fileInfo = meta.GetFileInfo();

    SaveFileAbstract data = DeserializeData(fileInfo);

    data.meta = meta;
    
    return data;
  }

  private SaveFileAbstract DeserializeData(FileInfo fileInfo) {
    FileStream stream = fileInfo.Open(FileMode.Open);
    BinaryFormatter bf = new BinaryFormatter();
    // During load, type resolution goes through SaveFileBinder.
    bf.Binder = new SaveFileBinder();

    SaveFileAbstract data = (SaveFileAbstract)bf.Deserialize(stream);
    stream.Close();

    // The OnFileLoad hook runs only after the whole object graph has been read.
    data.OnFileLoad();

    return data;
  }

  private void SaveGameFiles() {
    // Writes the index back to the same file it was loaded from or created at.
    FileInfo fileInfo = gameFiles.GetFileInfo();
    FileStream fs = fileInfo.Create();

    BinaryFormatter bf = new BinaryFormatter();
    bf.Serialize(fs, gameFiles);
    fs.Close();
  }

  private void LoadGameFiles() {
    // The index file's location is derived from the key and the fixed name game-files.
    FileInfo fileInfo = FileHelper.CreateHashFileInfoPersistent(key, "game-files", "gd");
    BinaryFormatter bf = new BinaryFormatter();
    bf.Binder = new SaveFileBinder();

    FileStream fs;

    if(fileInfo.Exists) {
      Debug.Log("[GAMESTORAGE] Loading game file meta information with key(" + key + ") " + fileInfo.FullName);
      
      fs = fileInfo.Open(FileMode.Open);
      gameFiles = (GameFiles)bf.Deserialize(fs);
    }
    else {
    Debug.Log("[GAMESTORAGE] Creating game file meta information with key(" + key + ") " + fileInfo.FullName);

      // On first run an empty index is created that points at its own file, and it is written
      // right away so the file exists.
      gameFiles = GameFiles.Create(fileInfo);
      fs = fileInfo.Create();
      bf.Serialize(fs, gameFiles);
    }

    fs.Close();
  }

  /// <summary>
  /// Round-trips the object through an in-memory BinaryFormatter stream. T and everything it
  /// references must be Serializable, and NonSerialized fields such as the meta come back unset.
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
