/*
 * Checks the event manager's static subscribe, broadcast and unsubscribe calls. Channels match
 * regardless of letter case, and listeners are removed by their transform. Listeners on destroyed
 * or inactive objects stop hearing, and a listener that throws stays subscribed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventBusTests : WorldTest
{
    [Fact]
    public void BroadcastReachesSubscribersOfTheLowercasedChannelUntilUnsubscribed()
    {
        Engine.Build(() => new GameObject("EventManager").AddComponent<EventManager>());
        GameObject listener = new GameObject("Listener");
        var heard = new List<SubscriptionAbstract>();
        EventManager.Subscribe("Item.Unlock", listener.transform, heard.Add);

        // Subscribed as "Item.Unlock" but broadcast as "ITEM.unlock", so the match ignores case.
        // The delivered subscription keeps the broadcast's spelling, along with the message and
        // the data 42.
        EventManager.Broadcast("ITEM.unlock", "hello", listener.transform, 42);
        Assert.Single(heard);
        Assert.Equal("ITEM.unlock", heard[0].channel);
        Assert.Equal("hello", heard[0].message);
        Assert.Equal(42, heard[0].GetData<int>());

        EventManager.Broadcast("other", "x");
        Assert.Single(heard);

        // Removal goes by the listener's transform, so every subscription made with it stops.
        EventManager.Unsubscribe(listener.transform);
        EventManager.Broadcast("item.unlock", "again");
        Assert.Single(heard);
    }

    [Fact]
    public void ObserversOfDestroyedOrInactiveComponentsAreDropped()
    {
        Engine.Build(() => new GameObject("EventManager").AddComponent<EventManager>());
        GameObject gone = new GameObject("Gone"), hidden = new GameObject("Hidden");
        int goneCount = 0, hiddenCount = 0;
        EventManager.Subscribe("tick", gone.transform, s => goneCount++);
        EventManager.Subscribe("tick", hidden.transform, s => hiddenCount++);

        Object.Destroy(gone);
        hidden.SetActive(false);
        // Unity destroys objects at the end of a frame, so a frame must pass before a broadcast
        // can see the object gone.
        Engine.Frame();
        EventManager.Broadcast("tick");
        hidden.SetActive(true);
        // The hidden listener stays dropped after it is reactivated.
        EventManager.Broadcast("tick");

        Assert.Equal(0, goneCount);
        Assert.Equal(0, hiddenCount);
    }

    [Fact]
    public void ASubscriberThatThrowsLeavesTheChannelHeardByLaterBroadcasts()
    {
        Engine.Build(() => new GameObject("EventManager").AddComponent<EventManager>());
        GameObject listener = new GameObject("Listener");
        int heard = 0;
        EventManager.Subscribe("tick", listener.transform, s => { if (++heard == 1) throw new System.InvalidOperationException("first tick"); });

        // The exception reaches the broadcaster, yet the second broadcast calls the same listener
        // again, bringing the count to 2.
        Assert.Throws<System.InvalidOperationException>(() => EventManager.Broadcast("tick"));
        EventManager.Broadcast("tick");

        Assert.Equal(2, heard);
    }
}
