using System;
using System.Collections.Generic;

namespace No_Fuel
{
    public static class ExtensionMethods
    {
        public static void RemoveIf<T>(this List<T> list, Func<T, bool> predicate)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    // Stepping i back re-tests the item that shifted into this slot, so adjacent
                    // matches are all removed and survivors keep their order.
                    list.RemoveAt(i--);
                }
            }
        }
    }
}
