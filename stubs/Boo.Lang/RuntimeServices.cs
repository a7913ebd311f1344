// Stand-in for Boo.Lang.Runtime.RuntimeServices: the late-bound (duck-typed) operations UnityScript compiles to.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
			{
				return value;
			}
			if (IsNumeric(value.GetType()) && (IsNumeric(toType) || toType == typeof(bool)))
			{
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			MethodInfo conversion = FindConversion(value.GetType(), value.GetType(), toType) ?? FindConversion(toType, value.GetType(), toType);
			if (conversion != null)
			{
				return Call(conversion, null, new object[] { value });
			}
			// No conversion applies: the value is handed back and the caller's cast decides.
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
					property.SetValue(target, Coerce(value, property.PropertyType), null);
					return value;
				}
				FieldInfo field = t.GetField(name, InstanceMembers);
				if (field != null)
				{
					field.SetValue(target, Coerce(value, field.FieldType));
					return value;
				}
			}
			throw new MissingMemberException(target.GetType().FullName, name);
		}

		public static object Invoke(object target, string name, object[] args)
		{
			if (target == null)
			{
				throw new NullReferenceException("Cannot call '" + name + "' on null.");
			}
			if (args == null)
			{
				args = new object[0];
			}
			MethodInfo best = Best(target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy), name, args);
			if (best == null)
			{
				throw new MissingMethodException(target.GetType().FullName, name);
			}
			ParameterInfo[] parameters = best.GetParameters();
			object[] actual = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				actual[i] = Coerce(args[i], parameters[i].ParameterType);
			}
			return Call(best, best.IsStatic ? null : target, actual);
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
			if (rhs == null)
			{
				return lhs.Equals(rhs);
			}
			if (IsNumeric(lhs.GetType()) && IsNumeric(rhs.GetType()))
			{
				return (bool)InvokeBinaryOperator("op_Equality", lhs, rhs);
			}
			return lhs.Equals(rhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (operatorName == "op_Addition" && (lhs is string || rhs is string))
			{
				return string.Concat(lhs, rhs);
			}
			if (lhs != null && rhs != null && IsNumeric(lhs.GetType()) && IsNumeric(rhs.GetType()))
			{
				return NumericOperator(operatorName, lhs, rhs);
			}
			object[] args = new object[] { lhs, rhs };
			foreach (object operand in args)
			{
				if (operand == null)
				{
					continue;
				}
				MethodInfo method = Best(operand.GetType().GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy), operatorName, args);
				if (method != null)
				{
					ParameterInfo[] parameters = method.GetParameters();
					return Call(method, null, new object[] { Coerce(lhs, parameters[0].ParameterType), Coerce(rhs, parameters[1].ParameterType) });
				}
			}
			if (operatorName == "op_Equality")
			{
				return EqualityOperator(lhs, rhs);
			}
			if (operatorName == "op_Inequality")
			{
				return !EqualityOperator(lhs, rhs);
			}
			throw new InvalidOperationException("Operator " + operatorName + " cannot be applied to " + TypeName(lhs) + " and " + TypeName(rhs) + ".");
		}

		public static bool ToBool(object value)
		{
			if (value == null)
			{
				return false;
			}
			if (value is bool)
			{
				return (bool)value;
			}
			if (IsNumeric(value.GetType()))
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			}
			MethodInfo conversion = FindConversion(value.GetType(), value.GetType(), typeof(bool));
			if (conversion != null)
			{
				return (bool)Call(conversion, null, new object[] { value });
			}
			return true;
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return lhs + rhs;
		}

		// Numeric promotion as in Boo: decimal, double, float, long, else int; comparisons give bool.
		static object NumericOperator(string operatorName, object lhs, object rhs)
		{
			Type type = PromotedType(lhs.GetType(), rhs.GetType());
			if (type == typeof(decimal))
			{
				decimal a = Convert.ToDecimal(lhs, CultureInfo.InvariantCulture);
				decimal b = Convert.ToDecimal(rhs, CultureInfo.InvariantCulture);
				switch (operatorName)
				{
					case "op_Addition": return a + b;
					case "op_Subtraction": return a - b;
					case "op_Multiply": return a * b;
					case "op_Division": return a / b;
					case "op_Modulus": return a % b;
				}
				return Compare(operatorName, a.CompareTo(b));
			}
			if (type == typeof(double) || type == typeof(float))
			{
				double a = Convert.ToDouble(lhs, CultureInfo.InvariantCulture);
				double b = Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
				double result;
				switch (operatorName)
				{
					case "op_Addition": result = a + b; break;
					case "op_Subtraction": result = a - b; break;
					case "op_Multiply": result = a * b; break;
					case "op_Division": result = a / b; break;
					case "op_Modulus": result = a % b; break;
					case "op_LessThan": return a < b;
					case "op_GreaterThan": return a > b;
					case "op_LessThanOrEqual": return a <= b;
					case "op_GreaterThanOrEqual": return a >= b;
					case "op_Equality": return a == b;
					case "op_Inequality": return a != b;
					default: throw new InvalidOperationException("Operator " + operatorName + " cannot be applied to numbers.");
				}
				return type == typeof(float) ? (object)(float)result : result;
			}
			long x = Convert.ToInt64(lhs, CultureInfo.InvariantCulture);
			long y = Convert.ToInt64(rhs, CultureInfo.InvariantCulture);
			long r;
			switch (operatorName)
			{
				case "op_Addition": r = x + y; break;
				case "op_Subtraction": r = x - y; break;
				case "op_Multiply": r = x * y; break;
				case "op_Division": r = x / y; break;
				case "op_Modulus": r = x % y; break;
				case "op_BitwiseAnd": r = x & y; break;
				case "op_BitwiseOr": r = x | y; break;
				case "op_ExclusiveOr": r = x ^ y; break;
				default: return Compare(operatorName, x.CompareTo(y));
			}
			return type == typeof(long) ? (object)r : (int)r;
		}

		static object Compare(string operatorName, int c)
		{
			switch (operatorName)
			{
				case "op_LessThan": return c < 0;
				case "op_GreaterThan": return c > 0;
				case "op_LessThanOrEqual": return c <= 0;
				case "op_GreaterThanOrEqual": return c >= 0;
				case "op_Equality": return c == 0;
				case "op_Inequality": return c != 0;
			}
			throw new InvalidOperationException("Operator " + operatorName + " cannot be applied to numbers.");
		}

		static Type PromotedType(Type a, Type b)
		{
			if (a == typeof(decimal) || b == typeof(decimal))
			{
				return typeof(decimal);
			}
			if (a == typeof(double) || b == typeof(double))
			{
				return typeof(double);
			}
			if (a == typeof(float) || b == typeof(float))
			{
				return typeof(float);
			}
			if (a == typeof(long) || b == typeof(long) || a == typeof(ulong) || b == typeof(ulong) || a == typeof(uint) || b == typeof(uint))
			{
				return typeof(long);
			}
			return typeof(int);
		}

		static bool IsNumeric(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !type.IsEnum;
			}
			return false;
		}

		// The overload named so whose parameters fit the arguments best (most exact types), or null.
		static MethodInfo Best(MethodInfo[] methods, string name, object[] args)
		{
			MethodInfo best = null;
			int bestScore = -1;
			foreach (MethodInfo method in methods)
			{
				if (method.Name != name || method.IsGenericMethodDefinition)
				{
					continue;
				}
				int score = Score(method.GetParameters(), args);
				if (score > bestScore)
				{
					best = method;
					bestScore = score;
				}
			}
			return best;
		}

		// -1 when the arguments do not fit the parameters, else the number of exact type matches.
		static int Score(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
			{
				return -1;
			}
			int score = 0;
			for (int i = 0; i < args.Length; i++)
			{
				Type p = parameters[i].ParameterType;
				if (args[i] == null)
				{
					if (p.IsValueType && Nullable.GetUnderlyingType(p) == null)
					{
						return -1;
					}
				}
				else if (args[i].GetType() == p)
				{
					score++;
				}
				else if (!p.IsInstanceOfType(args[i]) && !(IsNumeric(args[i].GetType()) && IsNumeric(p)) && FindConversion(args[i].GetType(), args[i].GetType(), p) == null && FindConversion(p, args[i].GetType(), p) == null)
				{
					return -1;
				}
			}
			return score;
		}

		static MethodInfo FindConversion(Type owner, Type from, Type to)
		{
			foreach (MethodInfo method in owner.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy))
			{
				if (method.Name == "op_Implicit" && method.ReturnType == to)
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(from))
					{
						return method;
					}
				}
			}
			return null;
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
