// Stand-in for UnityScript.Lang.UnityRuntimeServices: for-in enumeration and duck-typed calls of UnityScript.
using System;
using System.Collections;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		// for (x in obj): a list is walked by index so that Update can write a changed element back;
		// any other enumerable gives its own enumerator; a single object is enumerated as itself.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null)
			{
				return EmptyEnumerator;
			}
			IList list = obj as IList;
			if (list != null)
			{
				return new ListUpdateableEnumerator(list);
			}
			IEnumerator enumerator = obj as IEnumerator;
			if (enumerator != null)
			{
				return enumerator;
			}
			IEnumerable enumerable = obj as IEnumerable;
			if (enumerable != null)
			{
				return enumerable.GetEnumerator();
			}
			return new object[] { obj }.GetEnumerator();
		}

		// Called after the loop variable was changed. Only a value-type element is a copy that needs
		// writing back into the list; a reference-type element already is the changed object.
		public static void Update(IEnumerator e, object newValue)
		{
			ListUpdateableEnumerator list = e as ListUpdateableEnumerator;
			if (list != null && newValue is ValueType)
			{
				list.Update(newValue);
			}
		}

		// A duck-typed call from a script; an IEnumerator result of a call on a script
		// (scriptBaseType, i.e. MonoBehaviour) is started as a coroutine, as a direct call would be.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = RuntimeServices.Invoke(target, name, args);
			if (result is IEnumerator && scriptBaseType.IsInstanceOfType(target))
			{
				MethodInfo start = target.GetType().GetMethod("StartCoroutine", new Type[] { typeof(IEnumerator) });
				if (start != null)
				{
					return start.Invoke(target, new object[] { result });
				}
			}
			return result;
		}

		class ListUpdateableEnumerator : IEnumerator
		{
			IList list;
			int index = -1;

			public ListUpdateableEnumerator(IList list)
			{
				this.list = list;
			}

			public object Current
			{
				get
				{
					return list[index];
				}
			}

			public bool MoveNext()
			{
				index++;
				return index < list.Count;
			}

			public void Reset()
			{
				index = -1;
			}

			public void Update(object newValue)
			{
				list[index] = newValue;
			}
		}
	}
}
