/*
 * Parses text such as "(1.5,2,3)" into a Vector3 by dropping the first and last characters,
 * splitting on commas and reading the first three pieces as invariant-culture floats; any
 * unreadable piece yields (-1,-1,-1).
 */
using System.Globalization;
using UnityEngine;

public static class StringParser
{
    public static Vector3 StringToVector3(string sourceString)
    {
        // Drops one character from each end without checking what they are; a string shorter than
        // two characters throws.
        string substring = sourceString.Substring (1, sourceString.Length - 2);
        Vector3 result;

        // Fewer than three pieces makes a later index throw, and extra pieces are ignored.
        string[] vectorArray = substring.Split (',');
        string extractedString = vectorArray [0];
        float extractedFloat;

        bool canParse = float.TryParse (extractedString, NumberStyles.Float, CultureInfo.InvariantCulture, out extractedFloat);
        if (canParse) {
            result.x = extractedFloat;
        } else {
            return new Vector3 (-1f, -1f, -1f);
        }

        extractedString = vectorArray [1];
        canParse = float.TryParse (extractedString, NumberStyles.Float, CultureInfo.InvariantCulture, out extractedFloat);
        if (canParse) {
            result.y = extractedFloat;
        } else {
            return new Vector3 (-1f, -1f, -1f);
        }

        extractedString = vectorArray [2];
        canParse = float.TryParse (extractedString, NumberStyles.Float, CultureInfo.InvariantCulture, out extractedFloat);
        if (canParse) {
            result.z = extractedFloat;
        } else {
            return new Vector3 (-1f, -1f, -1f);
        }

        return result;
    }
}
