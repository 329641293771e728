/*
 * Builds a branching dialog graph as a map from (sequence, state name) pairs to the next sequence.
 * A stack tracks which sequence new branches attach to. Add hangs a sequence off the top of the
 * stack, and BranchStart makes the last added sequence the new top. BranchEnd gives the top an END
 * transition and pops it.
 */
using System;
using System.Collections.Generic;

public class DialogBuilder {
	DialogSequence startingSequence;
	DialogSequence lastAddedSequence;

	Dictionary<DialogStateTransition, DialogSequence> transitionMap =
		new Dictionary<DialogStateTransition, DialogSequence>();

	Stack<DialogSequence> sequenceStack = new Stack<DialogSequence>();

	public DialogBuilder(DialogSequence startingSquence) {
		sequenceStack.Push (startingSquence);

		this.startingSequence = startingSquence;
	}


	public DialogSequence currentSequence {
		get {
			return sequenceStack.Peek ();
		}
	}

	public Dictionary<DialogStateTransition, DialogSequence> GetTransitionMap()
	{
		return this.transitionMap;
	}

	public DialogSequence GetStartingSequence() {
		return this.startingSequence;
	}

	public DialogBuilder Add(string state, DialogSequence sequence) {
		// Dictionary.Add throws if the current sequence already has a transition for this state,
		// and that includes calling Terminate twice on one sequence.
		this.transitionMap.Add (new DialogStateTransition (this.currentSequence, state), sequence);
		this.lastAddedSequence = sequence;
		return this;
	}

	public DialogBuilder BranchStart() {
		if (this.lastAddedSequence == null)
			throw new Exception ("Cannot start branch");

		this.sequenceStack.Push (this.lastAddedSequence);

		return this;
	}

	public DialogBuilder BranchEnd() {
		if (this.sequenceStack.Count == 0)
			throw new Exception ("Cannot end branch");


		this.Terminate ();

		this.sequenceStack.Pop ();
		// Cleared so that a second BranchStart needs a fresh Add before it.
		this.lastAddedSequence = null;
		return this;
	}

	public DialogBuilder Terminate() {
		this.transitionMap.Add (new DialogStateTransition(this.currentSequence, DialogStateHandler.TERMINATE_STATE),
		                       DialogStateHandler.TERMINATE_SEQUENCE);
		return this;
	}
}
