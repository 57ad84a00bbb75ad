using System;
using System.Collections.Generic;
using System.Linq;

namespace appupdatercommon.CoreLanguage.TypeExtensions
{
    /// <summary>
    /// Extensions of sequences.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Places a separator between each two items.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="items">The items.</param>
        /// <param name="separator">Placed between each two items.</param>
        /// <returns>The items with the separator between each two.</returns>
        public static IEnumerable<T> Intersperse<T>(this IEnumerable<T> items, T separator)
        {
            return items.SelectMany((item, index) => index == 0 ? new[] { item } : new[] { separator, item });
        }

        /// <summary>
        /// Joins the items into one string.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <returns>The items joined.</returns>
        public static String Concat(this IEnumerable<String> items)
        {
            return String.Concat(items);
        }
    }
}
