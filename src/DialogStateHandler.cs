/*
 * Walks a dialog graph built by DialogBuilder, moving between sequences by state name. PushState
 * follows the transition out of the current sequence and records it on a stack. PopState undoes
 * the last move: it restores the sequence reached by the transition below it, or the starting
 * sequence when none remain. Transitions are keyed by DialogStateTransition, which matches on the
 * state string and on the identity of the sequence.
 */
using System;
using System.Collections.Generic;

public class DialogStateHandler {
	public static readonly string TERMINATE_STATE = "END";
	/// <summary>
	/// A single shared empty sequence that DialogBuilder.Terminate maps END to, so callers can
	/// recognise the end by reference.
	/// </summary>
	public static readonly DialogSequence TERMINATE_SEQUENCE = new DialogSequence();
	
	public DialogSequence currentDialogSequence;
	DialogSequence startingSequence;
	protected Stack<DialogStateTransition> stack = new Stack<DialogStateTransition>();
	protected Dictionary<DialogStateTransition, DialogSequence> transitionMap =
		new Dictionary<DialogStateTransition, DialogSequence> ();

	public DialogStateHandler(DialogBuilder builder) {
		this.currentDialogSequence = builder.GetStartingSequence();
		// The map is the builder's own dictionary, not a copy, so later Adds on the builder show
		// up here.
		this.transitionMap = builder.GetTransitionMap();
		this.startingSequence = this.currentDialogSequence;
	}

	public DialogStateHandler(DialogSequence start, 
	                       Dictionary<DialogStateTransition, DialogSequence> map) {
		this.currentDialogSequence = start;
		this.transitionMap = map;
		this.startingSequence = start;
	}

	public void Restart() {
		stack.Clear();
		this.currentDialogSequence = startingSequence;
		// Only the start sequence's cursor is rewound; other sequences keep their positions.
		this.currentDialogSequence.Reset ();
	}

	public string CurrentState ()
	{
		return this.stack.Count == 0 ? null : 
			this.stack.Peek().state;
	}

	public DialogSequence CurrentSequence ()
	{
		return this.currentDialogSequence;
	}

	/// <summary>
	/// Looks up where a state would lead without moving or pushing anything. Throws when the
	/// current sequence has no transition for that state.
	/// </summary>
	public DialogSequence NextSequence (string state)
	{
		DialogStateTransition str = new DialogStateTransition (
			this.currentDialogSequence, state);
		
		DialogSequence seq;
		if (!this.transitionMap.TryGetValue(str, out seq))
		{
			throw new Exception("state not found");
		}

		return seq;
	}
	
	public string PopState ()
	{
		DialogStateTransition trans = this.stack.Pop ();
		if (this.stack.Count == 0) {
			this.currentDialogSequence = this.startingSequence; 
			return trans.state;
		}

		// Example: after pushes (R,yes) then (S,no), popping returns "no", and the peeked (R,yes)
		// maps back to S.
		DialogStateTransition peek = this.stack.Peek ();
		DialogSequence seq;
		if (!this.transitionMap.TryGetValue(peek, out seq))
		{
			throw new Exception("state not found");
		}
		
		this.currentDialogSequence = seq;
		return trans.state;
	}
	
	public DialogSequence PushState (string state)
	{
		DialogStateTransition str = new DialogStateTransition (
			this.currentDialogSequence, state);
		
		DialogSequence seq;
		if (!this.transitionMap.TryGetValue(str, out seq))
		{
			throw new Exception("state not found");
		}

		this.stack.Push (str);
		return (this.currentDialogSequence = seq);
	}
}

public class DialogStateTransition : IEquatable<DialogStateTransition> {
	public readonly string state;
	public readonly DialogSequence dialogSequence;


	public DialogStateTransition(DialogSequence dialogs, string state) {
		this.state = state;
		this.dialogSequence = dialogs;
	}

	public override int GetHashCode ()
	{
		int hash = 17;
		hash = hash * 23 + this.state.GetHashCode ();
		hash = hash * 23 + this.dialogSequence.GetHashCode ();
		return hash;
	}

	public bool Equals (DialogStateTransition other)
	{
		// Compares the state text by value and the sequences by reference, matching the hash built
		// from both.
		return other.state == this.state &&
			other.dialogSequence == this.dialogSequence;
	}

	public override bool Equals (object obj)
	{
		return obj != null && 
			this.Equals (obj as DialogStateTransition);
	}
}
