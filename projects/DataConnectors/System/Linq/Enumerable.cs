/*
 * Supplies a small set of LINQ-like helpers in the System.Linq namespace, called as ordinary
 * static methods rather than as extension methods. Each one enumerates its source immediately.
 * Select, Where and Cast build and return a new List instead of deferring work.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace System.Linq
{
	public static class Enumerable
	{
		public static List<TResult> Select<TSource, TResult>(IEnumerable<TSource> source, Func<TSource, TResult> selector)
		{
			List<TResult> result = new List<TResult>();
			foreach (TSource item in source)
			{
				result.Add(selector.Invoke(item));
			}
			return result;
		}

		public static int Count<TSource>(IEnumerable<TSource> source)
		{
			// Copies the whole sequence just to count it, so a source of a million items allocates
			// a list of a million items.
			return new List<TSource>(source).Count;
		}

		public static TSource First<TSource>(IEnumerable<TSource> source)
		{
			foreach (TSource item in source)
			{
				return item;
			}

			// An empty source throws here, whereas FirstOrDefault returns default(TSource).
			throw new InvalidOperationException();
		}

		public static TSource FirstOrDefault<TSource>(IEnumerable<TSource> source)
		{
			foreach (TSource item in source)
			{
				return item;
			}

			return default(TSource);
		}

		public static TSource FirstOrDefault<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			foreach (TSource item in source)
			{
				if (predicate(item))
					return item;
			}

			return default(TSource);
		}

		public static List<TResult> Cast<TResult>(IEnumerable source)
		{
			List<TResult> result = new List<TResult>();
			foreach (TResult item in source)
			{
				// The foreach cast throws InvalidCastException on an element of the wrong type,
				// and this check throws the same exception for a null element.
				if (item == null)
					throw new InvalidCastException();

				result.Add(item);
			}
			return result;
		}

		public static List<TSource> Where<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
		{
			List<TSource> result = new List<TSource>();
			foreach (TSource item in source)
			{
				if (predicate(item))
					result.Add(item);
			}
			return result;
		}

		public static TSource Aggregate<TSource>(IEnumerable<TSource> source, Func<TSource, TSource, TSource> func)
		{
			TSource result = default(TSource);
			bool started = false;

			foreach (TSource item in source)
			{
				// A null running result is replaced by the next item, so nulls restart
				// accumulation: for strings [null, "a", "b"] with concatenation, the result is
				// "ab". An empty source returns default.
				if (!started || result == null)
				{
					result = item;
					started = true;
				}
				else
					result = func(result, item);
			}

			return result;
		}

    public static bool Any<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
    {
      foreach (TSource item in source)
      {
        if (predicate(item))
          return true;
      }

      return false;
    }

    public static TSource Last<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
    {
      TSource result = default(TSource);

      foreach (TSource item in source)
      {
        // Each match overwrites the result, so the last matching item wins; when nothing matches,
        // default is returned instead of an exception.
        if (predicate(item))
          result = item;
      }

      return result;
    }
	}
	
}
