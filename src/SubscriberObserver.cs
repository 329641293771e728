/*
 * Pairs a callback with its owning component. The observer counts as valid only while that
 * component exists and its GameObject is active in the hierarchy.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

class SubscriberObserver : SubscriberObserverInterface
{
	public Component component;
	public Action<SubscriptionAbstract> action;

	public SubscriberObserver (Action<SubscriptionAbstract> action)
	{
		this.action = action;
		this.component = null;
	}

	public SubscriberObserver (Component component, Action<SubscriptionAbstract> action)
	{
		this.action = action;
		this.component = component;
	}

	public bool IsObserverValid()
	{
		// The Unity bool check also rejects destroyed components; an observer with no component is
		// never valid.
		if ( !component || (null == component) ) {
			return false;
		}

		return component.gameObject.activeInHierarchy;
	}

	public void Notify(SubscriptionAbstract sender)
	{
		action.Invoke (sender);
	}

	public Component GetComponent()
	{
		return this.component;
	}
}
