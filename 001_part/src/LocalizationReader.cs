/*
 * Two serializable data holders: one for a language's metadata, one pairing two string arrays.
 */
using System;
using UnityEngine;

//Class for holding language data retrieved from i.e. a file
[System.Serializable]
public class LocalizationInfo
{
    public string fileName;
    public string languageCode;
    public string version;
    public string name;
    public string changeLanguageQuestion;

    public LocalizationInfo()
    {
        // Every field starts as an empty string rather than null.
        fileName = String.Empty;
        languageCode = String.Empty;
        version = String.Empty;
        name = String.Empty;
        changeLanguageQuestion = String.Empty;
    }
}



[System.Serializable]
public class TwoStringArrays
{
	public string[] array1;
	public string[] array2;

	/// <summary>
	/// Stores the given array references, so later changes to either array show here.
	/// </summary>
	public TwoStringArrays(string[] arr1, string[] arr2)
	{
	    array1 = arr1;
	    array2 = arr2;
	}
}
