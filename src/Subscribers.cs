/*
 * Holds the observers of one channel. Invoke notifies each valid observer in order and then drops
 * the invalid ones, while Remove drops every observer tied to a given component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

class Subscribers
{
	private bool isInvoking;
	private List<SubscriberObserverInterface> subscribers = new List<SubscriberObserverInterface>();

	public void Add(Component component, Action<SubscriptionAbstract> action)
	{
		this.subscribers.Add (CreateSubscriberObserver(component, action));
	}

	public void Remove(Component component)
	{
		var inactive = new List<SubscriberObserverInterface>(subscribers.Count + 1);

		for( var i = 0; i < this.subscribers.Count; i++ ) 
		{
			var subscriber = subscribers[i];

			if( component == subscriber.GetComponent() ) 
			{
				inactive.Add(subscriber);
			}
		}

		CleanInactive(inactive);
	}

	public void Invoke(SubscriptionAbstract sender)
	{
		// A nested Invoke raised from inside a callback returns at once, so that broadcast is not
		// delivered to this list.
		if( isInvoking ) 
		{
			return;
		}

		isInvoking = true;

		var inactive = new List<SubscriberObserverInterface>(subscribers.Count + 1);

		for( var i = 0; i < subscribers.Count; i++ ) {
			var subscriber = subscribers[i];

			if( subscriber == null )  {
				continue;
			}

			if( !subscriber.IsObserverValid() ) 
			{
				inactive.Add(subscriber);
			}
			else
			{
				try
				{
					subscriber.Notify(sender);
				}
				catch
				{
					isInvoking = false;
					throw;
				}
			}
		}

		CleanInactive (inactive);
		isInvoking = false;
	}

	/// <summary>
	/// Removes by reference and logs the count even when it is zero.
	/// </summary>
	private void CleanInactive(List<SubscriberObserverInterface> inactive)
	{
		Debug.Log("[Subscription] removing " + inactive.Count + " inactive observers");

		for( var i = 0; i < inactive.Count; i++ ) 
		{
			subscribers.Remove(inactive[i]);
		}
	}
	
	private SubscriberObserver CreateSubscriberObserver (Component component, Action<SubscriptionAbstract> action)
	{
		return new SubscriberObserver (component, action);
	}
}
