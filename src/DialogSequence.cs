/*
 * Holds an ordered list of dialog lines and a cursor, pos. Next, Prev, Seek and Reset move the
 * cursor, and Current reads the line under it. Next stops on the last line and Prev on the first,
 * so the cursor stays in range for a non-empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSequence {

	public string title;
	public Dictionary<string,string> stateMap;
	List<Dialog> sequence;
	
	int pos;

	public DialogSequence() {
		Init (string.Empty,new Dictionary<string, string>(),new List<Dialog>());
	}

	public DialogSequence(List<Dialog> dialogs) {
		Init (string.Empty, new Dictionary<string, string>(), dialogs);
	}

	public DialogSequence(string title, Dictionary<string, string> stateMap, List<Dialog> sequence) {
		Init (title, stateMap, sequence);
	}

	void Init(string title, Dictionary<string, string> stateMap, List<Dialog> sequence) {
		this.title = title;
		this.stateMap = stateMap;
		this.sequence = sequence;
	}


	public bool IsEmpty() {
		return (this.sequence.Count == 0);
	}

	public bool Valid (int i)
	{
		return (this.sequence [i] != null);
	}

	public int Count() {
		return this.sequence.Count;
	}

	
	public void Next ()
	{
		// With three lines, pos 2 is the last index, and Next leaves it there.
		if (this.pos >= this.sequence.Count - 1)
			return;	//we're done

		this.pos++;
	}
	
	public void Prev ()
	{
		if (this.pos <= 0)
			return; //no previous
		
		this.pos--;	
	}
	
	public void Reset ()
	{
		this.pos = 0;
	}

	public void Seek (int i)
	{
		if (!Valid(i))
			throw new System.ArgumentOutOfRangeException ("Index is out of range " + i);

		this.pos = i;
	}
	
	public Dialog Current () {
		// Indexes the list directly, so an empty sequence throws here.
		return this.sequence [pos];
	}
	
	public Dialog PeekNext ()
	{
		int i = this.pos + 1;
		if (i>= this.sequence.Count)
			return null;	//we're done
		
		return this.sequence [i];
	}

	public string CompileText() {
		string txt = string.Empty;
		for (int i = 0; i < sequence.Count; ++i) {
			Dialog d = sequence[i];
			// Each text is followed by a newline: lines "Hi" and "Bye" give "Hi\nBye\n".
			txt+= d.text + "\n";
		}

		return txt;
	}
}
