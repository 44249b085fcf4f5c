using UnityEngine;
using System;
using System.Text;

namespace PribeLor.SmartTvLobby.Gui{
/// <summary>
/// Stores arrays in PlayerPrefs as one string per key. Elements are joined by '|', and strings by
/// '\n' unless another separator is given. Readers split on the same character, so a value
/// containing it reads back as extra elements.
/// </summary>
public static class PlayerPrefsX
{
	/// <summary>
	/// Returns an array of bools from player preferences that were stored using SetBoolArray.
	/// </summary>
	/// <param name='key'>Key.</param>
	public static bool[] GetBoolArray (string key)
	{
		// Every stored element is converted, and one malformed element makes Convert throw instead
		// of being skipped.
		if (PlayerPrefs.HasKey (key)) {
			string[] values = PlayerPrefs.GetString (key).Split ('|');
			bool[] boolArray = new bool[values.Length];
			for (int i = 0; i < values.Length; i++) {
				boolArray [i] = Convert.ToBoolean (values [i]);
			}
			return boolArray;
		}
		// A missing key yields an empty array, never null.
		return new bool[0];
	}

	/// <summary>
	/// Returns an array of bools from player preferences that were stored using SetBoolArray and if none are found returns the defaultValue.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='defaultValue'></param>
	/// <param name='defaultSize'>Default size.</param>
	public static bool[] GetBoolArray (string key, bool defaultValue, int defaultSize)
	{
		// Defaults apply only when the key is missing; a stored array is returned as stored,
		// whatever its length compared to defaultSize.
		if (!PlayerPrefs.HasKey (key)) {
			bool[] boolArray = new bool[defaultSize];
			for (int b = 0; b < defaultSize; b++)
				boolArray [b] = defaultValue;
			return boolArray;     
		}
		return GetBoolArray (key);
	}

	/// <summary>
	/// Stores an array of bools into player preferences.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='boolArray'></param>
	public static bool SetBoolArray (string key, params bool[] boolArray)
	{
		// An empty array is refused and nothing is written, so the key keeps whatever it held
		// before.
		if (boolArray.Length == 0)
			return false;

		StringBuilder stringBuilder = new StringBuilder ();
		// A separator goes after every element but the last, so {true, false} becomes
		// "True|False".
		for (int i = 0; i < boolArray.Length - 1; i++)
			stringBuilder.Append (boolArray [i]).Append ('|'); 
		stringBuilder.Append (boolArray [boolArray.Length - 1]);

		// A write that throws is reported as false instead of propagating.
		try {
			PlayerPrefs.SetString (key, stringBuilder.ToString ());
		} catch (Exception) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns an array of ints from player preferences that were stored using SetIntArray.
	/// </summary>
	/// <param name='key'>Key.</param>
	public static int[] GetIntArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string[] values = PlayerPrefs.GetString (key).Split ('|');
			int[] intArray = new int[values.Length];
			for (int i = 0; i < values.Length; i++) {
				intArray [i] = Convert.ToInt32 (values [i]);
			}        
			return intArray;
		}
		return new int[0];
	}

	/// <summary>
	/// Returns an array of ints from player preferences that were stored using SetIntArray and if none are found returns the defaultValue.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='defaultValue'></param>
	/// <param name='defaultSize'>Default size.</param>
	public static int[] GetIntArray (string key, int defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey (key)) {
			int[] IntArray = new int[defaultSize];
			for (int b = 0; b < defaultSize; b++)
				IntArray [b] = defaultValue;
			return IntArray;     
		}
		return GetIntArray (key);
	}

	/// <summary>
	/// Stores an array of ints into player preferences.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='intArray'></param>
	public static bool SetIntArray (string key, params int[] intArray)
	{
		if (intArray.Length == 0)
			return false;

		StringBuilder stringBuilder = new StringBuilder ();
		// Example: {3, -1, 7} is stored as "3|-1|7".
		for (int i = 0; i < intArray.Length - 1; i++)
			stringBuilder.Append (intArray [i]).Append ('|'); 
		stringBuilder.Append (intArray [intArray.Length - 1]);

		try {
			PlayerPrefs.SetString (key, stringBuilder.ToString ());
		} catch (Exception) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns an array of floats from player preferences that were stored using SetFloatArray.
    /// </summary>
	/// <param name='key'></param>
	public static float[] GetFloatArray (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			string[] values = PlayerPrefs.GetString (key).Split ('|');
			float[] floatArray = new float[values.Length];
			for (int i = 0; i < values.Length; i++) {
				// Both the write through StringBuilder.Append and this parse use the current
				// culture's number format.
				floatArray [i] = Convert.ToSingle (values [i]);
			}      
			return floatArray;
		}
		return new float[0];
	}

	/// <summary>
	/// Reads a vector stored by SetVector3. A missing key or fewer than three floats gives
	/// Vector3.zero, and extra floats are ignored.
	/// </summary>
	public static Vector3 GetVector3(string key){
		float[] vec = GetFloatArray(key);
		if (vec.Length < 3) return Vector3.zero;
		return new Vector3(vec[0] , vec[1] , vec[2]);
	}

	/// <summary>
	/// Stored as "x|y|z" through SetFloatArray, so the empty-array and separator rules apply.
	/// </summary>
	public static bool SetVector3(string key ,Vector3 vector){
		return SetFloatArray(key , new float[]{vector.x , vector.y , vector.z});
	}

	/// <summary>
	/// Returns an array of floats from player preferences that were stored using SetFloatArray and if none are found returns the defaultValue.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='defaultValue'></param>
	/// <param name='defaultSize'>Default size.</param>
	public static float[] GetFloatArray (string key, float defaultValue, int defaultSize)
	{
		if (!PlayerPrefs.HasKey (key)) {
			float[] floatArray = new float[defaultSize];
			for (int b = 0; b < defaultSize; b++)
				floatArray [b] = defaultValue;
			return floatArray;     
		}
		return GetFloatArray (key);
	}

	/// <summary>
	/// Stores an array of floats into player preferences.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='floatArray'></param>
	public static bool SetFloatArray (string key, params float[] floatArray)
	{
		if (floatArray.Length == 0)
			return false;

		StringBuilder stringBuilder = new StringBuilder ();
		for (int i = 0; i < floatArray.Length - 1; i++)
			stringBuilder.Append (floatArray [i]).Append ('|'); 
		stringBuilder.Append (floatArray [floatArray.Length - 1]);

		try {
			PlayerPrefs.SetString (key, stringBuilder.ToString ());
		} catch (Exception) {
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// Read back with GetStringArray using the same separator.
	/// </summary>
	public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
            return false;

        try
        {
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The default separator '\n' matches GetStringArray(key).
    /// </summary>
    public static bool SetStringArray(string key, params string[] stringArray)
    {
        if (!SetStringArray(key, '\n', stringArray))
            return false;
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // An empty stored string splits into one empty element, not an empty array.
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

	/// <summary>
	/// Returns an array of strings from player preferences that were stored using SetStringArray.
	/// </summary>
	/// <param name='key'></param>
    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split('\n');
        }
		return new string[0];
	}

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        string[] stringArray = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
            stringArray[i] = defaultValue;
        return stringArray;
    }

	/// <summary>
	/// Returns an array of strings from player preferences that were stored using SetStringArray and if none are found returns the defaultValue.
	/// </summary>
	/// <param name='key'></param>
	/// <param name='defaultValue'></param>
	/// <param name='defaultSize'>Default size.</param>
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}

}
