using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BrideDex.Aura.Instruments.Extension
{
    public static class Enumerable
    {
        /// <summary>
        /// The index counts from 0 in enumeration order. Null arguments throw before any item is
        /// read.
        /// </summary>
        public static void Each<T>(this IEnumerable<T> enumerable, Action<T, int> action)
        {
            int index = 0;
            if (enumerable == null)
            {
                throw new ArgumentNullException(nameof(enumerable));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (var item in enumerable)
            {
                action(item, index++);
            }
        }

        public static void Each<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException(nameof(enumerable));
            }

            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            foreach (var item in enumerable)
            {
                action(item);
            }
        }

        /// <summary>
        /// Yields every descendant before the item itself, and the given items come last: for e =
        /// [A], f(A) = [B] and f(B) empty, the result is B, A. f must eventually return an empty
        /// sequence or enumeration never ends.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> e, Func<T, IEnumerable<T>> f)
        {
            return e.SelectMany(c => f(c).Flatten(f)).Concat(e);
        }
    }

    public static class Error
    {
        /// <summary>
        /// Walks from the outer exception inward. A null exception gives an empty string, and an
        /// exception never thrown has no stack trace, so its line is blank.
        /// </summary>
        public static string DetailFlatString(this Exception exception)
        {
            var response = new StringBuilder();
            for (var exp = exception; exp != null; exp = exp.InnerException)
            { 
                response.AppendLine(exp.Message);
                response.AppendLine(exp.StackTrace);
            }

            return response.ToString();
        }

        public static string FlatString(this Exception exception)
        {
            var response = new StringBuilder();
            for (var exp = exception; exp != null; exp = exp.InnerException)
            {
                response.AppendLine(exp.Message);
            }

            return response.ToString();
        }
    }
}
