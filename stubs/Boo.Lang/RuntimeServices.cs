// Stand-in for the Boo runtime of UnityScript (absent here): the truth of a value, as compiled UnityScript tests it.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>
		/// UnityScript's truth of a value: null and destroyed Unity objects are false, a bool is itself,
		/// a number is true when non-zero (NaN is false), a string when non-empty; anything else is true.
		/// </summary>
		public static bool ToBool(object value)
		{
			switch (value)
			{
				case null: return false;
				case UnityEngine.Object unityObject: return (bool)unityObject;
				case bool b: return b;
				case string s: return s.Length != 0;
				case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Decimal:
					double d = c.ToDouble(CultureInfo.InvariantCulture);
					return d != 0 && !double.IsNaN(d);
				default: return true;
			}
		}
	}
}
