/*
 * Marks methods as native callbacks; the constructor ignores the given type.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}
