/*
 * Supplies one reusable XPath context that maps the short prefixes used in response queries, such
 * as rsp and rdc, to their schema namespaces. ResponseParser sets Default on every compiled
 * expression so that prefixed steps resolve. The static constructor builds that instance once,
 * before first use.
 */
using System;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Quaretix.ValleTra.PohodaConnectors.Utils
{    
    class PohodaXsltContext : XsltContext
    {
        /// <summary>
        /// Backing field for Default. The private setter leaves the static constructor as the only
        /// place that assigns it.
        /// </summary>
        static PohodaXsltContext _default;

        static PohodaXsltContext() { Default = new PohodaXsltContext(); }

        public PohodaXsltContext()
        {
            AddNamespace("rsp", "http://www.stormware.cz/schema/response.xsd");
			AddNamespace("rsp", "http://www.stormware.cz/schema/response.xsd");
            AddNamespace("rdc", "http://www.stormware.cz/schema/documentresponse.xsd");
            AddNamespace("typ", "http://www.stormware.cz/schema/type.xsd");
            AddNamespace("lst", "http://www.stormware.cz/schema/list.xsd");
            AddNamespace("acu", "http://www.stormware.cz/schema/accountingunit.xsd");
            AddNamespace("inv", "http://www.stormware.cz/schema/invoice.xsd");
            AddNamespace("vch", "http://www.stormware.cz/schema/voucher.xsd");
            AddNamespace("int", "http://www.stormware.cz/schema/intDoc.xsd");
            AddNamespace("stk", "http://www.stormware.cz/schema/stock.xsd");
            AddNamespace("ord", "http://www.stormware.cz/schema/order.xsd");
            AddNamespace("ofr", "http://www.stormware.cz/schema/offer.xsd");
            AddNamespace("enq", "http://www.stormware.cz/schema/enquiry.xsd");
            AddNamespace("vyd", "http://www.stormware.cz/schema/vydejka.xsd");
            AddNamespace("pri", "http://www.stormware.cz/schema/prijemka.xsd");
            AddNamespace("bal", "http://www.stormware.cz/schema/balance.xsd");
            AddNamespace("pre", "http://www.stormware.cz/schema/prevodka.xsd");
            AddNamespace("vyr", "http://www.stormware.cz/schema/vyroba.xsd");
            AddNamespace("pro", "http://www.stormware.cz/schema/prodejka.xsd");
            AddNamespace("con", "http://www.stormware.cz/schema/contract.xsd");
            AddNamespace("adb", "http://www.stormware.cz/schema/addressbook.xsd");
            AddNamespace("prm", "http://www.stormware.cz/schema/parameter.xsd");
            AddNamespace("lst2", "http://www.stormware.cz/schema/list_2.xsd");
            // Prefixes are matched exactly as written in expressions, so the mixed-case eStk must
            // be used with that casing.
            AddNamespace("eStk", "http://www.stormware.cz/schema/list_stock_1.2.xsd");
        }

        public static PohodaXsltContext Default
        {
            get { return _default; }
            private set { _default = value; }
        }

        public override int CompareDocument(string baseUri, string nextbaseUri)
        {
            // Returns 0 for any pair of documents, so all of them count as equal in document
            // order.
            return 0;
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            // Every node keeps its whitespace.
            return true;
        }

        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes)
        {
            // No custom functions or variables are resolved, so an expression that uses one fails
            // with NotSupportedException.
            throw new NotSupportedException();
        }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            throw new NotSupportedException();
        }

        public override bool Whitespace
        {
            get { return true; }
        }
    }
}
