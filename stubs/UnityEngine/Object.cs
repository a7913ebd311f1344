// Stand-in for UnityEngine.Object: the base of every engine object; == null and false once destroyed,
// Instantiate (clones a whole GameObject tree, references inside it point at the clones) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return id;
		}

		public override string ToString()
		{
			// Unity writes the type's full name with its namespace, such as
			// "(UnityEngine.GameObject)"; this stub writes only the short type name.
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return id;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			Host.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
				return;
			}
			Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, new Pose(position, rotation));
		}

		class Pose
		{
			public Vector3 position;
			public Quaternion rotation;

			public Pose(Vector3 p, Quaternion r)
			{
				position = p;
				rotation = r;
			}
		}

		static Object Clone(Object original, Pose pose)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component is copied shallowly by
				// MemberwiseClone here, so its reference fields point at the same instances as the
				// original's. Unity's Instantiate gives such a copy its own serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
				if (!(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (pose != null)
			{
				root.transform.localPosition = pose.position;
				root.transform.localRotation = pose.rotation;
			}
			else
			{
				root.transform.localPosition = source.transform.position;
				root.transform.localRotation = source.transform.rotation;
			}
			Host.Activate(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.selfActive = source.selfActive;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = copy.AttachComponent(c.GetType());
				// A clone keeps the original's enabled switch (it is not a field CopyFields copies).
				if (c is Behaviour && !((Behaviour)c).enabled) ((Behaviour)n).enabled = false;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.SetParentLocal(ct);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!engineType && ((!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) || f.IsNotSerialized)) continue;
					object value = f.GetValue(from);
					if (value == null || ReferenceEquals(value, to)) { f.SetValue(to, value); continue; }
					object copy;
					if (CopyValue(value, map, engineType, out copy)) f.SetValue(to, copy);
				}
			}
		}

		// Copies a field value for a clone: engine objects are remapped into the new tree, arrays, lists and
		// serializable classes are copied; a game script's field of a type the engine does not serialize
		// keeps the value its constructor gave it.
		static bool CopyValue(object value, Dictionary<object, object> map, bool engineType, out object copy)
		{
			copy = value;
			if (value == null) return true;
			object mapped;
			// Each array, list or class copied below is recorded in the map, so two fields that
			// pointed at one instance end up sharing one copy. Unity's serializer, for fields
			// without SerializeReference, gives each field its own copy.
			if (map.TryGetValue(value, out mapped)) { copy = mapped; return true; }
			if (value is Object) return true;
			Type t = value.GetType();
			// Any struct is copied as it stands here. Unity serializes a script's field of a
			// custom struct only when that struct is marked Serializable, so in Unity an unmarked
			// struct keeps the value the clone's constructor gave it.
			if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return true;
			if (value is Delegate || value is Type) return engineType;
			if (t.IsArray)
			{
				System.Array a = (System.Array)value;
				System.Array n = System.Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = n;
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (CopyValue(a.GetValue(i), map, engineType, out e)) n.SetValue(e, i);
				}
				copy = n;
				return true;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || (engineType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))))
			{
				object n = Activator.CreateInstance(t);
				map[value] = n;
				if (n is IDictionary)
				{
					foreach (DictionaryEntry e in (IDictionary)value)
					{
						object v;
						CopyValue(e.Value, map, engineType, out v);
						((IDictionary)n)[e.Key] = v;
					}
				}
				else
				{
					foreach (object e in (IList)value)
					{
						object v;
						CopyValue(e, map, engineType, out v);
						((IList)n).Add(v);
					}
				}
				copy = n;
				return true;
			}
			if (engineType && t.Assembly == typeof(Object).Assembly)
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				map[value] = n;
				CopyFields(value, n, map);
				copy = n;
				return true;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(t);
				map[value] = n;
				CopyFields(value, n, map);
				copy = n;
				return true;
			}
			return engineType;
		}
	}
}
