// Stands in for UnityScript.Lang.UnityBuiltins, the UnityScript global functions.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		// The whole-number part of the value, as UnityScript's parseInt gives it.
		public static int parseInt(float value)
		{
			return (int)value;
		}
	}
}
