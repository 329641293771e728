/*
 * Base for progress records that hold an action name, a ProgressState defaulting to NONE, and a
 * resource whose storage subclasses supply.
 */
using System;

[Serializable]
public abstract class ProgressAbstract<T> : ProgressInterface<T>
{
	protected string action;
	protected ProgressState state;

	public abstract T GetResource ();
	public abstract void SetResource (T resource);

	/// <summary>
	/// SetResource runs from this constructor before the subclass's own constructor body, so its
	/// override cannot rely on fields that body sets.
	/// </summary>
	protected ProgressAbstract(string action, T resource, ProgressState state = ProgressState.NONE)
	{
		this.SetAction (action);
		this.SetState (state);
		this.SetResource (resource);
	}

	protected ProgressAbstract(string action, ProgressState state = ProgressState.NONE)
	{
		this.SetAction (action);
		this.SetState (state);
	}

	public virtual string GetAction ()
	{
		return this.action;
	}

	public virtual void SetAction (string action)
	{
		this.action = action;
	}

	public virtual ProgressState GetState ()
	{
		return this.state;
	}

	public virtual void SetState (ProgressState state)
	{
		this.state = state;
	}
}
