// Stand-in for UnityScript.Lang.Array: UnityScript's growable JavaScript-style array of objects.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	[Serializable]
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		// An array of the given length, every element null.
		public Array(int length)
		{
			this.length = length;
		}

		public Array(IEnumerable items)
		{
			foreach (object item in items)
			{
				InnerList.Add(item);
			}
		}

		public static implicit operator Array(System.Array items)
		{
			return items == null ? null : new Array(items);
		}

		public int length
		{
			get
			{
				return InnerList.Count;
			}
			set
			{
				if (value < InnerList.Count)
				{
					InnerList.RemoveRange(value, InnerList.Count - value);
				}
				while (InnerList.Count < value)
				{
					InnerList.Add(null);
				}
			}
		}

		public object this[int index]
		{
			get
			{
				return InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		public void Add(object value)
		{
			InnerList.Add(value);
		}

		public int Push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		// Removes and returns the last element (null when empty).
		public object Pop()
		{
			if (InnerList.Count == 0)
			{
				return null;
			}
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}

		// Removes and returns the first element (null when empty).
		public object Shift()
		{
			if (InnerList.Count == 0)
			{
				return null;
			}
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		// Puts the values at the front, in the order given; returns the new length.
		public int Unshift(params object[] values)
		{
			InnerList.InsertRange(0, values);
			return InnerList.Count;
		}

		// Elements may be null (CollectionBase refuses them by default).
		protected override void OnValidate(object value)
		{
		}

		// A typed System.Array of the elements, e.g. ToBuiltin(typeof(int)) gives an int[].
		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
			{
				result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(InnerList[i], type), i);
			}
			return result;
		}
	}
}
