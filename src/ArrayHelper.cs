/// <summary>
/// Linear-scan membership tests, and copies of char and int lists into new arrays of the same
/// length; each method walks its input once from index 0.
/// </summary>
public sealed class ArrayHelper
{
	public static bool Contains<T> (T needle, T[] hayStack)
	{
		for (int i = 0; i < hayStack.Length; i++)
		{
			// Calls Equals on each element, so a null element in a reference-type array throws.
			if (hayStack[i].Equals(needle))
				return true;
		}
		return false;
	}

	public static bool Contains(char needle, char[] hayStack)
	{
		for (int i = 0; i < hayStack.Length; i++)
		{
			if (hayStack[i] == needle)
				return true;
		}
		return false;
	}

	public static char[] ArrayListToCharArray (System.Collections.Generic.List<char> list)
	{
		char[] retData = new char[list.Count];
		for(int i = 0; i<retData.Length; ++i)
		{
			retData[i] = list[i];
		}
		return retData;
	}

	public static int[] ArrayListToIntArray (System.Collections.Generic.List<int> list)
	{
		int[] retData = new int[list.Count];
		for(int i = 0; i<retData.Length; ++i)
		{
			retData[i] = list[i];
		}
		return retData;
	}
}
