/*
 * String helpers for finding characters, splitting, case-insensitive matching and parsing. The
 * lang-dictionary pair writes and reads alternating language-name and number tokens, and the
 * int-list pair does the same for plain numbers, each merge using the separator its parser splits
 * on by default. The TryParse extensions leave the ref result untouched on failure. ParseBool,
 * ParseEnum and GetPositiveIntsFromSequence build on them by seeding that result with a default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class StringTools
{
   #region setups
   /// <summary>
   /// Char.IsLetter counts any Unicode letter; returns -1 when no letter is found or the string is
   /// empty.
   /// </summary>
   public static int FindFirstLetterIndex(string inputLine)
   {
      for (int i = 0; i < inputLine.Length; i++)
      {
         if (Char.IsLetter(inputLine[i]))
            return i;
      }
      return -1;
   }


   /// <summary>
   /// Only space and tab are skipped, so a newline counts as the first symbol; -1 when the string
   /// is empty or holds only spaces and tabs.
   /// </summary>
   public static int FindFirstNonEmptySymbolIndex(string inputLine)
   {
      for (int i = 0; i < inputLine.Length; i++)
      {
         if (inputLine[i] != ' ' && inputLine[i] != '\t')
         {
            return i;
         }
      }
      return -1;
   }


   public static bool CaseInsensitiveContains(string source, string toCheck)
   {
      // A null on either side gives false; an empty toCheck gives true, because IndexOf of an
      // empty string returns 0.
      return ((source != null && toCheck != null) && source.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0);
   }


   public static string[] SplitIntoWords(string inputString)
   {
      return inputString.Split(new char[] { ' ', '\r', '\n', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
   }
   #endregion

   #region parsing strings for special usage
   /// <summary>
   /// Reads tokens as language, number, language, number. Example with T bool and "en_1_fr_0": en
   /// becomes pending, 1 stores en true, then fr and 0 store fr false. A number with no pending
   /// language is skipped. An unknown name leaves the pending language in place, so "en_xx_1" still
   /// stores en 1. A T other than bool or int adds nothing.
   /// </summary>
   public static Dictionary<MageAppUILang, T> ParseStringIntoLangDictionary<T>(string stringToParse, char[] separators)
   {
      Dictionary<MageAppUILang, T> result = new Dictionary<MageAppUILang, T>();

      if (string.IsNullOrEmpty(stringToParse))
         return result;

      string[] elements = stringToParse.Split(separators, StringSplitOptions.RemoveEmptyEntries);

      bool isLanguagePart = false;
      MageAppUILang currLang = MageAppUILang.none;

      for (int i = 0; i < elements.Length; i++)
      {
         int number;
         if (int.TryParse(elements[i], out number))
         {
            if (!isLanguagePart)
               continue;

            isLanguagePart = false;

            try
            {
               int tempNum = Convert.ToInt32(elements[i]);

               if (typeof(T) == typeof(bool))
               {
                  // A repeated language makes Add throw, and the empty catch keeps the first
                  // value.
                  result.Add(currLang, (T)(object)(tempNum != 0));
               }
               else if (typeof(T) == typeof(int))
               {
                  result.Add(currLang, (T)(object)tempNum);
               }
            }
            catch
            { }
         }
         else
         {
            try
            {
               // Enum.Parse is case-sensitive here; a name it rejects is dropped by the empty
               // catch.
               currLang = (MageAppUILang)Enum.Parse(typeof(MageAppUILang), elements[i]);
               isLanguagePart = true;
            }
            catch
            { }
         }
      }

      return result;
   }


   public static Dictionary<MageAppUILang, T> ParseStringIntoLangDictionary<T>(string stringToParse, char separator = '_')
   {
      return ParseStringIntoLangDictionary<T>(stringToParse, new char[] { separator });
   }


   /// <summary>
   /// Example: en 1 and fr 0 give "en_1_fr_0"; the trailing separator the loop leaves is trimmed
   /// below, and an empty dictionary gives an empty string.
   /// </summary>
   public static string MergeLangDictionaryIntoString<T>(Dictionary<MageAppUILang, T> dictToMerge, string separator = "_")
   {
      string result = string.Empty;

      foreach (var keyval in dictToMerge)
      {
         // Bools are written as 1 or 0, the numbers the parser above reads; other values with ToString.
         object value = keyval.Value is bool flag ? (flag ? 1 : 0) : (object)keyval.Value;
         result += (EnumTools.GetName<MageAppUILang>(keyval.Key) + separator + value + separator);
      }

      RemoveSymbolIfStringEndsWithIt(ref result, separator);

      return result;
   }


   /// <summary>
   /// Tokens that don't parse as int are dropped; signed values such as -3 are kept.
   /// </summary>
   public static List<int> ParseStringIntoIntList(string stringToParse, char[] separators)
   {
      if (string.IsNullOrEmpty(stringToParse))
         return new List<int>();

      List<int> result = new List<int>();

      string[] elements = stringToParse.Split(separators, StringSplitOptions.RemoveEmptyEntries);

      foreach (var elem in elements)
      {
         int number;
         if (int.TryParse(elem, out number))
         {
            result.Add(number);
         }
      }

      return result;
   }


   public static List<int> ParseStringIntoIntList(string stringToParse, char separator = '_')
   {
      return ParseStringIntoIntList(stringToParse, new char[] { separator });
   }


   /// <summary>
   /// Example: [1, 2, 3] gives "1_2_3" once the trailing separator is trimmed.
   /// </summary>
   public static string MergeIntListIntoString(List<int> listToMerge, string separator = "_")
   {
      string result = string.Empty;

      foreach (var itm in listToMerge)
      {
         result += (itm.ToString() + separator);
      }

      RemoveSymbolIfStringEndsWithIt(ref result, separator);

      return result;
   }


   /// <summary>
   /// Removes one trailing occurrence only; an empty symbol matches and removes nothing.
   /// </summary>
   static void RemoveSymbolIfStringEndsWithIt(ref string inputString, string symbol)
   {
      if (inputString.EndsWith(symbol))
      {
         inputString = inputString.Substring(0, inputString.Length - symbol.Length);
      }
   }


   /// <summary>
   /// Returns -1 for a null or empty list or word, otherwise the first index equal to word under
   /// rule, which ignores case by default.
   /// </summary>
   public static int FindStringIndexInList(List<string> list, string word, StringComparison rule = StringComparison.OrdinalIgnoreCase)
   {
      if (list == null ||
          list.Count == 0 ||
          string.IsNullOrEmpty(word))
         return -1;

      return list.FindIndex(x => { return x.Equals(word, rule); });
   }
   #endregion

   #region Extension methods  
   public static string[] SplitWithoutEmptyEntries(this string inputString, char[] separators)
   {
      return inputString.Split(separators, StringSplitOptions.RemoveEmptyEntries);
   }


   public static string[] SplitWithoutEmptyEntries(this string inputString, char separator)
   {
      return inputString.SplitWithoutEmptyEntries(new char[] { separator });
   }


   public static bool CaseInsensitiveEquals(this string source, string toCheck)
   {
      return (source.Equals(toCheck, StringComparison.OrdinalIgnoreCase));
   }


   /// <summary>
   /// Enum.Parse also accepts numeric strings and comma-separated names; on any failure result
   /// keeps the value the caller set.
   /// </summary>
   static bool TryParseEnum<T>(this string source, ref T result, bool logResult = false)
   {
      try
      {
         result = (T)Enum.Parse(typeof(T), source);
         return true;
      }
      catch
      {
         if (logResult)
            Debug.Log("TryParseEnum says: FAILED for value " + source + ". At " + Time.time);
         return false;
      }
   }


   public static bool TryParseInt(this string source, ref int result, bool logResult = false)
   {
      int catchedResult = -1;
      if (int.TryParse(source, out catchedResult))
      {
         result = catchedResult;
         return true;
      }

      if (logResult)
         Debug.Log("TryParseInt says: FAILED for value " + source + ". At " + Time.time);
      return false;
   }


   /// <summary>
   /// Unparseable parts are skipped, so "3_x_5" gives [3, 5] and true; result is replaced only when
   /// at least one number parsed.
   /// </summary>
   public static bool TryParseIntSequence(this string source, char separator, ref List<int> result, bool logResult = false)
   {
      string[] parts = source.SplitWithoutEmptyEntries(separator);
      List<int> parsedNumbers = new List<int>();

      foreach (var part in parts)
      {
         int catchedResult = -1;
         if (part.TryParseInt(ref catchedResult))
         {
            parsedNumbers.Add(catchedResult);
         }
      }

      if (parsedNumbers.Count > 0)
      {
         result = new List<int>(parsedNumbers);
         return true;
      }

      if (logResult)
         Debug.Log("TryParseIntSequence says: FAILED for value " + source + "' with separator '" + separator + "'. At " + Time.time);
      return false;
   }


   /// <summary>
   /// Accepts true or false in any case, or the numbers 1 and 0; any other number, such as 2, fails
   /// and leaves result unchanged.
   /// </summary>
   static bool TryParseBool(this string source, ref bool result, bool logResult = false)
   {
      if (source.Equals("true", StringComparison.OrdinalIgnoreCase))
      {
         result = true;
         return true;
      }

      if (source.Equals("false", StringComparison.OrdinalIgnoreCase))
      {
         result = false;
         return true;
      }

      int catchedResult = -1;

      if (source.TryParseInt(ref catchedResult))
      {
         if (catchedResult == 1)
         {
            result = true;
            return true;
         }

         if (catchedResult == 0)
         {
            result = false;
            return true;
         }
      }

      if (logResult)
         Debug.Log("TryParseBool says: FAILED for value " + source + ". At " + Time.time);
      return false;
   }


   /// <summary>
   /// Empty input, or text TryParseBool rejects, returns defaultValue.
   /// </summary>
   public static bool ParseBool(string source, bool defaultValue)
   {
      if (string.IsNullOrEmpty(source))
      {
         return defaultValue;
      }

      bool result = defaultValue;
      source.TryParseBool(ref result);

      return result;
   }


   public static T ParseEnum<T>(string source, T defaultValue)
   {
      if (string.IsNullOrEmpty(source))
      {
         return defaultValue;
      }

      T result = defaultValue;
      source.TryParseEnum(ref result);

      return result;
   }


   /// <summary>
   /// Fills an array of numberOfElements with defaultValue, then packs positive numbers from the
   /// sequence in order from the start. Zero, negatives and numbers beyond the array length are
   /// dropped. Example: "4_0_-2_7" with 3 elements and default -1 gives [4, 7, -1]. Fewer than one
   /// element returns null.
   /// </summary>
   public static int[] GetPositiveIntsFromSequence(string source, char separator, int numberOfElements, int defaultValue = -1)
   {
      if (numberOfElements < 1)
         return null;

      int[] result = new int[numberOfElements];

      for (int i = 0; i < numberOfElements; i++)
      {
         result[i] = defaultValue;
      }

      if (!string.IsNullOrEmpty(source))
      {
         List<int> preResult = new List<int>();
         source.TryParseIntSequence(separator, ref preResult);

         int idx = 0;
         foreach (var item in preResult)
         {
            if (item > 0)
            {
               result[idx] = item;
               idx++;
               if (idx >= numberOfElements)
                  break;
            }
         }
      }

      return result;
   }
   #endregion
}
