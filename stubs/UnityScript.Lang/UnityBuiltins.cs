// Stand-in for UnityScript's runtime library (absent here): the global functions of UnityScript.
// Declaring namespace UnityScript.Lang also declares namespace UnityScript, which scripts import.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		/// <summary>The whole part of the number, rounded toward zero: 359.9f gives 359, -2.5f gives -2.</summary>
		public static int parseInt(float value) => (int)value;

		/// <summary>
		/// The integer at the start of the text, as JavaScript reads it: leading white space and a sign
		/// are allowed and reading stops at the first non-digit, so "12abc" gives 12. Text without
		/// leading digits (or null) gives 0; a number beyond the int range throws OverflowException.
		/// </summary>
		public static int parseInt(string value)
		{
			string s = value ?? "";
			int at = 0;
			while (at < s.Length && char.IsWhiteSpace(s[at]))
				at++;
			int start = at;
			if (at < s.Length && (s[at] == '+' || s[at] == '-'))
				at++;
			int digits = at;
			while (at < s.Length && s[at] >= '0' && s[at] <= '9')
				at++;
			if (at == digits)
				return 0;
			return int.Parse(s.AsSpan(start, at - start), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
		}
	}
}
