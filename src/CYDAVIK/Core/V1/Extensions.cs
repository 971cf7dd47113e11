/*
 * Maps characters by index: each character found in old_chars becomes the character at the same
 * index in new_chars, e.g. old {'a','b'}, new {'x','y'} turns "abc" into "xyc".
 */
namespace CYDAVIK.Core.V1
{
	using System.Text;
	using UnityEngine;

	public static class Extensions
	{
		public static string Swap(this string s, char[] old_chars, char[] new_chars)
		{
			StringBuilder sb = new StringBuilder(s);
			Swap(sb, old_chars, new_chars);
			return sb.ToString();
		}

		public static void Swap(this StringBuilder b, char[] old_chars, char[] new_chars)
		{
			if (old_chars.Length != new_chars.Length)
			{
				Debug.LogError("Arrays must be of same size");
			}

			for (int j = 0; j < b.Length; j++)
			{
				// If old_chars repeats a character, its first index wins.
				int i = System.Array.IndexOf(old_chars, b[j]);
				if (i >= 0) b[j] = new_chars[i];
			}
		}
	}
}
