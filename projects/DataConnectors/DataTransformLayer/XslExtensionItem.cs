namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
    /// <summary>
    /// An XSL extension object with the namespace URI the stylesheets call it under.
    /// </summary>
    public class XslExtensionItem
    {
        public XslExtensionItem(string namespaceUri, object xslExtensionObject)
        {
            NamespaceUri = namespaceUri;
            XslExtensionObject = xslExtensionObject;
        }

        public string NamespaceUri { get; private set; }

        public object XslExtensionObject { get; private set; }
    }
}
