/*
 * Holds the index of save metadata for one storage key. It is serialized as a whole to a single
 * file under the persistent data path, records which file it lives in, and builds a FileInfo for
 * that file on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class GameFiles
{
  public List<SaveFileMeta> saveMeta;
  public string hash;
  public string file;

  [NonSerialized]
  private FileInfo fileInfo;

  public GameFiles() {
    if(null == saveMeta) {
      saveMeta = new List<SaveFileMeta>();
    }
  }

  /// <summary>
  /// Scans the list once for the greatest dateModified. The comparison is strict, so on a tie the
  /// earlier entry wins, and an empty list returns null.
  /// </summary>
  public SaveFileMeta Latest() {
    SaveFileMeta file = null;

    for(var i = 0; i < saveMeta.Count; i++) {
      SaveFileMeta current = saveMeta[i];

      if(null == file){
        file = current;
        continue;
      }

      if(current.dateModified > file.dateModified) {
        file = current;
      }
    }

    return file;
  }

  public bool Remove(SaveFileMeta meta) {
    return saveMeta.Remove(meta);
  }

  public FileInfo GetFileInfo() {
    // fileInfo is NonSerialized, so after deserialization it is null and is rebuilt from file on
    // the first call.
    if(null == fileInfo) {
      fileInfo = new FileInfo(GetAbsolutePath());
    }

    return fileInfo;
  }

  public string GetAbsolutePath() {
    return FileHelper.ConcatPersistentPath(file);
  }

  /// <summary>
  /// hash is the file name without its extension, so a file named abc.gd gives abc.
  /// </summary>
  public static GameFiles Create(FileInfo file) {
    return new GameFiles {
      file = file.Name,
      hash = Path.GetFileNameWithoutExtension(file.Name),
      fileInfo = file
    };
  }
}
