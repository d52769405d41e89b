// Stand-in for the Boo runtime that UnityScript-compiled code calls: dynamic addition, truth and coercion.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
		public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
		public static string op_Addition(object lhs, string rhs) { return lhs + rhs; }

		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string) return string.Concat(lhs, rhs);
			if (lhs is IConvertible && rhs is IConvertible)
			{
				if (lhs is double || rhs is double || lhs is float || rhs is float) return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
				return Convert.ToInt32(lhs) + Convert.ToInt32(rhs);
			}
			throw new InvalidOperationException("Cannot add " + lhs?.GetType() + " and " + rhs?.GetType());
		}

		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (value is IConvertible && value.GetType().IsPrimitive) return Convert.ToDouble(value) != 0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			MethodInfo cast = toType.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			if (cast != null) return cast.Invoke(null, new[] { value });
			if (value is IConvertible && toType.IsPrimitive) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot convert " + value.GetType() + " to " + toType);
		}
	}
}
