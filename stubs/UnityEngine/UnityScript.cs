// Stand-in for the UnityScript runtime (UnityScript.Lang): the dynamic Array, UnityRuntimeServices and UnityBuiltins
// that code converted from UnityScript calls.
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	/// <summary>UnityScript's growable list of objects.</summary>
	public class Array : ArrayList
	{
		public Array() { }
		public Array(params object[] items) { AddRange(items); }
		public int length => Count;
		public void Push(object value) => Add(value);
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) => obj is IEnumerable e ? e.GetEnumerator() : new[] { obj }.GetEnumerator();
		/// <summary>Writes a changed value-type element back to its collection; the game only passes references, so nothing to do.</summary>
		public static void Update(IEnumerator enumerator, object newValue) { }
	}

	public static class UnityBuiltins
	{
		/// <summary>UnityScript's parseInt: the integer part of a number written in the string.</summary>
		public static int parseInt(string value) => (int)double.Parse(value, CultureInfo.InvariantCulture);
	}
}
