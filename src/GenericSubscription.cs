/// <summary>
/// A subscription whose payload is stored as a plain object.
/// </summary>
class GenericSubscription : Subscription<object>
{

}
