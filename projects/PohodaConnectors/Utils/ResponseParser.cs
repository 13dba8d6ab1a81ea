/*
 * Reads a response XML file into a ResponsePack using XPath over an in-memory document. The root
 * responsePack gives the pack state and note. Each responsePackItem becomes an item, its child
 * nodes set the response state, and the rdc:detail and rdc:id elements below them fill the import
 * details and the produced ID. Every expression gets PohodaXsltContext.Default so that the rsp and
 * rdc prefixes resolve.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Quaretix.ValleTra.PohodaConnectors.Utils
{
	//Parsuje odpoved od aplikace pohoda na jednotlive pozadavky.
    class ResponseParser
    {
        public static ResponsePack Parse(string responsePath)
        {
            var pack = new ResponsePack();

			// Opened read-only with read sharing, so other readers can have the file open at the
			// same time.
			using (Stream stream = File.Open(responsePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				var settings = new XmlReaderSettings();
				// DTDs are ignored and no resolver is set, so no external entities are fetched
				// while parsing.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;

				XPathNavigator navigator;
				using (var reader = XmlReader.Create(stream, settings))
					navigator = new XPathDocument(reader).CreateNavigator();
				
				var expression = navigator.Compile("/rsp:responsePack");
				expression.SetContext(PohodaXsltContext.Default);

				foreach (XPathNavigator data in navigator.Select(expression))
				{
					// A missing state attribute gives an empty string, which
					// ParseResponseResultState rejects. The exception propagates to the caller.
					pack.State = ParseResponseResultState(data.GetAttribute("state", ""));
					pack.Note = data.GetAttribute("note", "");
				}

				expression = navigator.Compile("/rsp:responsePack/rsp:responsePackItem");
				expression.SetContext(PohodaXsltContext.Default);

				foreach (XPathNavigator data in navigator.Select(expression))
				{
					ResponsePackItem responsePackItem = new ResponsePackItem();
					responsePackItem.ID = data.GetAttribute("id", "");
					responsePackItem.State = ParseResponseResultState(data.GetAttribute("state", ""));
					responsePackItem.Note = data.GetAttribute("note", "");

					expression = navigator.Compile("node()");
					expression.SetContext(PohodaXsltContext.Default);

					// Each child overwrites the response state, so when there are several children
					// the last one wins.
					foreach (XPathNavigator response in data.Select(expression))
						responsePackItem.Response.State = ParseResponseResultState(response.GetAttribute("state", ""));

					expression = navigator.Compile("node()//rdc:detail");
					expression.SetContext(PohodaXsltContext.Default);

					// The descendant step finds details at any depth under the item's children.
					foreach (XPathNavigator detail in data.Select(expression))
					{
						ImportDetail importDetail = new ImportDetail();
 
						expression = navigator.Compile("rdc:state");
						expression.SetContext(PohodaXsltContext.Default);

						// When an element repeats, the last value wins. Missing elements leave
						// Note and Errno null and State at the enum default.
						foreach (XPathNavigator state in detail.Select(expression))
							importDetail.State = ParseResponseResultState(state.Value);

						expression = navigator.Compile("rdc:note");
						expression.SetContext(PohodaXsltContext.Default);

						foreach (XPathNavigator note in detail.Select(expression))
							importDetail.Note = note.Value;

						expression = navigator.Compile("rdc:errno");
						expression.SetContext(PohodaXsltContext.Default);

						foreach (XPathNavigator errno in detail.Select(expression))
							importDetail.Errno = errno.Value;

						responsePackItem.Response.ImportDetails.Add(importDetail);
					}

					expression = navigator.Compile("node()//rdc:id");
					expression.SetContext(PohodaXsltContext.Default);

					// The last rdc:id found anywhere under the item becomes the produced ID.
					foreach (XPathNavigator id in data.Select(expression))
						responsePackItem.Response.ProducedDetails.ID = id.Value;

					pack.ResponsePackItems.Add(responsePackItem);
				}
			}

            return pack;
        }

        private static ResponseResultState ParseResponseResultState(string state)
        {
            // Matching ignores case, so warning and Warning both give ResponseResultState.Warning.
            // Unknown or empty text throws.
            return (ResponseResultState)System.Enum.Parse(typeof(ResponseResultState), state, true);
        }
    }
}
