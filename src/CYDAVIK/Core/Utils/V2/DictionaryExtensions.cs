/*
 * Provides dictionary helpers that change the given dictionary in place and return it, so calls
 * can be chained.
 */
using System.Collections.Generic;

namespace CYDAVIK.Core.Utils.V2
{
	public static class DictionaryExtensions
	{
		public static Dictionary<TKey, TValue> Combine<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> anotherDictionary)
		{
			// Existing keys win, so combining {a:1} with {a:2, b:3} leaves {a:1, b:3}.
			foreach (var kvp in anotherDictionary)
			{
				if (!dictionary.ContainsKey(kvp.Key))
					dictionary.Add(kvp.Key, kvp.Value);
			}

			return dictionary;
		}

		public static Dictionary<TKey, TValue> AddOverride<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			// The last write wins, the same as assigning through the indexer.
			if (dictionary.ContainsKey(key))
				dictionary[key] = value;
			else
				dictionary.Add (key, value);

			return dictionary;
		}
	}
}
