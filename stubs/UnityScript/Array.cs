// Stand-in for the UnityScript runtime: its dynamic Array.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();
		public void Push(object value) { items.Add(value); }
		public System.Array ToBuiltin(System.Type type)
		{
			System.Array a = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
			return a;
		}
	}
}
