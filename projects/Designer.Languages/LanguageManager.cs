using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace Quaretix.ValleTra.Designer.Languages
{
    #region Atributes

    /// <summary>
    /// Marks a property with the id of its translated text; GetString(PropertyInfo) reads it and
    /// gives a text only when exactly one such attribute is found.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class LocalisationAttribute : System.Attribute
    {
        private string _textID;

        /// <summary>
        /// The id is kept as a string but is parsed as an int on lookup, so a value like "12" works
        /// while one that does not parse gives an empty string.
        /// </summary>
        public LocalisationAttribute(string textID)
        {
            this.TextID = textID;
        }

        public string TextID
        {
            get
            {
                return _textID;
            }
            set
            {
                _textID = value;
            }
        }
    }

    #endregion

    /// <summary>
    /// Provide methods for managing languages.
    /// </summary>
    public class LanguageManager
    {
        #region Internal variables
        /// <summary>
        /// Contains all available languages (which language modules were found).
        /// </summary>
        private List<LanguageInfo> availableLanguages = new List<LanguageInfo>();
        /// <summary>
        /// Contains active language.
        /// </summary>
        private LanguageInfo selectedLanguage = null;
        /// <summary>
        /// Directory with languages dll modules.
        /// </summary>
        private string languagesDirectory = string.Empty;
        /// <summary>
        /// Whether languages were loaded.
        /// </summary>
        private bool languagesLoaded = false;

        #endregion

        #region Methods

        /// <summary>
        /// Load all availabels language modules.
        /// </summary>
        public void LoadLanguages()
        {
            // Reloading drops every earlier entry and the selection, so SelectLanguage must be
            // called again after each load.
            availableLanguages.Clear();
            selectedLanguage = null;

            #region Find all available languages in module folder

            // Every dll in the folder is loaded, not just language modules; a file that will not
            // load or whose types cannot be listed makes the whole load throw, and languagesLoaded
            // stays false.
            foreach (string filename in System.IO.Directory.GetFiles(languagesDirectory, "*.dll"))
            {
                Assembly assembly = Assembly.LoadFrom(filename);
                // check all exported types
                Type[] types = assembly.GetTypes();
                foreach (Type type in types)
                {
                    if (type.IsPublic && !type.IsAbstract)
                    {
                        // Matched by full interface name, so a module must implement the interface
                        // under exactly this namespace and name.
                        if (type.GetInterface("Quaretix.ValleTra.Designer.Languages.IValleTraLanguage") != null)
                        {
                            // Needs a public parameterless constructor; one dll may add several
                            // languages if it holds several such types.
                            IValleTraLanguage language = (IValleTraLanguage)Activator.CreateInstance(type);

                            LanguageInfo info = new LanguageInfo();

                            info.Instance = language;
                            info.LanguageAuthor = language.LanguageAuthor;
                            info.LanguageCode = language.LanguageCode;
                            // The flag comes from the module once here, so later changes inside
                            // the module are not seen through LanguageInfo.
                            info.LanguageFlag = language.LanguageFlag;
                            // If module doesn't include some flag, we must set default flag
                            if (info.LanguageFlag == null)
                                info.LanguageFlag = Image.FromStream(GetType().Assembly.GetManifestResourceStream(this.GetType().Name + ".flag.defaultflag.bmp")) as Bitmap;
                            info.LanguageName = language.LanguageName;

                            availableLanguages.Add(info);
                        }
                    }
                }
            }

            #endregion

            // Note that all languages were loaded
            languagesLoaded = true;
        }

        /// <summary>
        /// Select language by <paramref name="languageCode"/> code.
        /// </summary>
        /// <param name="languageCode">Code for language to select. See <see cref="LanguageInfo"/> class for more info.</param>
        /// <returns>
        /// true - Language was found and selected.
        /// false - Language wasn't found or selected.
        /// </returns>
        public bool SelectLanguage(string languageCode)
        {
            // The order of checks decides which exception the caller gets: not loaded first, then
            // an empty list.
            if (!languagesLoaded)
                throw new ENoLanguagesLoaded();

            if (availableLanguages.Count == 0)
                throw new ENoLanguagesAvailable();

            foreach (LanguageInfo language in availableLanguages)
            {
                // Case is ignored, so "CS-CZ" matches "cs-cz"; the first match in load order wins
                // if two modules share a code. A null code on either side throws.
                if (language.LanguageCode.ToLower().CompareTo(languageCode.ToLower()) == 0)
                {
                    selectedLanguage = language;

                    // Listeners hear about every successful call, even when the same language is
                    // picked again.
                    if (OnLanguageChanged != null)
                        OnLanguageChanged(this, new LanguageChangedEventArgs(selectedLanguage));

                    return true;
                }
            }

            // The earlier selection is kept when no code matches.
            return false;
        }

        /// <summary>
        /// Gets string from selected language by <paramref name="stringID"/> ID.
        /// </summary>
        /// <param name="stringID">ID for language string.</param>
        /// <returns>
        /// String from selected language.
        /// </returns>
        public string GetString(int stringID)
        {
            if (!languagesLoaded)
                throw new ENoLanguagesLoaded();

            if (availableLanguages.Count == 0)
                throw new ENoLanguagesAvailable();

            // Checked after the two list checks, so a selection is only possible once loading
            // found at least one module.
            if (selectedLanguage == null)
                throw new ENoLanguageSelected();

            return selectedLanguage.Instance.GetString(stringID);
        }

        /// <summary>
        /// Gets string from selected language by TextID property in LocalisationAttribute.
        /// </summary>
        /// <param name="localisationAttribute">Localisation attribute.</param>
        /// <returns>
        /// If succeeded -> string from selected language.
        /// If TextID is not a number -> empty string.
        /// </returns>
        public string GetString(LocalisationAttribute localisationAttribute)
        {
            int ID = 0;

            // Zero is a valid id here; only text that does not parse as an int gives an empty
            // string.
            if (Int32.TryParse(localisationAttribute.TextID, out ID))
                return GetString(ID);
            else
                return string.Empty;
        }

        /// <summary>
        /// Gets string from selected language by TextID property in LocalisationAttribute properties atributes.
        /// </summary>
        /// <param name="pi">Property.</param>
        /// <returns>
        /// If succeeded -> string from property defined in LocalisationAttribute.
        /// If failed -> empty string.
        /// </returns>
        public string GetString(PropertyInfo pi)
        {
            object[] attrs = pi.GetCustomAttributes(typeof(LocalisationAttribute), true);

            // The attribute allows only one per property, so any count but one means the property
            // has none.
            if (attrs.Length == 1)
            {
                return GetString(attrs[0] as LocalisationAttribute);
            }

            return string.Empty;
        }

        /// <summary>
        /// Format 'count' with format specified in selected language.
        /// </summary>
        /// <param name="format">Count string format. 0 - number to be formated, 1 - number of item (plural index), 2).. - are additional parameters.</param>
        /// <param name="parameters">General parameters to be formated.</param>
        /// <returns>Formated 'count' string.</returns>
        public string FormatCountString(string format, params object[] parameters)
        {
            // There is no load or selection check here, unlike GetString; with nothing selected
            // this throws NullReferenceException.
            return selectedLanguage.Instance.FormatCountString(format, parameters); 
        }

        /// <summary>
        /// Format number with suffix parameters (from selected language).
        /// </summary>
        /// <param name="value">Number to be formated.</param>
        /// <param name="unit">Suffix for value.</param>
        /// <returns>Number with suffix.</returns>
        public string FormatNumber(double value, string unit)
        {
            // Int32.MinValue is taken as a marker value and shown as text id 73 instead of a
            // number; only an exact match counts.
            if (value == Int32.MinValue)
                return GetString(73);

            return selectedLanguage.Instance.FormatNumber(value, unit);
        }

        /// <summary>
        /// Format number with suffix parameters (from selected language).
        /// </summary>
        /// <param name="value">Number to be formated.</param>
        /// <param name="unit">Suffix for value.</param>
        /// <param name="numOfDecimalPlaces">Number of decimal places for value.</param>
        /// <returns>Number with suffix.</returns>
        public string FormatNumber(double value, string unit, int numOfDecimalPlaces)
        {
            if (value == Int32.MinValue)
                return GetString(73);

            return selectedLanguage.Instance.FormatNumber(value, unit, numOfDecimalPlaces);
        }

        #endregion

        #region Events
        /// <summary>
        /// Represents a method that will handle language changing.
        /// </summary>
        public delegate void LanguageChanged(object sender, LanguageChangedEventArgs e);

        /// <summary>
        /// Occurs when active language was changed.
        /// </summary>
        public event LanguageChanged OnLanguageChanged;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets directory for language modules.
        /// </summary>
        public string LanguageDirectory
        {
            get { return languagesDirectory; }
            set { languagesDirectory = value; }
        }

        public LanguageInfo SelectedLanguage
        {
            get
            {
                return selectedLanguage;
            }
        }

        /// <summary>
        /// The live list is returned, so callers see, and can change, what the next SelectLanguage
        /// searches.
        /// </summary>
        public List<LanguageInfo> AvailableLanguages
        {
            get
            {
                return availableLanguages;
            }
        }

        #endregion
    }
}
