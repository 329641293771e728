/*
 * Describes one save file on disk: its path relative to the persistent data folder, file name,
 * hash, Unix creation and modification times, version and display name. FromFileInfo fills these
 * fields from the file. The MD5 checksum is computed lazily and not serialized. Equality compares
 * hash codes built from the checksum, path and name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

[System.Serializable]
public class SaveFileMeta: IEquatable<SaveFileMeta>
{
  public string file;
  public string hash;
  public string fileName;
  public int dateCreated;
  public int dateModified;
  [NonSerialized]
  private string _checksum;
  public string version = String.Empty;
  public string name = String.Empty;

  public SaveFileMeta(string name = "") {
    this.name = name;
  }

  public string checksum {
    get {
      // The checksum is cached once it is non-empty. A missing file yields null, so it is
      // recomputed on every access until the file exists.
      if(string.IsNullOrEmpty(_checksum)) {
        _checksum = CalcCheckSum();
      }

      return _checksum;
    }
  }

  public DateTime GetDateCreated() {
    // Zero means unset, and the current time is returned instead.
    if(dateCreated == 0) {
      return DateTime.Now;
    }

    return ConvertUnix.UnixToDateTime(dateCreated);
  }

  public DateTime GetDateModified() {
    if(dateModified == 0) {
      return DateTime.Now;
    }

    return ConvertUnix.UnixToDateTime(dateModified);
  }

  public FileInfo GetFileInfo() {
    return new FileInfo(GetAbsolutePath());
  }

  public string GetAbsolutePath() {
    return FileHelper.ConcatPersistentPath(file);
  }

  public void FromFileInfo(FileInfo file) {
    // Refresh makes the times match a file that was just written through another FileInfo.
    file.Refresh();
    dateCreated = ConvertUnix.DateTimeToUnix(file.CreationTime);
    dateModified = ConvertUnix.DateTimeToUnix(file.LastWriteTime);
    fileName = file.Name;
    this.file = getRelativePath(file);
    hash = Path.GetFileNameWithoutExtension(file.Name);
  }

  public string CalcCheckSum() {
    FileInfo file = GetFileInfo();

    if(!file.Exists) {
      return null;
    }

    using(var md5 = MD5.Create()) {
      using(var stream = file.OpenRead()) {
        // BitConverter.ToString formats the bytes as hex pairs separated by dashes.
        return BitConverter.ToString(md5.ComputeHash(stream));
      }
    }
  }

  private string getRelativePath(FileInfo file) {
    string relative_path = FileHelper.GetRelativePathFromPersistent(file);

    if(String.IsNullOrEmpty(relative_path)) {
      // Throws when the file's relative path cannot be resolved.
      throw new Exception("Cannot parse relative path from " + file.FullName);
    }

    return relative_path;
  }

  // IEquatable
  public override int GetHashCode()
  {
    // A missing file's null checksum counts as an empty string, while file and name must not be
    // null.
    return (checksum ?? string.Empty).GetHashCode() ^ file.GetHashCode() ^ name.GetHashCode();
  }

  public bool Equals(SaveFileMeta other)
  {
    if(other == null) {
      return false;
    }

     // isn't it possible to have the same hashcode for different objects?
    return other.GetHashCode() == GetHashCode();
  }
  
  public override bool Equals(System.Object other)
  {
    if(other == null) {
      return false;
    }

     SaveFileMeta meta = other as SaveFileMeta;

     return Equals(meta);
  }

  public static bool operator ==(SaveFileMeta a, SaveFileMeta b)
  {
    // The casts to object keep this operator from calling itself. Two nulls are equal, and one
    // null against a non-null is not.
    if((object)a == null || (object)b == null) {
      return System.Object.Equals(a, b);
    }
    else {
      return a.Equals(b);
    }
  }

  public static bool operator !=(SaveFileMeta a, SaveFileMeta b)
  {
    if((object)a == null || (object)b == null) {
      return !System.Object.Equals(a, b);
    }
    else {
      return !a.Equals(b);
    }
  }
}
