using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.DataExchange
{
    delegate void BeforeTransformationDelegate(object sender, BeforeTransformationEventArgs e);

    delegate void AfterTransformationDelegate(object sender, AfterTransformationEventArgs e);

    /// <summary>
    /// A parameter given to a stylesheet.
    /// </summary>
    public class XsltParam
    {
        public string Name;
        public string Namespace = string.Empty;
        public object Value;
    }

    /// <summary>
    /// An object whose methods a stylesheet calls under the namespace.
    /// </summary>
    public class XsltExtensionObject
    {
        public string Namespace;
        public object ExtensionObject;
    }

    /// <summary>
    /// One transformation of an export: the input file, the stylesheet and the output file (relative
    /// ones under the worker's folders), with the stylesheet's parameters and extension objects.
    /// </summary>
    public class XslTransformationData
    {
        public string Name;
        public string InputFile;
        public string TransformationTemplate;
        public string OutputFile;
        public List<XsltParam> TemplateParams = new List<XsltParam>();
        public List<XsltExtensionObject> ExtensionObjects = new List<XsltExtensionObject>();
    }

    public class XslTransformationList : List<XslTransformationData>
    {
    }
}
