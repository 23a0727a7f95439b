/*
 * Collects small extension helpers: null-or-empty checks for strings, arrays and collections. It
 * also provides delegate calls that do nothing when the delegate is null, random picks from a list
 * using UnityEngine.Random, and string-to-enum conversion with a fallback value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace VALVAVEL.Utils
{
    public static class VALVAVEL_Extensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrEmpty(this string str)
        {
            return String.IsNullOrEmpty(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrEmpty<T>(this T[] arr)
        {
            return arr == null || arr.Length == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNullOrEmpty<T>(this ICollection<T> arr)
        {
            return arr == null || arr.Count == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeSafe(this Action action)
        {
            if (action != null) action();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeSafe<T>(this Action<T> action, T arg1)
        {
            if (action != null) action(arg1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeSafe<T, U>(this Action<T, U> action, T arg1, U arg2)
        {
            if (action != null) action(arg1, arg2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeSafe<T, U, I>(this Action<T, U, I> action, T arg1, U arg2, I arg3)
        {
            if (action != null) action(arg1, arg2, arg3);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetRandomElement<T>(this List<T> list)
        {
            // Random.Range with int arguments excludes the upper bound, so indexes run from 0 to
            // Count-1. On an empty list, Range(0, 0) gives 0 and the indexer throws.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T PopRandomElement<T>(this List<T> list)
        {
            T element = GetRandomElement(list);
            // Remove deletes the first element equal to the pick. With [5, 7, 5], picking the last
            // 5 removes index 0, but the list still loses one 5.
            list.Remove(element);
            return element;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TEnum ToEnum<TEnum>(this string strEnumValue, TEnum defaultValue)
        {
            // IsDefined with a string matches member names exactly and case-sensitively, so "red"
            // for a member Red, or a numeric string, returns defaultValue. A null string or a
            // non-enum TEnum makes it throw.
            if (!Enum.IsDefined(typeof(TEnum), strEnumValue))
            {
                return defaultValue;
            }

            return (TEnum)Enum.Parse(typeof(TEnum), strEnumValue);
        }
    }
}
