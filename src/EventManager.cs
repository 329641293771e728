/*
 * Static front for a single SubscriptionManager, created in Awake. Components use it to subscribe
 * to named channels, unsubscribe and broadcast, and every static call goes through the shared
 * instance.
 */
using UnityEngine;

public class EventManager : SingletonMonoBehavior<EventManager> 
{
	SubscriptionManager subscriptionManager = null;

	protected override void Awake ()
	{
		base.Awake ();
		subscriptionManager = new SubscriptionManager();
	}
  
	public static void Unsubscribe(Component component) 
	{
		instance.subscriptionManager.Unsubscribe(component);
	}

	public static void Subscribe(string channel, Component component, System.Action<SubscriptionAbstract> action)
	{
		instance.subscriptionManager.Subscribe(channel, component, action);
	}

	public static void Broadcast(string channel, object obj) 
	{
		instance.subscriptionManager.Broadcast(channel, null, null, obj);
	}

	/// <summary>
	/// A string second argument binds here as the message, not to the object overload, because
	/// string is a closer match than object.
	/// </summary>
	public static void Broadcast(string channel, string message = null, Component component = null, object obj = null) 
	{
		instance.subscriptionManager.Broadcast(channel, message, component, obj);
	}

	public static void Broadcast(string channel, SubscriptionAbstract sender) 
	{
		instance.subscriptionManager.Broadcast(channel, sender);
	}
}
