/*
 * Returns every value of enum type T as a typed sequence via Enum.GetValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EnumUtil
{
	public static IEnumerable<T> GetValues<T>()
	{
		return Enum.GetValues(typeof(T)).Cast<T>();
	}
}
