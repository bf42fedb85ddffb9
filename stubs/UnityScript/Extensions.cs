// Stands in for UnityScript.Lang.Extensions, the UnityScript runtime's helpers on built-in arrays.
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}
}
