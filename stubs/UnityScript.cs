// Part of the plain stand-in for the Unity engine: the UnityScript/Boo runtime members that converted scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // UnityScript array indexing: a negative index counts from the end.
        public static int NormalizeArrayIndex(System.Array target, int index)
        {
            return index < 0 ? index + target.Length : index;
        }

        // UnityScript's ==: same reference or both null, numbers of different boxed types by value,
        // arrays element by element, otherwise Equals (asked of the non-null side when one is null,
        // so types that treat themselves as equal to null are honoured).
        public static bool op_Equality(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null) return rhs.Equals(null);
            if (rhs == null) return lhs.Equals(null);

            TypeCode lc = Type.GetTypeCode(lhs.GetType()), rc = Type.GetTypeCode(rhs.GetType());
            if (IsNumeric(lc) && IsNumeric(rc))
            {
                if (IsFloating(lc) || IsFloating(rc))
                    return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
                return Convert.ToDecimal(lhs) == Convert.ToDecimal(rhs);
            }

            System.Array la = lhs as System.Array, ra = rhs as System.Array;
            if (la != null && ra != null)
            {
                if (la.Length != ra.Length) return false;
                for (int i = 0; i < la.Length; i++)
                    if (!op_Equality(la.GetValue(i), ra.GetValue(i))) return false;
                return true;
            }

            return lhs.Equals(rhs) || rhs.Equals(lhs);
        }

        static bool IsFloating(TypeCode c) { return c == TypeCode.Single || c == TypeCode.Double; }

        static bool IsNumeric(TypeCode c)
        {
            switch (c)
            {
                case TypeCode.SByte: case TypeCode.Byte:
                case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32:
                case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }
    }
}

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array: a growable list of objects.
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array() { }
        public Array(IEnumerable collection)
        {
            if (collection != null)
                foreach (object item in collection) items.Add(item);
        }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public int length { get { return items.Count; } }
        public int Count { get { return items.Count; } }

        public void Add(object value) { items.Add(value); }

        // Appends the value and returns the new length.
        public int Push(object value) { items.Add(value); return items.Count; }

        // A typed .NET array (e.g. doorScript[]) holding the same elements.
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
            return result;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
