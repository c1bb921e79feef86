/*
 * Helpers that return a GameObject's component, adding one when it has none, and that read a
 * dictionary as an expression, without an out variable.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
	public static T GetOrAddComponent<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}
		return component;
	}

	// 取不到时返回默认值
	public static TValue TryGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
	{
		TValue value;
		dic.TryGetValue(key, out value);
		return value;
	}
}
