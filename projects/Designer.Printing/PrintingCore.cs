/*
 * Expands template text by handling the tags that a SimpleParser reports through its TagProcessing
 * event. The constructor wires parser_TagProcessing to the parser, and Parse passes text to it.
 * Callers fill Collections before parsing. Tags then read the current record of a collection,
 * chosen by "collectionname" or else the last one added. They also move its cursor, and push a
 * child collection for a createcollection block that is removed at its close tag. Listing and
 * include tags load template files from TemplatesDir, cache them by path and parse them through
 * the same parser, so nested tags share the collection stack, the stored name/value pairs and the
 * progress settings.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Globalization;
using System.Collections.Generic;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.Designer.Printing
{
    public class PrintingCore
    {
        #region CONSTANTS
        /// <summary>
        /// Appended by Tag_ListCollection and Tag_Include when the template name has no extension:
        /// "row" becomes "row.dat", while "row.txt" is used as given.
        /// </summary>
        const string TEMPLATE_FILENAME_EXTENSION = ".dat";
        #endregion

        #region PRIVATE MEMBERS
        /// <summary>
        /// Base directory combined with every template name; while it is empty, Path.Combine
        /// returns the name unchanged, so it is resolved against the working directory.
        /// </summary>
        string templatesDir = string.Empty;
        SimpleParser parser;
        /// <summary>
        /// Stack of collections. The last entry is the default for every tag whose collectionname
        /// matches nothing, createcollection pushes onto it and its close tag removes from it.
        /// </summary>
        System.Collections.Generic.List<BasicCollection> collections;
        /// <summary>
        /// Template text keyed by the full file path. Entries are never removed, so a file edited
        /// on disk after its first read is not reloaded by this instance.
        /// </summary>
        Hashtable templates;
        /// <summary>
        /// The collection whose iteration by listcollection raises CollectionProgress; set by the
        /// report tag and compared by reference.
        /// </summary>
        BasicCollection reportedCollection;
        /// <summary>
        /// Name/value store written by setvalue and read by getvalue, collectioniteminfo and the
        /// formatting code; DateTimeFormat, CurrencyFormat, DoubleFormat, Boolean.True and
        /// Boolean.False here change how values are printed.
        /// </summary>
        Hashtable values;

        /// <summary>
        /// Passed as reportText to CollectionProgress; replaced or cleared by every report tag.
        /// </summary>
        string reportMessage = string.Empty;
        /// <summary>
        /// While true, parser_TagProcessing expands nothing; kept in step with the parser's own
        /// flag by the Cancelled property.
        /// </summary>
        bool cancelled = false;
        #endregion

        #region PUBLIC MEMBERS
        /// <summary>
        /// Raised by listcollection once per item of the reported collection, after that item's
        /// template text has been parsed, with the zero-based position and the item count.
        /// </summary>
        public delegate void OnCollectionProgress(object sender, string reportText, int actualItem, int totalItems);
        public event OnCollectionProgress CollectionProgress;
        #endregion

        #region CONTRUCTORS AND DESTRUCTOR
        /// <summary>
        /// Subscribing here routes every parse on this instance, including the nested ones started
        /// by listcollection and include, through parser_TagProcessing.
        /// </summary>
        public PrintingCore()
        {
            parser = new SimpleParser();
            parser.TagProcessing += new Quaretix.ValleTra.Designer.Printing.SimpleParser.OnTagProcessing(parser_TagProcessing);
            collections = new List<BasicCollection>();
            templates = new Hashtable();
            values = new Hashtable();
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Returns the live list, not a copy. Callers add the top-level collection before parsing,
        /// because GetCollection and most tags throw while it is empty.
        /// </summary>
        public System.Collections.Generic.List<BasicCollection> Collections
        {
            get
            {
                return collections;
            }
        }

        public string TemplatesDir
        {
            get
            {
                return templatesDir;
            }
            set
            {
                templatesDir = value;
            }
        }

        /// <summary>
        /// Called by the parser for each tag. tagResult replaces the tag in the output, and
        /// processChildTags decides whether the enclosed content is expanded. putCloseTag stays
        /// true only for createcollection and unrecognised tags, and createcollection needs its
        /// closing call (isEndClosedTag set) to pop the collection it pushed.
        /// </summary>
        void parser_TagProcessing(object sender, string tagName, Hashtable parameters, bool isEndClosedTag, bool notFlag, out bool handled, out string tagResult, out bool processChildTags, out bool putCloseTag)
        {
            // A cancelled run expands nothing more.
            if (cancelled)
            {
                // A cancelled run reports the tag as unhandled and skips its content, so the
                // remaining text adds no further expansion.
                processChildTags = false;
                putCloseTag = false;
                handled = false;
                tagResult = string.Empty;
                return;
            }

            // Defaults for opening tags; each case below clears putCloseTag or changes
            // processChildTags as needed.
            processChildTags = true;
            putCloseTag = true;			

			// Opening tags. Most produce text directly; the comparison and emptiness tags produce
			// nothing and only decide whether their content is kept.
			if (!isEndClosedTag)
			{
				switch (tagName)
				{
					case "br":
					{
						handled = true;
						putCloseTag = false;
						tagResult = "<br/>"; 
					}
						break;
					case "add":
					{
						handled = true;
						tagResult = Tag_Add(parameters);
						putCloseTag = false;					
					}
						break; 
					// Comparison tags output nothing and gate their content. With x=1 and y=2,
					// equal gives false so the content is skipped, and notFlag turns that into
					// true so it is kept.
					case "equal":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_Equal(parameters);
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
						tagResult = string.Empty;
					}
						break;
					case "less":
					{
						handled = true;
						putCloseTag = false;						
						processChildTags = Tag_Less(parameters);
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
						tagResult = string.Empty;
					}
						break;
					case "lessequal":
					{
						handled = true;
						putCloseTag = false;						
						processChildTags = Tag_LessEqual(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					case "higher":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_Higher(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					case "higherequal":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_HigherEqual(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					// Parity gate on "value"; a non-numeric value is neither odd nor even, so both
					// tags skip their content unless notFlag is set.
					case "odd":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_Odd(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					case "even":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_Even(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					// Tag_GetObject may return null (unknown property) or empty text, both of
					// which print nothing.
					case "getobject":
					{
						handled = true;
						object o = Tag_GetObject(parameters);
						tagResult = (o != null ? o.ToString() : string.Empty);
						putCloseTag = false;
                        // Prefix and postfix are added only around a non-empty value. A value "5"
                        // with prefix "(" and postfix ")" gives "(5)", while an empty value gives
                        // no text at all, brackets included.
                        if (tagResult != string.Empty)
                        {
                            if (parameters.ContainsKey("prefix"))
                                tagResult = parameters["prefix"].ToString() + tagResult;
                            if (parameters.ContainsKey("postfix"))
                                tagResult = tagResult + parameters["postfix"].ToString();
                        }
					}
						break;
					// putCloseTag stays true here, so the matching close tag reaches the else
					// branch and removes the collection this tag pushed.
					case "createcollection":
					{
						handled = true;
						tagResult = Tag_CreateCollection(parameters);
					}
						break;
					// The cursor tags next, prev, first and last only move the chosen collection
					// and print nothing.
					case "next":
					{
						handled = true;
						tagResult = Tag_Next(parameters);
						putCloseTag = false;
					}
						break;
					case "prev":
					{
						handled = true;
						tagResult = Tag_Prev(parameters);
						putCloseTag = false;
					}
						break;
					case "first":
					{
						handled = true;
						tagResult = Tag_First(parameters);
						putCloseTag = false;
					}
						break;
					case "last":
					{
						handled = true;
						tagResult = Tag_Last(parameters);
						putCloseTag = false;
					}
						break;
					// Repeats a template file once per item; see Tag_ListCollection.
					case "listcollection":
					{
						handled = true;
						tagResult = Tag_ListCollection(parameters);
						putCloseTag = false;
					}
						break;
					case "include":
					{
						handled = true;
						tagResult = Tag_Include(parameters);
						putCloseTag = false;
					}
						break;
					case "rowscount":
					{
						handled = true;
						tagResult = Tag_RowsCount(parameters);
						putCloseTag = false;
					}
						break;
					case "decline":
					{
						handled = true;
						tagResult = Tag_Decline(parameters);
						putCloseTag = false;
					}
						break;
					case "isobjectempty":
					{
						handled = true;
						putCloseTag = false;
						processChildTags = Tag_IsObjectEmpty(parameters);
						tagResult = string.Empty;
                        if (notFlag)
                            processChildTags = !processChildTags;  // reverse operation
					}
						break;
					// Selects the collection whose listing raises progress events; prints nothing.
					case "report":
					{
						handled = true;
						Tag_Report(parameters);
						tagResult = string.Empty;
						putCloseTag = false;
					}
						break;
					case "nbsp":
					{
						handled = true;
						tagResult = "&nbsp;";
						putCloseTag = false;
					}
						break;
					case "write":
					{
						handled = true;
						tagResult = Tag_Write(parameters);
						putCloseTag = false;
					}
						break;
					case "setvalue":
					{
						handled = true;
						tagResult = string.Empty;
						Tag_SetValue(parameters);
						putCloseTag = false;
					}
						break;
					case "getvalue":
					{
						handled = true;
						tagResult = Tag_GetValue(parameters);
						putCloseTag = false;
					}
						break;
					case "showcomponents":
					{
						handled = true;
						tagResult = Tag_ShowComponents(parameters);
						putCloseTag = false;
					}
						break;
					case "casevalue":
					{
						handled = true;
						tagResult = Tag_CaseValue(parameters);
						putCloseTag = false;
					}
						break;
					case "collectioniteminfo":
					{
						handled = true;
						tagResult = Tag_CollectionItemInfo(parameters);
						putCloseTag = false;
					}
						break;
					// Unrecognised tags are left unhandled for the parser to deal with.
					default:
					{
						handled = false;
						tagResult = string.Empty;
					}
						break;
				}
			}
			else
			{
				// Closing tags: only createcollection has work to do here.
				switch (tagName)
				{
					case "createcollection":
					{
						handled = true;
						// Without a collectionname parameter GetCollection returns the last
						// collection, which is the one the matching opening tag pushed, as long as
						// the block's content left the stack balanced.
						tagResult = Tag_DeleteCollection(parameters);
					}
						break;
					default:
					{
						handled = false;
						tagResult = string.Empty;
					}
						break;
				}
			}
        }

        /// <summary>
        /// Public entry point, also called recursively by listcollection and include; every nested
        /// call shares this instance's collections, values and report settings.
        /// </summary>
        public string Parse(string expression)
        {
            return parser.Parse(expression);
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Finds the first collection, in list order, whose Tag matches "collectionname" ignoring
        /// case. With null parameters, no such key or no match it returns the last collection, so
        /// the result is never null. For collections [orders, items tagged "items"], "ITEMS" picks
        /// items and "x" picks items as the last entry. Throws when the list is empty.
        /// </summary>
        private BasicCollection GetCollection(Hashtable parameters)
        {
            if (collections.Count == 0)
                throw new Exception("No any collection available!");

            BasicCollection result = null;
            if (parameters != null)
            {
                if (parameters.ContainsKey("collectionname"))
                {
                    foreach (BasicCollection col in collections)
                    {
                        if (col.Tag != null && string.Compare(col.Tag.ToString(), parameters["collectionname"].ToString(), true) == 0)
                        {
                            result = col;
                            break;
                        }
                    }
                }
            }

            if (result == null)
                result = collections[collections.Count - 1];

            return result;
        }

        /// <summary>
        /// Sums every parameter value that parses as an en-US float, whatever its key, and silently
        /// skips the rest. With a="1,000.5", b="2" and c="x" the result is "1002.5"; with no
        /// numeric values it is "0".
        /// </summary>
        private string Tag_Add(Hashtable parameters)
        {
            float result = 0.0F;

            foreach (string key in parameters.Keys)
            {
                float x = 0.0F;
                if (float.TryParse(Convert.ToString(parameters[key], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out x))
                    result += x;
            }
            return result.ToString(CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Compares numerically when both x and y parse as en-US floats, otherwise by a
        /// case-insensitive culture string comparison. So x="10", y="9" gives false numerically,
        /// while x="10", y="abc" falls back to text. Throws when x or y is missing.
        /// </summary>
        private bool Tag_Less(Hashtable parameters)
        {
            if (parameters.ContainsKey("x") && parameters.ContainsKey("y"))
            {
                float px, py;
                if (float.TryParse(Convert.ToString(parameters["x"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out px))
                {
                    if (float.TryParse(Convert.ToString(parameters["y"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out py))
                        return (px < py);
                }

                return string.Compare(parameters["x"].ToString(), parameters["y"].ToString(), true) < 0;
            }
            else
                throw new Exception("Tag_Less - No all parameters!");
        }

        /// <summary>
        /// Same scheme as Tag_Less with &lt;=; "b" and "B" compare equal as text, so this gives
        /// true.
        /// </summary>
        private bool Tag_LessEqual(Hashtable parameters)
        {
            if (parameters.ContainsKey("x") && parameters.ContainsKey("y"))
            {
                float px, py;
                if (float.TryParse(Convert.ToString(parameters["x"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out px))
                {
                    if (float.TryParse(Convert.ToString(parameters["y"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out py))
                        return (px <= py);
                }

                return (string.Compare(parameters["x"].ToString(), parameters["y"].ToString(), true) <= 0);
            }
            else
                throw new Exception("Tag_LessEqual - No all parameters!");
        }

        /// <summary>
        /// Numeric equality first, so "1.0" equals "1". Otherwise case-insensitive text, so "ABC"
        /// equals "abc". Throws when x or y is missing.
        /// </summary>
        private bool Tag_Equal(Hashtable parameters)
        {
            if (parameters.ContainsKey("x") && parameters.ContainsKey("y"))
            {
                float px, py;
                if (float.TryParse(Convert.ToString(parameters["x"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out px))
                {
                    if (float.TryParse(Convert.ToString(parameters["y"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out py))
                        return (px == py);
                }
                return (string.Compare(parameters["x"].ToString(), parameters["y"].ToString(), true) == 0);
            }
            else
                throw new Exception("Tag_Equal - No all parameters!");
        }

        /// <summary>
        /// Same scheme as Tag_Less with &gt;.
        /// </summary>
        private bool Tag_Higher(Hashtable parameters)
        {
            if (parameters.ContainsKey("x") && parameters.ContainsKey("y"))
            {
                float px, py;
                if (float.TryParse(Convert.ToString(parameters["x"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out px))
                {
                    if (float.TryParse(Convert.ToString(parameters["y"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out py))
                        return (px > py);
                }

                return (string.Compare(parameters["x"].ToString(), parameters["y"].ToString(), true) > 0);
            }
            else
                throw new Exception("Tag_Higher - No all parameters!");
        }

        /// <summary>
        /// Same scheme as Tag_Less with &gt;=.
        /// </summary>
        private bool Tag_HigherEqual(Hashtable parameters)
        {
            if (parameters.ContainsKey("x") && parameters.ContainsKey("y"))
            {
                float px, py;
                if (float.TryParse(Convert.ToString(parameters["x"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out px))
                {
                    if (float.TryParse(Convert.ToString(parameters["y"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out py))
                        return (px >= py);
                }

                return (string.Compare(parameters["x"].ToString(), parameters["y"].ToString(), true) >= 0);
            }
            else
                throw new Exception("Tag_HigherEqual - No all parameters!");
        }
       
        /// <summary>
        /// Uses the float remainder, so 3 and 2.5 count as odd (remainder 1 and 0.5). A non-numeric
        /// value gives false. Throws when value is missing.
        /// </summary>
        private bool Tag_Odd(Hashtable parameters)
        {
            if (parameters.ContainsKey("value"))
            {
                float x;
                if (float.TryParse(Convert.ToString(parameters["value"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out x))
                    return ((x % 2) != 0);
                else
                    return false;
            }
            else
                throw new Exception("Tag_Odd - No all parameters!");
        }

        /// <summary>
        /// 4 is even, 2.5 is not. A non-numeric value gives false here as well, so such a value
        /// passes neither parity test.
        /// </summary>
        private bool Tag_Even(Hashtable parameters)
        {
            if (parameters.ContainsKey("value"))
            {
                float x;
                if (float.TryParse(Convert.ToString(parameters["value"], CultureInfo.GetCultureInfo("en-US")), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.GetCultureInfo("en-US"), out x))
                    return ((x % 2) == 0);
                else
                    return false;
            }
            else
                throw new Exception("Tag_Even - No all parameters!");
        }

        private object Tag_GetObject(Hashtable parameters)
        {
            if (collections.Count == 0)
                throw new Exception("No any collection available!");

            BasicCollection col = GetCollection(parameters);

            try
            {
                double x;

                if (string.Compare(parameters["name"].ToString(), "@@row", true) == 0)
                {
                    if (!parameters.ContainsKey("offset"))
                        return col.RecNo;
                    else
                    {
                        if (double.TryParse(parameters["offset"].ToString(), out x))
                            return col.RecNo + x;
                        else
                            return col.RecNo;
                    }
                }
                else
                {
                    if (col.RecNo < 0 || col.RecNo >= col.Count)
                        return string.Empty;

                    object obj = col[col.RecNo];
                    if (obj == null)
                        return string.Empty;

                    // An explicit format overrides the stored formats. A DateTime.MinValue prints
                    // as empty. Integer types go through Int64 and float or double through Double.
                    // For bool, "yes;no" picks the first text for true and the second for false.
                    // Any other type ignores the format.
                    if (parameters.ContainsKey("format"))
                    {
                        obj = ((BaseBusinessObject)obj).GetValue(parameters["name"].ToString());
                        if (obj == null)
                            return string.Empty;

                        if (obj.GetType() == typeof(DateTime))
                        {
                            DateTime d = (DateTime)obj;
                            if (d == DateTime.MinValue)
                                return string.Empty;
                            else
                                return ((DateTime)obj).ToString(parameters["format"].ToString());
                        }
                        else if (obj.GetType() == typeof(short) || obj.GetType() == typeof(int) || obj.GetType() == typeof(long))
                        {
                            return Convert.ToInt64(obj).ToString(parameters["format"].ToString());
                        }
                        else if (obj.GetType() == typeof(float) || obj.GetType() == typeof(double))
                        {
                            return Convert.ToDouble(obj).ToString(parameters["format"].ToString());
                        }
                        else if (obj.GetType() == typeof(bool))
                        {
                            string[] s = parameters["format"].ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            // With fewer than two non-empty parts, such as "yes" alone, the bool
                            // prints as "True" or "False".
                            if (s.Length >= 2)
                                return ((bool)obj ? s[0] : s[1]);
                            else
                                return ((bool)obj).ToString(CultureInfo.GetCultureInfo("en-US"));
                        }
                        else
                            return obj.ToString();
                    }
                    else
                    {
                        // Without a format, the stored value settings decide the text through
                        // FormatObject.
                        obj = ((BaseBusinessObject)obj).GetValue(parameters["name"].ToString());
                        if (obj == null)
                            return string.Empty;

                        return FormatObject(obj);
                    }
                }
            }
            catch (EPropertyNotFound)
            {
                return null;
            }
        }
		
		/// <summary>
		/// Formats a non-null value using the stored settings. DateTime uses DateTimeFormat, and
		/// DateTime.MinValue prints as empty only when that format is set; without it the date goes
		/// to the final ToString. Integers are printed plainly. float and double use CurrencyFormat
		/// when set. bool uses Boolean.True or Boolean.False when set, else "True" or "False".
		/// </summary>
		private string FormatObject(object o)
		{
			if ((o.GetType() == typeof(DateTime)) && values.ContainsKey("DateTimeFormat"))
			{
				DateTime d = (DateTime)o;
				if (d == DateTime.MinValue)
					return string.Empty;
				else
					return ((DateTime)o).ToString(values["DateTimeFormat"].ToString());
			}
			else if (o.GetType() == typeof(short) || o.GetType() == typeof(int) || o.GetType() == typeof(long))
			{
				return o.ToString();
			}
			else if ((o.GetType() == typeof(float) || o.GetType() == typeof(double)) && values.ContainsKey("CurrencyFormat"))
			{
				return Convert.ToDouble(o).ToString(values["CurrencyFormat"].ToString());
			}
			else if (o.GetType() == typeof(bool))
			{
				if ((bool)o)
				{
					if (values.ContainsKey("Boolean.True"))
						return values["Boolean.True"].ToString();
					else
						return o.ToString();
				}
				else
				{
					if (values.ContainsKey("Boolean.False"))
						return values["Boolean.False"].ToString();
					else
						return o.ToString();
				}
			}
			else
				return o.ToString();
		}

        /// <summary>
        /// Reads the property named by "value" from the current record of the last collection,
        /// regardless of any collectionname. It casts that property to BasicCollection, rewinds it,
        /// tags it with "name" and pushes it. With value="Items" and name="items", tags inside the
        /// block can then address it as collectionname="items". Throws when name or value is
        /// missing or the list is empty.
        /// </summary>
        private string Tag_CreateCollection(Hashtable parameters)
        {
            if (!parameters.ContainsKey("name"))
                throw new Exception("Unknown collection name!");

            if (!parameters.ContainsKey("value"))
                throw new Exception("Unknown object value!");

            if (collections.Count == 0)
                throw new Exception("No any collection available!");

            BasicCollection col = collections[collections.Count - 1];
            // With no current record (a cursor of -1, or an empty collection) there is nothing to push,
            // so the close tag's lookup then falls back to, and removes, the last existing collection.
            if (col.RecNo == -1 || col.Count == 0)
                return string.Empty;

            // The cast means the property must hold a BasicCollection or subclass; anything else
            // throws InvalidCastException.
            BasicCollection col2 = (BasicCollection)((BaseBusinessObject)col[col.RecNo]).GetValue(parameters["value"].ToString());
            col2.First();
            col2.Tag = parameters["name"].ToString();
            collections.Add(col2);

            return string.Empty;
        }

        /// <summary>
        /// Removes whichever collection GetCollection picks for these parameters; see the close-tag
        /// case in parser_TagProcessing.
        /// </summary>
        private string Tag_DeleteCollection(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            if (col != null)
                collections.Remove(col);

            return string.Empty;
        }

        /// <summary>
        /// Bounds handling when moving past the end is left to BasicCollection.Next and Prev.
        /// </summary>
        private string Tag_Next(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            col.Next();
            return string.Empty;
        }

        private string Tag_Prev(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            col.Prev();
            return string.Empty;
        }

        /// <summary>
        /// Sets the cursor to 0 even on an empty collection; getobject then finds it out of range
        /// and prints nothing.
        /// </summary>
        private string Tag_First(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            col.RecNo = 0;
            return string.Empty;
        }

        /// <summary>
        /// On an empty collection this sets the cursor to -1, which makes getobject print nothing.
        /// </summary>
        private string Tag_Last(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            col.RecNo = col.Count - 1;
            return string.Empty;
        }

        /// <summary>
        /// Returns cached text when present. Otherwise it reads the whole file as UTF-8, caches it
        /// under this exact path and returns it. Throws when the file does not exist.
        /// </summary>
        private string GetTemplate(string templateFileName)
        {
            if (templates.ContainsKey(templateFileName))
                return (string)templates[templateFileName];
            else
            {
                if (!File.Exists(templateFileName))
                    throw new Exception("File not exists: " + templateFileName);

                string text = string.Empty;
                using (StreamReader sr = new StreamReader(templateFileName, Encoding.UTF8))
                {
                    text = sr.ReadToEnd();
                }
                templates.Add(templateFileName, text);
                return text;
            }
        }

        /// <summary>
        /// Parses the template once per item with the cursor set to that item, so getobject tags
        /// inside it read item i. The template is loaded before the count is checked, so a missing
        /// file throws even for an empty collection. After a non-empty run the cursor stays on the
        /// last item; an empty collection gives "" and leaves the cursor alone.
        /// </summary>
        private string Tag_ListCollection(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            
            string templateFileName = Path.Combine(templatesDir, parameters["template"].ToString());
            if (Path.GetExtension(templateFileName) == string.Empty)
                templateFileName += TEMPLATE_FILENAME_EXTENSION;            

            StringBuilder sb = new StringBuilder();
            string template = GetTemplate(templateFileName);

            if (col.Count > 0)
            {
                col.RecNo = 0;
                for (int i = 0; i < col.Count; i++)
                {
                    col.RecNo = i;
                    sb.Append(Parse(template));

                    // report collection progress
                    if (reportedCollection == col)
                    {
                        if (CollectionProgress != null)
                        {
                            CollectionProgress(this, reportMessage, col.RecNo, col.Count);
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Classifies the current item in a grid whose column count is stored under the value named
        /// by "colcountname". For example with n=3: index 0 gives F, indexes 2 and 5 give LIIR,
        /// indexes 3 and 6 give FIIR, and others give I. The tests run in order, so
        /// the first one that matches wins. A missing or non-numeric count yields empty; a count of
        /// 0 throws DivideByZeroException.
        /// </summary>
        private string Tag_CollectionItemInfo(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            if (col == null)
                return string.Empty;

            int n;
            // "colcountname" holds the name of a stored value, not the count itself. After
            // setvalue name=cols value=3, pass colcountname=cols. A last item that sits on a row
            // boundary gets LIIR or FIIR rather than L.
            if (int.TryParse(GetValue(parameters["colcountname"].ToString()), out n))
            {
                if (col.RecNo == 0)
                    return "F"; // First
                else if ((col.RecNo + 1) % n == 0)
                    return "LIIR"; // LastInItemColRow
                else if (col.RecNo % n == 0)
                    return "FIIR"; // FirstInItemColRow
                else if (col.RecNo == col.Count - 1)
                    return "L"; // Last
                else
                    return "I"; // In
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Requires "template". The file is resolved and cached as in Tag_ListCollection. With
        /// noparse="1" the raw text is returned; otherwise it is parsed with the same shared state
        /// as the including text.
        /// </summary>
        private string Tag_Include(Hashtable parameters)
        {
            if (!parameters.ContainsKey("template"))
                throw new Exception("No template defined!");

            string templateFileName = Path.Combine(templatesDir, parameters["template"].ToString());
            if (Path.GetExtension(templateFileName) == string.Empty)
                templateFileName += TEMPLATE_FILENAME_EXTENSION; 

            if (parameters.ContainsKey("noparse") && parameters["noparse"].ToString() == "1")
                return GetTemplate(templateFileName);
            else
                return Parse(GetTemplate(templateFileName));
        }

        /// <summary>
        /// Chooses a word form by count. With four texts: 0, 1, more than 1 and below 5, and
        /// everything else. With three texts: 1, more than 1 and below 5, and everything else,
        /// including 0. For "a;b;c", 3 gives b, 2.5 gives b and 0 gives c. A value that does not
        /// parse gives empty text; missing parameters throw.
        /// </summary>
        private string Tag_Decline(Hashtable parameters)
        {
            if (!parameters.ContainsKey("value") || !parameters.ContainsKey("texts"))
                throw new Exception("No all parameters defined!");

            double d = 0;
            if (double.TryParse(parameters["value"].ToString(), out d))
            {
                // This local array hides the values field inside this method, so stored settings
                // are not reachable here.
                string[] values = parameters["texts"].ToString().Split(new char[] {';'},StringSplitOptions.RemoveEmptyEntries);
                if (values.Length == 4)
                {
                    if (d == 0)
                        return values[0];
                    else if (d == 1)
                        return values[1];
                    else if (d > 1 && d < 5)
                        return values[2];
                    else
                        return values[3];
                }
                else
                {
                    if (d == 1)
                        return values[0];
                    else if (d > 1 && d < 5)
                        return values[1];
                    else
                        return values[2];
                }
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Prints the item count of the chosen collection in the current culture.
        /// </summary>
        private string Tag_RowsCount(Hashtable parameters)
        {
            BasicCollection col = GetCollection(parameters);
            return col.Count.ToString();
        }

        private bool Tag_IsObjectEmpty(Hashtable parameters)
        {
            object value = Tag_GetObject(parameters);
            if (value == null)
                return true;
            else if (value.ToString() == string.Empty)
                return true;
            else
                return false;    
        }

        /// <summary>
        /// Only one collection reports progress at a time: each report tag replaces the previous
        /// choice and resets the message, which stays empty without a "message" parameter.
        /// </summary>
        private void Tag_Report(Hashtable parameters)
        {
            reportedCollection = GetCollection(parameters);
            reportMessage = string.Empty;
            if(parameters.ContainsKey("message"))
                reportMessage = parameters["message"].ToString();
        }

        /// <summary>
        /// Echoes "value" unchanged, without parsing or encoding it.
        /// </summary>
        private string Tag_Write(Hashtable parameters)
        {
            if (parameters.ContainsKey("value"))
                return parameters["value"].ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// Adds or overwrites the entry. Nothing happens unless both name and value are given. Keys
        /// are compared by Equals on the stored key object, which for string names is
        /// case-sensitive.
        /// </summary>
        private void Tag_SetValue(Hashtable parameters)
        {
            if (parameters.ContainsKey("name") && parameters.ContainsKey("value"))
            {
                if (values.ContainsKey(parameters["name"]))
                    values[parameters["name"]] = parameters["value"];
                else
                    values.Add(parameters["name"], parameters["value"]);
            }
        }

        /// <summary>
        /// Empty text when the name is missing or was never set.
        /// </summary>
        private string Tag_GetValue(Hashtable parameters)
        {
            if (parameters.ContainsKey("name"))
                if (values.ContainsKey(parameters["name"]))
                    return values[parameters["name"]].ToString();
            return string.Empty;
        }

        /// <summary>
        /// Lookup by name for internal use, with the same empty-text result when the name is
        /// absent.
        /// </summary>
        private string GetValue(string valueName)
        {
            if (values.ContainsKey(valueName))
                return values[valueName].ToString();
            else
                return string.Empty;
        }

        /// <summary>
        /// Always uses the current record of the last collection, ignoring collectionname, and
        /// expects it to be an OrderedProduct. It groups the product's components by
        /// IDComponentGroup, then writes one heading per group followed by each component line and
        /// its decided properties. Groups come out in Hashtable key order, which need not match
        /// component order. All format parameters used below must be present.
        /// </summary>
        private string Tag_ShowComponents(Hashtable parameters)
        {
            BasicCollection col = GetCollection(null);
            OrderedProduct product = (OrderedProduct)col[col.RecNo];
            StringBuilder sb = new StringBuilder();

            // seznam skupin s komponentami v nich
            Hashtable groupsAndComponents = new Hashtable();
            

            // Maps each group id to the component indexes in that group, in their original order.
            for (int i = 0; i <= product.ComponentOfOrderedProducts.Count - 1; i++)
            {
                List<int> comps = (List<int>)groupsAndComponents[product.ComponentOfOrderedProducts[i].IDComponentGroup];
                if (comps == null)
                {
                    comps = new List<int>();
                    groupsAndComponents.Add(product.ComponentOfOrderedProducts[i].IDComponentGroup, comps);
                }
                comps.Add(i);
            }

            // zformatovani textu
            foreach (int key in groupsAndComponents.Keys)
            {
                // The group heading uses the name from the first component of that group, wrapped
                // in "groupname" and then in "groupnameformat" as {0}.
                ComponentOfOrderedProduct comp1 = product.ComponentOfOrderedProducts[((List<int>)groupsAndComponents[key])[0]];
                sb.Append(string.Format(parameters["groupnameformat"].ToString(),
                    string.Format(parameters["groupname"].ToString(), comp1.ComponentGroupNameForCust)));

                List<int> comps = (List<int>)groupsAndComponents[key];
                for (int i = 0; i <= comps.Count - 1; i++)
                {
                    ComponentOfOrderedProduct comp = product.ComponentOfOrderedProducts[comps[i]];

                    // componentformat receives {0} the name wrapped in componentname, {1}
                    // catalogue number, {2} pieces with the parent product's measurement unit,
                    // {3}/{4} piece price without/with VAT, {5} VAT rate with "%", and {6}/{7}
                    // total price without/with VAT. Stored DoubleFormat and CurrencyFormat apply
                    // when set.
                    sb.Append(string.Format(parameters["componentformat"].ToString(),
                        string.Format(parameters["componentname"].ToString(), comp.OrderedProductBase.ProductNameForCust),
                        comp.OrderedProductBase.CatalogueNumber,
                        (values.ContainsKey("DoubleFormat") ? comp.OrderedProductBase.Pieces.ToString(values["DoubleFormat"].ToString()) : comp.OrderedProductBase.Pieces.ToString()) + " " + product.OrderedProductBase.MeasurementUnit,
                        (values.ContainsKey("CurrencyFormat") ? comp.OrderedProductBase.PiecePrice.ToString(values["CurrencyFormat"].ToString()) : comp.OrderedProductBase.PiecePrice.ToString()),
                        (values.ContainsKey("CurrencyFormat") ? comp.OrderedProductBase.PiecePriceWithVAT.ToString(values["CurrencyFormat"].ToString()) : comp.OrderedProductBase.PiecePriceWithVAT.ToString()),
                        comp.OrderedProductBase.VATRateValue.ToString() + "%",
                        (values.ContainsKey("CurrencyFormat") ? comp.OrderedProductBase.AllPiecesPrice.ToString(values["CurrencyFormat"].ToString()) : comp.OrderedProductBase.AllPiecesPrice.ToString()),
                        (values.ContainsKey("CurrencyFormat") ? comp.OrderedProductBase.AllPiecesPriceWithVAT.ToString(values["CurrencyFormat"].ToString()) : comp.OrderedProductBase.AllPiecesPriceWithVAT.ToString())
                        ));

                    // decidedproductpropertiesname receives the property name as {0} and the value
                    // from FormatObject as {1}. The result is then passed as {0} to
                    // decidedproductpropertiesformat.
                    for (int j = 0; j <= comp.OrderedProductBase.DecidedProductProperties.Count - 1; j++)
                    {
                        string value = FormatObject(comp.OrderedProductBase.DecidedProductProperties[j].ValueForMerch);

                        sb.Append(string.Format(parameters["decidedproductpropertiesformat"].ToString(),
                            string.Format(parameters["decidedproductpropertiesname"].ToString(),
                            comp.OrderedProductBase.DecidedProductProperties[j].PropertyNameForCust, value)
                            ));
                    }
                } // komponenty
            } // skupiny            

            return sb.ToString();
        }

        /// <summary>
        /// Looks up "value" in ";"-separated "key=text" pairs. Keys are trimmed and matched
        /// ignoring case, and a line is split only at its first "=", so the text may contain "=".
        /// Value " b " with "a=One;B=Two" gives "Two". Pairs without "=" are skipped. With no match
        /// the trimmed defaultvalue is returned, else empty. The returned text is not trimmed, and
        /// ";" cannot appear inside a text.
        /// </summary>
        private string Tag_CaseValue(Hashtable parameters)
        {
            if (parameters.ContainsKey("value") && parameters.ContainsKey("textvalues"))
            {
                string val = parameters["value"].ToString().Trim();
                string[] beh = parameters["textvalues"].ToString().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in beh)
                {
                    int pos = line.IndexOf('=');
                    if (pos > -1)
                        if (string.Compare(val, line.Substring(0, pos).Trim(), true) == 0)
                            return line.Substring(pos + 1);
                }

                if (parameters.ContainsKey("defaultvalue"))
                    return parameters["defaultvalue"].ToString().Trim();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }
        #endregion
        /// <summary>
        /// Sets this class's flag and the parser's together. Nothing here clears it, so a cancelled
        /// instance keeps expanding nothing until it is set back to false.
        /// </summary>
        public bool Cancelled
        {
            get { return cancelled; }
            set
            { 
                cancelled = value;
                parser.Cancelled = value; 
            }
        }
    }
}
