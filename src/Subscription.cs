/*
 * Stores one payload; both accessors convert through Convert.ChangeType and throw when it cannot
 * convert the value.
 */
using System;

public class Subscription<DataType> : SubscriptionAbstract where DataType : class
{
	private DataType data;

	public Subscription()
	{
		
	}

	public override T GetData<T> ()
	{
		return (T)Convert.ChangeType (data, typeof(T));
	}

	public override void SetData<T> (T data)
	{
		this.data = (DataType)Convert.ChangeType (data, typeof(DataType));
	}
}
