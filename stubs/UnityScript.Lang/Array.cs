// Stand-in for UnityScript's runtime library (absent here): UnityScript's untyped dynamic Array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	/// <summary>A growable list of values of any type.</summary>
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length => items.Count;

		/// <summary>Appends the value at the end.</summary>
		public void Push(object value) => items.Add(value);

		public object this[int index] => items[index];
	}
}
