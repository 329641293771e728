/*
 * Keeps one text file's contents in memory. getFile stores the path and loads the file, writeFile
 * overwrites that same path, and releaseFile clears what was read. Lines are joined with no
 * separator, so "a,b" and "c" become "a,bc". Loading appends to FileContents, so calling getFile
 * again without releaseFile adds to the old text.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class FileInput
{
    public string FileContents = string.Empty;
    public bool fileLoaded = false;
	public string fileName;
	
	public void getFile(string _fileName){
		fileName=_fileName;
		fileLoaded = Load (fileName);
	}

	public void writeFile(string contents){
		// Only writes when the file already exists, so this never creates a new file.
		if (File.Exists(fileName))
		{
			StreamWriter outfile = new StreamWriter(fileName);
			outfile.Write(contents);
			outfile.Close();
			Debug.Log("Writen");
		}
	}
	
	public void releaseFile(){
		FileContents = string.Empty;
		fileLoaded = false;
	}

    private bool Load(string fileName)
    {
        try
        {
            string line;
            StreamReader sr = new StreamReader(fileName, Encoding.Default);
            using (sr)
            {
                do
                {
                    line = sr.ReadLine();
                    if (line != null)
                    {
                        string[] entries = line.Split(',');
                        // Split always returns at least one entry, so every line is appended,
                        // blank lines included.
                        if (entries.Length > 0) FileContents += line;
                    }
                }
                while (line != null);

                sr.Close();
                return true;
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("Unable to load :" + fileName + " " + e);
            return false;
        }
    }
}
