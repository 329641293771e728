/*
 * Builds save-file paths and writes text files. HashFileName hex-encodes a hash of key plus name,
 * and CreateHashFileInfo places that hash in a folder with an extension, the Persistent variants
 * using OSController.PlayerSavePath() as the folder. shard turns a SHA1 hash into nested folder
 * names. FilePutContents writes UTF-8 text after creating any missing folders, and GetRelativePath
 * strips a base folder off a full path.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;

public static class FileHelper {
	// ======================= Static Path Methods ==================
	public static void FilePutContents (string fileToWrite, string contents) {
		FileInfo out_file = new FileInfo(fileToWrite);
		FilePutContents(out_file, contents);
	}

	public static void FilePutContents (FileInfo fileToWrite, string contents) {
		// Create makes every missing parent folder and does nothing if it already exists, so a
		// missing folder does not stop the write.
		fileToWrite.Directory.Create(); // ensure directory is created
		using (FileStream stream = fileToWrite.Create()) {
			byte[] data = new UTF8Encoding(true).GetBytes(contents);
			stream.Write(data, 0, data.Length);
			stream.Close();
		}
	}
	// hash a file name and split the first chars of the hash into a path of
	// depth directories of size chars each, joined by sep
	public static string shard (string str, int depth = 2, int size = 1, string sep = "/") {
		Regex rgx = new Regex("[^a-zA-Z0-9 -]");
		str = rgx.Replace(HashFileName("shard", str, "SHA1"), string.Empty);
		int strLen = str.Length;
		// Clamp so the substrings never run past the hash: a 40-character SHA1 hex string with
		// size 50 gives depth 0 and an empty result.
		if (depth * size > strLen) {
			depth = strLen / size;
		}

		int st = 0;
		string[] split = new string[depth];
		// E.g. default depth 2 and size 1 turn a hash starting "3f" into "3/f".
		for (int i = 0; i < depth; i++) {
			split[i] = str.Substring(st, size);
			st += size;
		}

		return string.Join(sep, split);
	}

	public static FileInfo CreateHashFileInfoPersistent (string key, string file_name, string ext = "gd") {
		return FileHelper.CreateHashFileInfo(key, file_name, OSController.PlayerSavePath(), ext);
	}

	// Use the key and the filename to create a hashed file name inside file_path
	// and append the extension.
	// NOTE: This does not check if the file exists, or the path exists, it simply
	// creates the file info and returns it.
	public static FileInfo CreateHashFileInfo (string key, string file_name, string file_path, string ext = "gd") {
		// E.g. path "saves/", hash h and ext "gd" give "saves/h.gd".
		string file = ConcatPath(file_path, HashFileName(key, file_name), "/") + "." + ext;
		return new FileInfo(file);
	}

	public static string HashFileName (string key, string file_name, string hash_algo = "SHA256") {
		// Create returns null for an unknown algorithm name; ASCII encoding turns any non-ASCII
		// character into '?'.
		HashAlgorithm algo = HashAlgorithm.Create(hash_algo);
		ASCIIEncoding encoding = new ASCIIEncoding();
		byte[] byteArray = encoding.GetBytes(key + file_name);
		byte[] hashed = algo.ComputeHash(byteArray);
		string hex_based_hash = string.Empty;
		foreach (byte b in hashed) {
			hex_based_hash += b.ToString("x2");
		}

		return hex_based_hash;
	}

	public static string ConcatPersistentPath (string file, string sep = "/") {
		return ConcatPath(OSController.PlayerSavePath(), file, sep);
	}

	public static string ConcatPath (string startPath, string endPath, string sep = "/") {
		char[] sep_arry = sep.ToCharArray();
		// Trimming both sides leaves exactly one separator: ("a/", "/b") gives "a/b".
		return startPath.TrimEnd(sep_arry) + sep + endPath.TrimStart(sep_arry);
	}

	public static string GetRelativePathFromPersistent (FileInfo file) {
		return GetRelativePathFromPersistent(file.FullName);
	}

	public static string GetRelativePathFromPersistent (string file) {
		return GetRelativePath(OSController.PlayerSavePath(), file);
	}

	public static string GetRelativePath (string basePath, FileInfo file) {
		return GetRelativePath(basePath, file.FullName);
	}

	public static string GetRelativePath (string fromPath, string toPath) {
		if (string.IsNullOrEmpty(fromPath))
			throw new ArgumentNullException("base path is null or empty");
		if (string.IsNullOrEmpty(toPath))
			throw new ArgumentNullException("to path is null or empty");

		// normalize the paths for path always enter with the systems path seperator format
		fromPath = fromPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar); // windows
		toPath = toPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar); // windows

		// Returns null when toPath does not begin with fromPath; the +1 below skips the separator
		// after the base, so a toPath equal to fromPath makes Substring throw.
		if (!toPath.StartsWith(fromPath)) {
			return null;
		}

		return toPath.Substring(fromPath.Length + 1);
	}

}
