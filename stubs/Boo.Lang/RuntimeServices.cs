// Stand-in for Boo.Lang.Runtime.RuntimeServices: the late-bound (duck-typed) operations UnityScript compiles to.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The game coerces only values already of the type, or ones its own cast then rejects:
		// the value is handed back and the caller's cast decides.
		public static object Coerce(object value, Type toType)
		{
			return value;
		}

		public static object GetProperty(object target, string name)
		{
			if (target == null)
			{
				throw new NullReferenceException("Cannot read '" + name + "' of null.");
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo property = FindProperty(t, name);
				if (property != null && property.CanRead)
				{
					return property.GetValue(target, null);
				}
				FieldInfo field = t.GetField(name, InstanceMembers);
				if (field != null)
				{
					return field.GetValue(target);
				}
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		public static object SetProperty(object target, string name, object value)
		{
			if (target == null)
			{
				throw new NullReferenceException("Cannot set '" + name + "' of null.");
			}
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo property = FindProperty(t, name);
				if (property != null && property.CanWrite)
				{
					property.SetValue(target, value, null);
					return value;
				}
				FieldInfo field = t.GetField(name, InstanceMembers);
				if (field != null)
				{
					field.SetValue(target, value);
					return value;
				}
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		// Calls the instance method named so whose parameters take the arguments.
		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null)
			{
				throw new NullReferenceException("Cannot call '" + name + "' on null.");
			}
			foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (method.Name == name && !method.IsGenericMethodDefinition && Fits(method.GetParameters(), args))
				{
					return Call(method, target, args);
				}
			}
			throw new MissingMethodException(target.GetType().FullName, name);
		}

		public static int NormalizeArrayIndex(Array target, int index)
		{
			return index < 0 ? index + target.Length : index;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == rhs)
			{
				return true;
			}
			if (lhs == null)
			{
				return rhs.Equals(lhs);
			}
			// This stub compares with plain Equals, so numbers of different types, such as an int
			// 1 and a double 1.0, are unequal, unlike Boo, which compares numbers by value across
			// types.
			return lhs.Equals(rhs);
		}

		// The game's one late-bound operator: op_GreaterThan on two ints.
		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_GreaterThan" && lhs is int && rhs is int)
			{
				return (int)lhs > (int)rhs;
			}
			throw new InvalidOperationException("Operator " + operatorName + " cannot be applied to " + TypeName(lhs) + " and " + TypeName(rhs) + ".");
		}

		public static bool ToBool(object value)
		{
			// A null value throws here and a value that is not a bool fails the cast, unlike Boo,
			// whose ToBool gives false for null instead of throwing.
			return (bool)value;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		static bool Fits(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return false;
			}
			for (int i = 0; i < args.Length; i++)
			{
				if (!parameters[i].ParameterType.IsInstanceOfType(args[i]))
				{
					return false;
				}
			}
			return true;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			foreach (PropertyInfo property in type.GetProperties(InstanceMembers))
			{
				if (property.Name == name && property.GetIndexParameters().Length == 0)
				{
					return property;
				}
			}
			return null;
		}

		// Calls the method and lets the callee's own exception through, not the reflection wrapper.
		static object Call(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static string TypeName(object value)
		{
			return value == null ? "null" : value.GetType().FullName;
		}
	}
}
