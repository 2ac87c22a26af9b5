// Stand-in for Json.NET's list helpers AddDistinct / AddRangeDistinct (internal in the real
// Newtonsoft.Json package, which is used for everything else): a small own implementation written
// from the game's calls, made public in the same namespace.
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class CollectionDistinctExtensions
    {
        // Adds the value unless the list already holds an equal one; true when it was added.
        public static bool AddDistinct<T>(this IList<T> list, T value)
        {
            if (list.Contains(value))
            {
                return false;
            }
            list.Add(value);
            return true;
        }

        // True when every value was added.
        public static bool AddRangeDistinct<T>(this IList<T> list, IEnumerable<T> values)
        {
            var allAdded = true;
            foreach (var value in values)
            {
                if (!list.AddDistinct(value))
                {
                    allAdded = false;
                }
            }
            return allAdded;
        }
    }
}
