/*
 * Turns JSON text into nested dictionaries, lists, strings, bools, nulls, longs and doubles by
 * recursive descent over one shared character index. Each reader takes that index by ref, consumes
 * exactly its own value and leaves the index on the first character after it, so the caller
 * carries on from there. ReadValue dispatches on the first non-white-space character, ReadObject
 * and ReadArray call back into it for each element, and every failure surfaces as a
 * FormatException naming the offending index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ZalreLia.Utilities
{
    /// <summary>
    /// Reads JSON text into plain values: an object becomes Dictionary&lt;string, object&gt;, an
    /// array List&lt;object&gt;, a string string, true and false bool, null null, and a number long
    /// when it is whole, double otherwise. Text that is not JSON throws FormatException.
    /// </summary>
    static class Json
    {
        /// <summary>
        /// The top-level value may be of any JSON kind, so the text null returns null and a bare
        /// scalar returns a boxed bool, long or double.
        /// </summary>
        public static object Deserialize(string json)
        {
            int index = 0;
            object value = ReadValue(json, ref index);

            // nothing but white space may follow the value
            SkipWhiteSpace(json, ref index);
            if (index < json.Length)
            {
                // For "{} x", ReadObject leaves the index at 2, the white space moves it to 3, and
                // the error reports index 3.
                throw Error(index);
            }
            return value;
        }

        /// <summary>
        /// Tries the three openers first, then the literals, and treats anything else as a number,
        /// so an empty or unknown token reaches ReadNumber, which throws at its start index.
        /// </summary>
        private static object ReadValue(string json, ref int index)
        {
            SkipWhiteSpace(json, ref index);
            if (index < json.Length)
            {
                switch (json[index])
                {
                    case '{':
                        return ReadObject(json, ref index);
                    case '[':
                        return ReadArray(json, ref index);
                    case '"':
                        return ReadString(json, ref index);
                }
            }
            // ReadWord matches a prefix only, so "truex" yields true here and the stray 'x' is
            // rejected by whichever caller examines the next character.
            if (ReadWord(json, ref index, "true"))
            {
                return true;
            }
            if (ReadWord(json, ref index, "false"))
            {
                return false;
            }
            if (ReadWord(json, ref index, "null"))
            {
                return null;
            }
            return ReadNumber(json, ref index);
        }

        /// <summary>
        /// Entered on '{' and returns with the index just past the matching '}'; a repeated key
        /// keeps its last value because of the indexer assignment.
        /// </summary>
        private static Dictionary<string, object> ReadObject(string json, ref int index)
        {
            var result = new Dictionary<string, object>();

            // step past '{' and check for an empty object
            index++;
            SkipWhiteSpace(json, ref index);
            if (index < json.Length && json[index] == '}')
            {
                index++;
                return result;
            }
            while (true)
            {
                SkipWhiteSpace(json, ref index);
                if (index >= json.Length || json[index] != '"')
                {
                    throw Error(index);
                }
                string key = ReadString(json, ref index);
                if (NextToken(json, ref index) != ':')
                {
                    // NextToken has already stepped past the bad character, hence index - 1: in
                    // {"a" 1} the '1' sits at index 5, and that is the index reported.
                    throw Error(index - 1);
                }
                result[key] = ReadValue(json, ref index);

                // Text that ends before a closer makes NextToken throw, so {"a": 1 fails at index
                // 7 instead of returning a partial dictionary.
                char separator = NextToken(json, ref index);
                if (separator == '}')
                {
                    return result;
                }
                if (separator != ',')
                {
                    throw Error(index - 1);
                }
            }
        }

        /// <summary>
        /// A trailing comma needs no special case: for [1,] the loop calls ReadValue at index 3,
        /// where ']' matches nothing and ReadNumber throws at 3.
        /// </summary>
        private static List<object> ReadArray(string json, ref int index)
        {
            var result = new List<object>();

            // step past '[' and check for an empty array
            index++;
            SkipWhiteSpace(json, ref index);
            if (index < json.Length && json[index] == ']')
            {
                index++;
                return result;
            }
            while (true)
            {
                result.Add(ReadValue(json, ref index));

                char separator = NextToken(json, ref index);
                if (separator == ']')
                {
                    return result;
                }
                if (separator != ',')
                {
                    throw Error(index - 1);
                }
            }
        }

        /// <summary>
        /// Entered on the opening quote and leaves the index after the closing one; any character
        /// other than a backslash or quote is copied unchanged.
        /// </summary>
        private static string ReadString(string json, ref int index)
        {
            var result = new StringBuilder();

            // step past the opening quote
            index++;
            while (true)
            {
                if (index >= json.Length)
                {
                    throw Error(index);
                }
                char currentChar = json[index++];
                if (currentChar == '"')
                {
                    return result.ToString();
                }
                if (currentChar != '\\')
                {
                    result.Append(currentChar);
                    continue;
                }

                if (index >= json.Length)
                {
                    throw Error(index);
                }
                char escapedChar = json[index++];
                switch (escapedChar)
                {
                    case '"':
                    case '\\':
                    case '/':
                        result.Append(escapedChar);
                        break;
                    case 'b':
                        result.Append('\b');
                        break;
                    case 'f':
                        result.Append('\f');
                        break;
                    case 'n':
                        result.Append('\n');
                        break;
                    case 'r':
                        result.Append('\r');
                        break;
                    case 't':
                        result.Append('\t');
                        break;
                    case 'u':
                        // four hex digits give one UTF-16 code unit
                        int codeUnit;
                        if (index + 4 > json.Length || !int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out codeUnit))
                        {
                            throw Error(index);
                        }
                        // A character outside the Basic Multilingual Plane arrives as two
                        // consecutive escapes, and appending each unit in turn rebuilds the
                        // surrogate pair.
                        result.Append((char)codeUnit);
                        index += 4;
                        break;
                    default:
                        // Points at the escape letter itself: in "\q" the q sits at index 2.
                        throw Error(index - 1);
                }
            }
        }

        /// <summary>
        /// Collects a greedy run of number characters without checking their order and lets the
        /// parsers judge it: "-12" becomes the long -12, while "2.5" and "1e3" contain '.' or 'e'
        /// and become the doubles 2.5 and 1000.0.
        /// </summary>
        private static object ReadNumber(string json, ref int index)
        {
            int start = index;
            while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0)
            {
                index++;
            }
            string number = json.Substring(start, index - start);

            long wholeNumber;
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out wholeNumber))
            {
                return wholeNumber;
            }
            // A whole number too large for long, such as 9223372036854775808, fails long.TryParse
            // and lands here as a double instead of throwing.
            double realNumber;
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out realNumber))
            {
                throw Error(start);
            }
            return realNumber;
        }

        /// <summary>
        /// Compares ordinally at the index; text shorter than the word compares unequal, so the
        /// index advances only on a full match.
        /// </summary>
        private static bool ReadWord(string json, ref int index, string word)
        {
            if (string.CompareOrdinal(json, index, word, 0, word.Length) != 0)
            {
                return false;
            }
            index += word.Length;
            return true;
        }

        // Returns the next character that is not white space and steps past it.
        private static char NextToken(string json, ref int index)
        {
            SkipWhiteSpace(json, ref index);
            if (index >= json.Length)
            {
                throw Error(index);
            }
            // The returned character is consumed, which is why callers report errors at index - 1.
            return json[index++];
        }

        /// <summary>
        /// char.IsWhiteSpace accepts any Unicode white space, a wider set than the space, tab,
        /// newline and carriage return that JSON defines.
        /// </summary>
        private static void SkipWhiteSpace(string json, ref int index)
        {
            while (index < json.Length && char.IsWhiteSpace(json[index]))
            {
                index++;
            }
        }

        /// <summary>
        /// Returned rather than thrown, so each call site writes throw Error(index) and visibly
        /// ends there.
        /// </summary>
        private static FormatException Error(int index)
        {
            return new FormatException("Invalid JSON at index " + index + ".");
        }
    }
}
