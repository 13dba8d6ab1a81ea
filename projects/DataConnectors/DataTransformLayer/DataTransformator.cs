/*
 * Runs XSLT-based data transforms described by a Transform object. For each enabled route it
 * either copies the source file to the target, or loads the route's inline or file stylesheet and
 * writes the transformed output to the target file; BeforeTransform and AfterTransform are raised
 * around each route. Objects in XslExtensions reach the stylesheet through an XsltArgumentList,
 * and BaseXslExtension instances are first given the current transform and route. After all
 * routes, the source file is optionally backed up under a timestamped name and then optionally
 * deleted. Relative file names are combined with the location properties, so those must be set
 * before Transform is called.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Text;
using System.IO;
using System.Collections.Generic;

using Quaretix.ValleTra.DataConnectors.Exceptions;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
    public class DataTransformator
    {
        /// <summary>
        /// Namespace URI under which an extension object with an empty NamespaceUri is registered;
        /// a stylesheet must bind a prefix to this exact URI to call such an object.
        /// </summary>
        public const string DefaultXslExtensionNamespaceUri = "xslExtension";

        #region private field

        /// <summary>
        /// Only the constructor assigns this list and it is never set to null, so Transform always
        /// takes the branch that passes an argument list. Callers register extensions by adding
        /// items to the list.
        /// </summary>
        private List<XslExtensionItem> _xslExtensions = null;
        private string _stylesheetLocation = null;
        private string _sourceDataLocation = null;
        private string _sourceDataLocationCopy = null;
        private string _targetDataLocation = null;

        #endregion


        #region event

        /// <summary>
        /// called when transform completes before XslCompiledTransform.Transform
        /// </summary>
        public event EventHandler<TransformEventArgs> BeforeTransform;
        /// <summary>
        /// called when transform completes after XslCompiledTransform.Transform
        /// </summary>
        public event EventHandler<TransformEventArgs> AfterTransform;
        /// <summary>
        /// an xsl:message was encountered during an XSLT transform
        /// </summary>
        public event EventHandler<XsltMessageEncounteredEventArgs> XsltMessageEncountered;

        #endregion;


        #region public properties

        public List<XslExtensionItem> XslExtensions
        {
            get { return _xslExtensions; }
            private set { _xslExtensions = value; }
        }
        public string StylesheetLocation
        {
            get { return _stylesheetLocation; }
            set { _stylesheetLocation = value; }
        }
        public string SourceDataLocation
        {
            get { return _sourceDataLocation; }
            set { _sourceDataLocation = value; }
        }
        public string SourceDataLocationCopy
        {
            get { return _sourceDataLocationCopy; }
            set { _sourceDataLocationCopy = value; }
        }
        public string TargetDataLocation
        {
            get { return _targetDataLocation; }
            set { _targetDataLocation = value; }
        }

        #endregion


        #region public methods

        public DataTransformator()
        {
            this.XslExtensions = new List<XslExtensionItem>();
        }

        public void Transform(Transform transform)
        {
            // A null or disabled transform does nothing at all: no events fire and the source file
            // is neither copied nor deleted.
            if (transform == null || !transform.IsEnable) return;

            // The true argument enables debugging information. A single instance serves all
            // routes, and each Load replaces the previously loaded stylesheet.
            XslCompiledTransform xct = new XslCompiledTransform(true);
            // The source file is resolved once and shared by every route of this transform.
            string sourceDataFile = this.GetSourceDataFile(this.SourceDataLocation, transform.SourceDataFile);
            string stylesheetFile = null;
            string targetDataFile = null;
            TransformEventArgs tea = null;

            foreach (Route route in transform.Routes)
            {
                if (!route.IsEnable) continue;

                //automaticke vytvoření transferové tabulky na základě pojmenování transferové tabulky
                if (route.AutoCreateTransferTable)
                {
                    // Throwing here leaves the outputs of earlier routes in place and skips the
                    // source backup and deletion at the end.
                    if (string.IsNullOrEmpty(route.DefaultRelationTable)) throw new DataTransformException("DefaultRelationTable on route not defined.");
                    transform.CreateTransferTable(route.DefaultRelationTable);
                }

                targetDataFile = this.GetTargetDataFile(TargetDataLocation, route.TargetDataFile);

                if (route.JustCopy)
                {
                    // A copy route raises BeforeTransform and then AfterTransform with the same
                    // arguments. The copy overwrites an existing target file.
                    tea = new TransformEventArgs(sourceDataFile, targetDataFile, true);
                    this.OnBeforeTransform(tea);

                    File.Copy(sourceDataFile, targetDataFile, true);
                }
                else
                {
                    if (string.IsNullOrEmpty(route.StylesheetFile))
                    {
                        XmlDocument xd = new XmlDocument();
                        // Setting the resolver to null stops XmlDocument from resolving external
                        // entities or a DTD while it parses the inline stylesheet text.
                        xd.XmlResolver = null;
                        xd.LoadXml(route.Stylesheet);

                        // XsltSettings(true, true) enables the document() function and embedded
                        // script blocks. XmlUrlResolver resolves xsl:include, xsl:import and
                        // document() URIs.
                        xct.Load(xd.CreateNavigator(), new XsltSettings(true, true), new XmlUrlResolver());

                        // An inline stylesheet has no file, so the event carries no StyleSheetFile.
                        tea = new TransformEventArgs(sourceDataFile, targetDataFile);
                        tea.StyleSheet = route.Stylesheet;
                    }
                    else
                    {
                        stylesheetFile = this.GetStylesheetFile(this.StylesheetLocation, route.StylesheetFile);

                        xct.Load(stylesheetFile, new XsltSettings(true, true), new XmlUrlResolver());

                        tea = new TransformEventArgs(sourceDataFile, stylesheetFile, targetDataFile);
                    }

                    this.OnBeforeTransform(tea);

                    // XmlWriter.Create creates or overwrites the target file. The using block
                    // flushes and closes the file before the discard step may delete it.
                    using (XmlWriter wr = XmlWriter.Create(targetDataFile, GetXmlWriterSettings(route.TargetEncoding)))
                    {
                        if (XslExtensions != null) xct.Transform(sourceDataFile, GetXsltArgumentList(transform, route), wr);
                        else xct.Transform(sourceDataFile, wr);
                    }

                    tea.DiscardTargetDataFile = route.DiscardTargetDataFile;
                    // The transform has already run in full, so xsl:message events and extension
                    // calls have happened; only the output file is removed. AfterTransform still
                    // receives the discard flag.
                    if (route.DiscardTargetDataFile) File.Delete(targetDataFile);
                }

                this.OnAfterTransform(tea);
            }
            
            // Keeps the text after the last backslash or slash. For "C:\in\data.xml" this gives
            // "data.xml"; with no separator, LastIndexOfAny returns -1, so the start index becomes
            // 0 and the whole string is kept.
            string sourceFile = sourceDataFile.Substring(sourceDataFile.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            // The backup name looks like "data.xml.<ticks>.bak" inside SourceDataLocationCopy.
            // File.Copy is called without overwrite, so a name that already exists throws.
            if (transform.CopySourceDataFile) File.Copy(sourceDataFile, Path.Combine(this.SourceDataLocationCopy, string.Format("{0}.{1}.bak", sourceFile, DateTime.Now.Ticks)));

            // The deletion runs after the backup, so a failed backup copy throws before the source
            // file is deleted.
            if (transform.DeleteSourceDataFile) File.Delete(sourceDataFile);
        }

        #endregion


        #region private method
        
        /// <summary>
        /// A new argument list is built for each route, but the extension objects themselves are
        /// shared, and each BaseXslExtension is updated with the current transform and route. Two
        /// items resolving to the same namespace URI make AddExtensionObject throw an
        /// ArgumentException.
        /// </summary>
        private XsltArgumentList GetXsltArgumentList(Transform transform, Route route)
        {
            XsltArgumentList xal = new XsltArgumentList();

            // Forwards each xsl:message from the stylesheet to this instance's
            // XsltMessageEncountered event.
            xal.XsltMessageEncountered += new XsltMessageEncounteredEventHandler(delegate(object sender, XsltMessageEncounteredEventArgs e) { OnXsltMessageEncountered(e); });
            BaseXslExtension baseXslExtension = null;

            foreach (XslExtensionItem item in XslExtensions)
            {
                baseXslExtension = item.XslExtensionObject as BaseXslExtension;
                if (baseXslExtension != null)
                {
                    baseXslExtension.Transform = transform;
                    baseXslExtension.Route = route;
                }

                xal.AddExtensionObject(string.IsNullOrEmpty(item.NamespaceUri) ? DefaultXslExtensionNamespaceUri : item.NamespaceUri, item.XslExtensionObject);
            }

            return xal;
        }

        #endregion


        #region virtual methods
        /// <summary>
        /// Virtual method to obtain a stylesheet file.
        /// </summary>
        /// <param name="path">Location of stylesheet.</param>
        /// <param name="stylesheet">Name of stylesheet file.</param>
        /// <returns>Stylesheet file: example C:\MyStylesheet.xsl</returns>
        protected virtual string GetStylesheetFile(string path, string stylesheet)
        {
            // Any name containing a colon is treated as absolute and used unchanged. For example,
            // "C:\x.xsl" is returned as is, while "x.xsl" with path "D:\s" becomes "D:\s\x.xsl".
            if (stylesheet.Contains(":")) return stylesheet;
            else return Path.Combine(path, stylesheet);
        }
         /// <summary>
         ///  Virtual method to obtain a targetDataFile file.
         /// </summary>
         /// <param name="path">Location of targetDataFile in programPackage.</param>
         /// <param name="file">Name of targetDataFile in route.</param>
         /// <returns>file: example C:\targetDataFile</returns>
        protected virtual string GetTargetDataFile(string path, string file)
        {
            // Uses the same colon rule as GetStylesheetFile, applied to the route's target file
            // name.
            if (file.Contains(":")) return file;
            else return Path.Combine(path, file);
        }
         /// <summary>
         /// Virtual method to obtain a SourceDataFile file.
         /// </summary>
         /// <param name="path">Location of sourceDataFile in programPackage.</param>
         /// <param name="file">Name of sourceDataFile in transformPackage.</param>
         /// <returns>>File: example C:\sourceDataFile</returns>
        protected virtual string GetSourceDataFile(string path, string file)
        {
            // Uses the same colon rule, applied to the transform's source file name.
            if (file.Contains(":")) return file;
            else return Path.Combine(path, file);
        }

        /// <summary>
        /// Output is indented with tabs. An empty encoding name keeps the XmlWriterSettings default
        /// of UTF-8, and an unknown name makes Encoding.GetEncoding throw an ArgumentException.
        /// </summary>
        protected virtual XmlWriterSettings GetXmlWriterSettings(string encoding)
        {
            XmlWriterSettings xws = new XmlWriterSettings();
                                    xws.Indent = true;
                                    xws.IndentChars = "\t";

            if (!string.IsNullOrEmpty(encoding)) xws.Encoding = Encoding.GetEncoding(encoding);

            return xws;
        }

        /// <summary>
        /// The events are raised synchronously on the calling thread, so an exception from a
        /// handler propagates out of Transform.
        /// </summary>
        protected virtual void OnBeforeTransform(TransformEventArgs args)
        {
            if (BeforeTransform != null) BeforeTransform(this, args);
        }
        protected virtual void OnAfterTransform(TransformEventArgs args)
        {
            if (AfterTransform != null) AfterTransform(this, args);
        }
        protected virtual void OnXsltMessageEncountered(XsltMessageEncounteredEventArgs args)
        {
            if (XsltMessageEncountered != null) XsltMessageEncountered(this, args);
        }

        #endregion
    }
}
