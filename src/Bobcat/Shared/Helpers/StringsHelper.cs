/*
 * Formats a heading followed by items indented by two spaces. The dictionary form shows each pair
 * as "key -> value", so {a: b} under "Copying:" gives "Copying:" and then "  a -> b".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bobcat.Shared.Helpers
{
    internal static class StringsHelper
    {
        /// <summary>
        /// The summary, then one indented line per item.
        /// </summary>
        public static string GetList(string summary, IEnumerable<string> items)
        {
            // With no items, only the summary is returned.
            return string.Join(Environment.NewLine, new[] { summary }.Concat(items.Select(item => "  " + item)));
        }

        public static string GetList(string summary, IDictionary<string, string> items)
        {
            return GetList(summary, items.Select(kvp => $"{kvp.Key} -> {kvp.Value}"));
        }
    }
}
