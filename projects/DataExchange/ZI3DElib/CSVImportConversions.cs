using System;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Xml;

namespace ZI3DElib
{
    /// <summary>
    /// What a CSV import's transform object knows of the shop: the import folder, whether the data come
    /// from valleTra3, the picture file, the database, the default country and the price lists A to D.
    /// </summary>
    public class ZI3Context
    {
        public string LocalInDir;
        public bool ImportFromValletra3;
        public string PictureFile;
        public DBEngine DBEngine;
        public string DefaultCountry;
        public string PriceCatA;
        public string PriceCatB;
        public string PriceCatC;
        public string PriceCatD;

        public ZI3Context(string LocalInDir, bool ImportFromValletra3, string PictureFile, DBEngine DBEngine)
        {
            this.LocalInDir = LocalInDir;
            this.ImportFromValletra3 = ImportFromValletra3;
            this.PictureFile = PictureFile;
            this.DBEngine = DBEngine;
        }
    }

    /// <summary>
    /// The default transform object of the CSV import: getField converts a column's text to the type of
    /// the property it fills.
    /// </summary>
    public class CSVImportConversions
    {
        /// <summary>
        /// The import makes it with its context; converting needs none of it.
        /// </summary>
        public CSVImportConversions(ZI3Context Context)
        {
        }

        /// <summary>
        /// The value as the property's type (numbers in en-US, doubles with a decimal comma or point); an empty value is
        /// skipped. A text that does not convert throws, so the row is reported as failed.
        /// </summary>
        public object getField(string label, string name, object value, Type subType, out bool skip)
        {
            string text = Convert.ToString(value).Trim();
            skip = text.Length == 0;
            if (skip || subType == null || subType == typeof(string))
                return text;
            return XmlFormatter.Parse(text, subType);
        }
    }
}
