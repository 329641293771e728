/*
 * Base of everything sent through the event bus: the channel and message it was broadcast with,
 * the component that sent it, and a payload that each subscription type stores its own way.
 */
using UnityEngine;

public abstract class SubscriptionAbstract
{
	public string channel;
	public string message;
	public Component component;

	public abstract T GetData<T>();

	public abstract void SetData<T>(T data);
}
