/*
 * Adds two IEnumerable extensions: an eager ForEach that runs an action on every element, and
 * Assemble, which joins strings with a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaFen.C4U
{
    internal static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (action == null) throw new ArgumentNullException("action");

            foreach (T element in source)
                action(element);
        }

        public static string Assemble(this IEnumerable<string> source, string seperator)
        {
            // Null input gives null, not an empty string.
            if (source == null) return null;

            var data = source.ToArray();

            var count = data.Count();
            if (count == 0)
                return string.Empty;

            if (count == 1)
                return data.First();

            // Aggregate folds left to right, so {"a","b","c"} with "," gives "a,b,c".
            return data.Aggregate<string>((a, n) => a + seperator + n);
        }
    }
}
