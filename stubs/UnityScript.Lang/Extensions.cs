// Stand-in for UnityScript.Lang.Extensions: the `length` property UnityScript gives arrays and strings.

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}

		public static int get_length(string s)
		{
			return s.Length;
		}
	}
}
