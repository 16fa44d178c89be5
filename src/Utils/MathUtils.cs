/*
 * Compares boxed numbers by value across numeric types, so values of differing CLR types, such as
 * parsed JSON numbers, can still match.
 */
using System;

namespace NordaLix.Utils
{
    public class MathUtils
    {
        public static int Compare (object o1, object o2)
        {
            return 0;
        }

        public static bool IsFloat (object o)
        {
            Type numberType = o.GetType ();
            return numberType == typeof(double) || numberType == typeof(Decimal) || numberType == typeof(float);
        }

        public static bool IsInteger (object o)
        {
            Type numberType = o.GetType ();
            return numberType == typeof(long) || numberType == typeof(int) || numberType == typeof(short) || numberType == typeof(byte)
                || numberType == typeof(ulong) || numberType == typeof(uint) || numberType == typeof(ushort);
        }

        public static bool IsLarge (object o)
        {
            if (o.GetType () == typeof(ulong)) {
                return ((ulong)o).CompareTo ((ulong)long.MaxValue) == 1;
            }
            return false;
        }

        /// <summary>
        /// Both arguments must be non-null, since the type checks call GetType. If either is a
        /// float type, both compare as double, so 1 equals 1.0. Integers compare as long, so int 5
        /// equals long 5. A ulong above long.MaxValue matches only an identical ulong.
        /// </summary>
        public static bool Equal (object o1, object o2)
        {
            if (IsFloat (o1) || IsFloat (o2)) {
                return Convert.ToDouble(o1).Equals (Convert.ToDouble(o2));
            } else if (IsInteger (o1) && IsInteger (o2)) {
                if(IsLarge(o1) && IsLarge(o2)) {
                    return o1.Equals (o2);
                }
                if(IsLarge(o1) || IsLarge(o2)) {
                    return false;
                }
                return Convert.ToInt64 (o1).Equals (Convert.ToInt64(o2));
            } else {
                return o1.Equals (o2);
            }
        }

        public static bool HasValue (double value)
        {
            // False for NaN and for positive or negative infinity.
            return !(double.IsNaN (value) || double.IsInfinity (value));
        }
    }
}
