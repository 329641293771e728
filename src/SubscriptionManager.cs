/*
 * Routes messages between game parts by channel name. Subscribe stores a component's callback in
 * that channel's Subscribers list. Broadcast packs its arguments into a GenericSubscription and
 * passes it to every callback on the channel. Channel names are lowercased on every lookup, so
 * "Fire" and "fire" share one list. Unsubscribe without a channel removes the component from every
 * channel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class SubscriptionManager {
	private Dictionary<string, Subscribers> subscriptions = new Dictionary<string, Subscribers>();

	public SubscriptionManager() {
	}

	public void Subscribe ( string channel, Component component, Action<SubscriptionAbstract> action ) {
		Subscribers subscribers = GetSubscribers( channel, true );
		subscribers.Add( component, action );
	}

	public void Unsubscribe ( Component component ) {
		Subscribers[] list = subscriptions.Values.ToArray();
		for ( int i = 0; i < list.Length; i++ ) {
			list[i].Remove( component );
		}
	}

	public void Unsubscribe ( string channel, Component component ) {
		Subscribers subscribers = GetSubscribers( channel, false );
		if( subscribers == null ) return;
		subscribers.Remove( component );
  	}

	public void Broadcast ( string channel, object obj) {
		Broadcast( channel, null, null, obj );
	}

	public void Broadcast ( string channel, string message = null, Component component = null, object obj = null) {
		GenericSubscription sender = new GenericSubscription();
		sender.channel = channel;
		sender.message = message;
		sender.component = component;
		sender.SetData( obj );
		Broadcast( channel, sender );
	}

	public void Broadcast ( string channel, SubscriptionAbstract sender ) {
		// Uses autoCreate's default of true, so broadcasting on a channel nobody has joined
		// creates an empty entry instead of returning null.
		Subscribers subscribers = GetSubscribers( channel );
		subscribers.Invoke( sender );
	}

	private Subscribers GetSubscribers ( string channel, bool autoCreate = true) {
		channel = channel.ToLower();
		Subscribers subscribers;
		if( !subscriptions.TryGetValue( channel, out subscribers ) ) {
			if( !autoCreate ) return null;
			subscribers = new Subscribers();
			subscriptions.Add( channel, subscribers );
		}

		return subscribers;
	}

}
