// Stand-in for the Boo runtime that UnityScript-compiled code calls: the truth of an untyped value.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool ToBool(object value)
		{
			if (value == null) return false;
			if (value is bool b) return b;
			if (value is string s) return s.Length > 0;
			if (value is IConvertible && value.GetType().IsPrimitive) return Convert.ToDouble(value) != 0;
			return true;
		}
	}
}
