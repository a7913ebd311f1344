// Stand-in for UnityScript.Lang.UnityBuiltins: UnityScript's global functions parseInt and friends.
using System;
using System.Globalization;

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return int.Parse(value, CultureInfo.InvariantCulture);
		}
	}
}
