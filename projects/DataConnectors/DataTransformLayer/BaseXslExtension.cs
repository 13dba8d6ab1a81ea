using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
  /// <summary>
  /// Functions that stylesheets can call; Transform and Route must be set before use, as calls
  /// reach them directly.
  /// </summary>
  public class BaseXslExtension
  {
    #region Transform
    private Transform
     _transform;
    /// <summary>
    /// Transform file
    /// </summary>
    public Transform
      Transform
    {
      get { return _transform; }
      set { _transform = value; }
    }
    #endregion


    #region Route
    private Route
     _route;
    /// <summary>
    /// Route element
    /// </summary>
    public Route
      Route
    {
      get { return _route; }
      set { _route = value; }
    }
    #endregion

    /// <summary>
    /// Set up Route object DiscardTargetDataFile properties
    /// </summary>
    /// <param name="value"></param>
    public void SetDiscardTargetDataFile(bool value)
    {
      // Throws NullReferenceException when Route has not been set.
      Route.DiscardTargetDataFile = value;
    }

    /// <summary>
    /// Trigger DataTransform Exception
    /// </summary>
    /// <param name="reason"></param>
    public void ThrowDataTransformException(string reason)
    {
      throw new DataTransformException(reason);
    }

    /// <summary>
    /// Compare source and test string two strings
    /// </summary>
    /// <param name="source"></param>
    /// <param name="test"></param>
    /// <param name="caseSensitive">Whether case-sensitive strings</param>
    public bool IsStringEquals(string source, string test, bool caseSensitive)
    {
      if (caseSensitive)
        return source == test;

      // Null counts as empty here, yet the case-sensitive branch above compares nulls as they are.
      return (source ?? string.Empty).ToLower() == (test ?? string.Empty).ToLower();
    }

    /// <summary>
    /// Get current DateTime by smoe format
    /// </summary>
    /// <param name="format"></param>
    /// <returns></returns>
    public string GetDateTimeNow(string format)
    {
      // Uses local time and the current culture.
      return DateTime.Now.ToString(format);
    }

    /// <summary>
    /// Format xsl given a format time
    /// </summary>
    /// <param name="dateTime">Time to be formatted</param>
    /// <param name="format">Time format</param>
    /// <returns></returns>
    public string DateTimeFormat(string dateTime, string format)
    {
      // Parses with the current culture, so the same text can read differently on another machine;
      // bad input throws FormatException.
      return DateTime.Parse(dateTime).ToString(format);
    }

    /// <summary>
    /// Convert the expression to a Boolean
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public bool GetBoolean(string expression)
    {
      bool result;
      if (bool.TryParse(expression, out result))
      {
        return result;
      }
      // Accepts "true"/"false" in any case, otherwise a number where only 1 is true; "2" is false,
      // "yes" throws.
      return int.Parse(expression) == 1;
    }

    /// <summary>
    /// Will Boolean data type into an integer
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public int GetBooleanAsInteger(string expression)
    {
      if (string.IsNullOrEmpty(expression))
      {
        return 0;
      }
      // Empty gives 0; only "true"/"false" parse, and "1" throws FormatException.
      return bool.Parse(expression) ? 1 : 0;
    }

    /// <summary>
    /// Concatenate strings
    /// </summary>
    /// <param name="string1">String 1</param>
    /// <param name="string2">String 2</param>
    /// <returns></returns>
    public string StringCombine(string string1, string string2)
    {
      return string.Format("{0}{1}", string1, string2);
    }

    /// <summary>
    /// Concatenate strings
    /// </summary>
    /// <param name="string1">String 1</param>
    /// <param name="string2">String 2</param>
    /// <param name="string3">String 3</param>
    /// <returns></returns>
    public string StringCombine(string string1, string string2, string string3)
    {
      return string.Format("{0}{1}{2}", string1, string2, string3);
    }

    /// <summary>
    /// Delimited by string connector
    /// </summary>
    /// <param name="separator"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public string StringCombineWithSeparator(string separator, string[] args)
    {
      string result = string.Empty;
      if (args != null)
      {
        foreach (string arg in args)
        {
          // Empty items add no separator; ["a","","b"] with "," gives "a,b".
          if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(arg))
            result += separator;
          result += arg;
        }
      }
      return result;
    }

    /// <summary>
    /// String formatting
    /// </summary>
    /// <param name="format"></param>
    /// <param name="arg"></param>
    public string StringFormat(string format, string arg)
    {
      return string.Format(format, arg);
    }

    /// <summary>
    /// String formatting
    /// </summary>
    /// <param name="format"></param>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    /// <returns></returns>
    public string StringFormat(string format, string arg1, string arg2)
    {
      return string.Format(format, arg1, arg2);
    }

    /// <summary>
    /// According to the delimiter segmentation string, returns the specified location
    /// </summary>
    /// <param name="source">To segmentation string</param>
    /// <param name="separator">Delimiter</param>
    /// <param name="index">The array index position; empty substring together when segmentation string</param>
    /// <returns></returns>
    public string GetWord(string source, string separator, int index)
    {
      try
      {
        // Empty pieces are dropped before indexing: "a,,b" split on "," has "b" at index 1. Out of
        // range or null input gives an empty string.
        return source.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries)[index];
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Whether non-empty expression is
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public bool IsNotNullOrEmpty(string expression)
    {
      // Whitespace-only text counts as empty, unlike IsNullOrEmpty below.
      if (!string.IsNullOrEmpty(expression))
        expression = expression.Trim();
      return !string.IsNullOrEmpty(expression);
    }

    /// <summary>
    /// Empty string is a if expression
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public bool IsNullOrEmpty(string expression)
    {
      return string.IsNullOrEmpty(expression);
    }

    /// <summary>
    /// Determine expression is empty, return the specified default value
    /// </summary>
    /// <param name="testExpression"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public string IsNotNullOrEmptyUseDefault(string testExpression, string defaultValue)
    {
      return string.IsNullOrEmpty(testExpression) ? defaultValue : testExpression;
    }

    /// <summary>
    /// According to the separator to segment expression, because return to the specified index
    /// </summary>
    /// <param name="expression"></param>
    /// <param name="separator"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public string Split(string expression, string separator, int index)
    {
      // Like GetWord, but a bad index or null input throws instead of returning an empty string.
      return expression.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries)[index];
    }

    /// <summary>
    /// Remove the specified string whitespace
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public string Trim(string expression)
    {
      return (expression ?? string.Empty).Trim();
    }

    /// <summary>
    /// Converting string to lower case
    /// </summary>
    /// <param name="expression"></param>
    /// <returns></returns>
    public string ToLower(string expression)
    {
      return (expression ?? string.Empty).ToLower();
    }

    /// <summary>
    /// Implement Xpath statement to get the xml file path
    /// </summary>
    /// <param name="path"></param>
    /// <param name="xpath"></param>
    /// <returns></returns>
    public XPathNodeIterator LoadDocument(string path, string xpath)
    {
      return LoadDocument(path, xpath, true);
    }

    /// <summary>
    /// Implement Xpath statement to get the xml file path
    /// </summary>
    /// <param name="path"></param>
    /// <param name="xpath"></param>
    /// <param name="throwException"></param>
    /// <returns></returns>
    public XPathNodeIterator LoadDocument(string path, string xpath, bool throwException)
    {
      XmlDocument xdoc;
      XPathNodeIterator result;
      try
      {
        xdoc = new XmlDocument();
        // With no resolver, external DTDs and entities are not fetched while loading.
        xdoc.XmlResolver = null;
        xdoc.Load(path);
        result = xdoc.CreateNavigator().Select(xpath);
      }
      catch (Exception)
      {
        if (throwException)
          throw;
        // On failure returns an iterator over an empty document's root, so the stylesheet gets an
        // empty result instead of an error.
        result = new XmlDocument().CreateNavigator().Select("/");
      }
      return result;
    }

    /// <summary>
    /// Lives as long as this instance, so a value counts as used across every call made through it.
    /// </summary>
    List<string> valueUseTempTable = new List<string>();

    /// <summary>
    /// Whether key to use
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool IsValueNotUse(string tableName, string value)
    {
      if(string.IsNullOrEmpty(tableName))
        throw new ArgumentNullException("tableName");

      // Table and value share one key, so "a-b" + "c" and "a" + "b-c" both give "a-b-c" and
      // collide.
      string keyValue = string.Format("{0}-{1}", tableName, value);
      if (valueUseTempTable.Contains(keyValue))
        return false;

      // The first call for a key returns true and records it; later calls for that key return
      // false.
      valueUseTempTable.Add(keyValue);
      return true;
    }
  }
}
