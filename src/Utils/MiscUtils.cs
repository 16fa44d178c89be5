/*
 * Console debugging helpers. IsPrimitive picks the value types that Dump prints directly, and the
 * dictionary Dump overloads print one "key: value" line per entry. IsDictionary tests an object's
 * runtime type name against the Dictionary and List prefixes.
 */
using System;
using System.Collections.Generic;

namespace NordaLix.Utils
{
    public static class MiscUtils
    {
        public static string DICTIONARY = "System.Collections.Generic.Dictionary";
        public static string LIST = "System.Collections.Generic.List";
        public static string HASHMAP = "NordaLix.Utils.HashMap";

        public static bool IsPrimitive(object o)
        {
            return o is string || o is int || o is long || o is bool || o is float || o is double;
        }

        public static void Dump(Object o)
        {
            // Any other type, and null, prints nothing.
            if (IsPrimitive(o))
            {
                Console.WriteLine(o);
            }
        }

        public static bool IsDictionary(Object o)
        {
            string name = o.GetType().ToString();
            // Generic type names continue with a backtick and arity, such as
            // "System.Collections.Generic.List`1[...]", so a prefix test matches every element
            // type. A null o throws from GetType.
            return (name.StartsWith(DICTIONARY)) || (name.StartsWith(LIST));
        }

        public static void Dump(Dictionary<string, Object> dictionary)
        {
            foreach (var entry in dictionary)
            {
                Console.WriteLine(entry.Key + ": " + entry.Value?.ToString());
            }
        }

        public static void Dump(Dictionary<string, string> dictionary)
        {
            foreach (var entry in dictionary)
            {
                Console.WriteLine(entry.Key + ": " + entry.Value);
            }
        }
    }
}
