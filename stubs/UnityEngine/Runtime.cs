// Stand-in for the two small runtime helpers that UnityScript-converted files call (not Unity's or Boo's own code).
using System;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static string op_Addition(string left, object right) => left + right;
		public static bool EqualityOperator(object left, object right) =>
			left is IConvertible && right is IConvertible && !(left is string) && !(right is string)
				? Convert.ToDouble(left) == Convert.ToDouble(right) : Equals(left, right);
		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
	}
}

namespace UnityScript.Lang {
	public static class Extensions {
		public static int get_length(Array array) => array.Length;
	}
}
