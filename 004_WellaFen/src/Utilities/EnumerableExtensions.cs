using System;
using System.Collections.Generic;

namespace WellaFen.Utilities
{
    /// <summary>
    /// 集合的扩展方法
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each element of the source.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
                action(element);
        }
    }
}
