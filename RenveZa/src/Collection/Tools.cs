/*
 * Turns an enum type into a list of name/value pairs, one Part for each value, for binding.
 */
using System;
using System.Collections;

namespace RenveZa.Collection
{
    public static class Tools
    {
        public static ArrayList EnumForBinding(Type enumType)
        {
            ArrayList container = new ArrayList();

            // Throws ArgumentException when enumType is not an enum type.
            Array all = Enum.GetValues(enumType);
            foreach (object item in all)
            {
                container.Add(new Part(Enum.GetName(enumType,item), item));
            }
            return container;
        }

    }
}
