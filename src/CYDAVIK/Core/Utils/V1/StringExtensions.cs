/*
 * Provides string slicing helpers used to pull values out of header text. Each returns an empty
 * string when its marker is missing.
 */
using System;

namespace CYDAVIK.Core.Utils.V1
{
	public static class StringExtensions
	{
		public static string After(this string value, string a)
		{
			// Uses the last match, so "a=b=c".After("=") gives "c".
			var posA = value.LastIndexOf(a);

			if (posA == -1)
			{
				return String.Empty;
			}

			var adjustedPosA = posA + a.Length;

			if (adjustedPosA >= value.Length)
			{
				return String.Empty;
			}

			return value.Substring(adjustedPosA);
		}

		public static string Between(this string value, string a, string b)
		{
			// Takes the text from the first a to the last b, so "[x][y]".Between("[", "]") gives
			// "x][y".
			var startIndex = value.IndexOf(a);
			var lastIndex = value.LastIndexOf(b);

			if (startIndex == -1)
			{
				return String.Empty;
			}

			if (lastIndex == -1)
			{
				return String.Empty;
			}

			var startIndexAdjusted = startIndex + a.Length;
			if (startIndexAdjusted >= lastIndex)
			{
				return String.Empty;
			}

			return value.Substring(startIndexAdjusted, lastIndex - startIndexAdjusted);
		}

		public static string Before(this string value, string a)
		{
			var posA = value.IndexOf(a);

			// Returns an empty string, not the whole string, when a is absent.
			if (posA == -1)
			{
				return String.Empty;
			}

			return value.Substring(0, posA);
		}
	}
}
