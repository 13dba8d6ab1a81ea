/*
 * Converts values to and from text for XML using en-US formatting, so numbers always use a dot and
 * dates use the sortable pattern. Format dispatches on the runtime type of the value, while Parse
 * and TryParse dispatch on a requested Type through the shared ParseInner. Types not handled fall
 * back to ToString on output and come back as the unchanged string on input. BoolParse and
 * TryBoolParse accept true/false text or integers.
 */
using System;
using System.Globalization;
using cds = Quaretix.ValleTra.Misc.General.StaticFunctions;
using System.Diagnostics.CodeAnalysis;

namespace Quaretix.ValleTra.Misc.Xml
{
	public class XmlFormatter
	{
		public XmlFormatter()
		{
		}


		public static String Format( object Value )
		{
			CultureInfo ci = new System.Globalization.CultureInfo("en-US");
			// A null value returns null before any type check.
			if (Value == null) 
				return null;

			Type t = Value.GetType();

			if ( t == typeof(System.String) ) {

				String res = ((String)Value).ToString(ci);
				
				return res;
			}


			if ( t == typeof(System.Int32) )
				return ((Int32)Value).ToString(ci);

			if ( t == typeof(System.Int16) )
				return ((Int16)Value).ToString(ci);

			if ( t == typeof(System.Int64) )
				return ((Int64)Value).ToString(ci);

			if ( t == typeof(System.Decimal) )
				return ((Decimal)Value).ToString(ci);
			//je to mozno divne, ale chceme nech sa pouzije vzdy . a nie jednotlive localy - z dovodov serializacie prepisujem kodovanie

			if ( t == typeof(System.Double) )
				return ((Double)Value).ToString("R", ci);
			if ( t == typeof(System.Single) )
				return ((Single)Value).ToString("R", ci);
			if ( t == typeof(System.DateTime) )
			{
				//je to mozno divne, ale chceme nech sa pouzije vzdy . a nie jednotlive localy - z dovodov serializacie prepisujem kodovanie
				return ((DateTime)Value).ToString("s", ci);
			}

			// Other types use their own ToString; for example, a bool becomes "True" or "False",
			// which BoolParse accepts back.
			return Value.ToString();
		}

        /// <summary>
        /// Every exception from ParseInner is swallowed, and the method reports false with OutValue
        /// null; the same input given to Parse throws instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool TryParse( string Value, Type type, out object OutValue )
		{
            OutValue = null;
            bool parsed = false;
            try
            {
                OutValue = ParseInner(Value, type);
                parsed = true;
            }
            catch {}

            return parsed;
		}

		public static object Parse( string Value, Type type )
		{
		    return ParseInner(Value, type);
		}

        private static object ParseInner(string Value, Type type)
        {
            // The en-US culture is used only for the integer, decimal, single and date parses.
            CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            if (type == typeof (System.String))
                return Value;

            if (type == typeof(System.Int32))
                return Int32.Parse(Value, ci);


            if (type == typeof(System.Int16))
                return Int16.Parse(Value, ci);


            if (type == typeof(System.Int64))
                return Int64.Parse(Value, ci);


            if (type == typeof(System.Decimal))
                return Decimal.Parse(Value, ci);

            // because xmldocument use dots instead of commas in double values
            if (type == typeof(System.Single))
                return Single.Parse(Value, ci);
            //to co dole je konvertovanie ak je to iny oblastny nastavenia
            if (type == typeof(System.Double))
                return cds.ConvertToDouble(Value);

            if (type == typeof(DateTime))
            {
                // With AdjustToUniversal, text that carries a zone offset is converted to UTC,
                // while text without zone information is returned unconverted with Kind
                // Unspecified.
                DateTime val = DateTime.Parse(Value, ci, DateTimeStyles.AdjustToUniversal);

                return val;
            }


            // Nullable bool shares the bool path, so an empty string yields false rather than
            // null.
            if (type == typeof (bool) || type == typeof (Nullable<bool>))
                return Quaretix.ValleTra.Misc.Xml.XmlFormatter.BoolParse(Value);

            //vsetko ostatne ides ako string
            return Value;
        }

		/// <summary>
		/// Blank text gives false, and "true" or "false" match regardless of case. Anything else
		/// must be an integer, where zero is false and any other value is true, so "2" gives true.
		/// Non-numeric text throws FormatException, and a null Value throws too.
		/// </summary>
		public static object BoolParse( string Value )
		{
			if (Value.Trim() == String.Empty)
				return false;

			if (Value.ToLower() == Boolean.FalseString.ToLower())
				return false;

			if (Value.ToLower() == Boolean.TrueString.ToLower())
				return true;

			return Convert.ToBoolean(Int32.Parse(Value));
		}


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static bool TryBoolParse(string Value, out bool boolValue)
		{
			boolValue = false;
			try
			{
				// The value is trimmed and lower-cased before matching, so " TRUE " is accepted.
				// The default branch parses the raw text as an integer. Any exception, including
				// one from a null Value, returns false and leaves boolValue false.
				switch (Value.ToLower().Trim())
				{
					case "0": 
					case "false": 
						boolValue = false;
						break;
					case "1": 
					case "true":
						boolValue = true;
						break;
					default:
						boolValue = Convert.ToBoolean(Int32.Parse(Value));
						break;
				}

				return true;
			}
			catch {}
			return false;
		}
	}
}
