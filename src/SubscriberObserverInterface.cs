/*
 * Observer contract: Notify receives the SubscriptionAbstract that raised the change, while
 * IsObserverValid and GetComponent expose whether the observer and its Unity Component still
 * exist; a destroyed Component compares equal to null in Unity.
 */
using UnityEngine;

public interface SubscriberObserverInterface
{
    /// <summary>
    /// Notifies the observer of the detected changes
    /// </summary>
    /// <param name="sender"></param>
    void Notify(SubscriptionAbstract sender);
    /// <summary>
    /// Checks if the observer will remain a valid observer... This is intended to keep memory cleaner by removing subscribers that are no longer valid.
    /// </summary>
    /// <returns></returns>
    bool IsObserverValid();
    /// <summary>
    /// Returns the component that is subscribed to the control.  This it the best parameter to check if it still exists. 
    /// </summary>
    /// <returns></returns>
    Component GetComponent();
}
