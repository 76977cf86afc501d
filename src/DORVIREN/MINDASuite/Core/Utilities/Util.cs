using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DORVIREN.MINDASuite.Core.Utilities
{
	public static class Util
	{
		/// <summary>
		/// The later of two dates, the one that has a value, or null when neither has.
		/// </summary>
		public static DateTime? NullableDateTimeMax(DateTime? a, DateTime? b)
		{
			if (a == null)
				return b;
			if (b == null)
				return a;
			return a.Value > b.Value ? a : b;
		}

		/// <summary>
		/// Consecutive chunks of size items in order, each a list, so a chunk can be read more
		/// than once.
		/// </summary>
		public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int size)
		{
			var batch = new List<T>(size);
			foreach (var item in source)
			{
				batch.Add(item);
				if (batch.Count == size)
				{
					yield return batch;
					batch = new List<T>(size);
				}
			}
			if (batch.Count > 0)
				yield return batch;
		}

		/// <summary>
		/// The field's [Description] text, else its name.
		/// </summary>
		public static string Description(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			if (field != null)
			{
				var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
				if (attribute != null)
					return attribute.Description;
			}
			return value.ToString();
		}

		/// <summary>
		/// Wraps the wordNumber-th word (from 1) in before and after; shorter or empty text comes
		/// back unchanged.
		/// </summary>
		public static string StyleWord(this string text, string before, string after, int wordNumber)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			var words = text.Split(' ');
			if (wordNumber < 1 || wordNumber > words.Length)
				return text;
			words[wordNumber - 1] = before + words[wordNumber - 1] + after;
			return string.Join(" ", words);
		}
	}
}
