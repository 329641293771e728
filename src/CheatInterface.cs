/*
 * Contract for a cheat: GetID ties it to a CheatIndex, GetCode exposes its trigger string, and
 * CompareCode decides whether an entered string matches, allowing more than exact equality. Run
 * takes no arguments, so any state it needs must be held by the implementation.
 */
using System;

public interface CheatInterface
{
	/// <summary>
	/// Gets the CheatIndex associated with this cheat
	/// </summary>
	/// <returns></returns>
	CheatIndex GetID();
	/// <summary>
	/// Gets the code that will trigger the cheat
	/// </summary>
	/// <returns></returns>
	String GetCode();
	/// <summary>
	/// Compares the input that was passed, this is done so we can have specialized cheats.
	/// </summary>
	/// <param name="code">String that we are going to check if it activates the cheat.</param>
	/// <returns>True if it activates the cheat.</returns>
	bool CompareCode(String code);
	/// <summary>
	/// Performs the cheat... provides an easy interface for running the cheat.
	/// </summary>
	void Run();
}
