// Stand-in for the POHODA accounting program (own code, not POHODA), started by the POHODA connector as
//   Pohoda.exe /XML <user> <password> <ini file>
// The INI's [XML] section names input_xml (folder of request dataPacks), response_xml (folder for the
// responsePacks, one per request, named as the request) and database (the accounting unit, a plain XML file:
// <Pohoda ico=".."><User name password/><Category id name>..</Category><Stock id code name price count
// vat storage internet category><Price ids price/></Stock><Order id number/></Pohoda>; vat is the selling VAT rate
// type as POHODA names it: high, low, none, ..., high when not given; a Price is an item of a price list, ids its
// name). A failed login or a missing database is reported in Log\xml_err.xml beside the program, as POHODA
// does. Answered: stock list (filters internet, storage; each item with its price list items), category list,
// order import (new IDs, import details); anything else is an unknown request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PohodaStandIn
{
    /// <summary>
    /// Answers each request pack from one XML file of users, categories, stock and orders. An
    /// imported order is kept only as its new ID and its number, and its items, partner and prices
    /// are dropped, unlike POHODA, which stores the whole order in its accounting unit.
    /// </summary>
    static class Program
    {
        static readonly XNamespace Dat = "http://www.stormware.cz/schema/data.xsd";
        static readonly XNamespace Rsp = "http://www.stormware.cz/schema/response.xsd";
        static readonly XNamespace Rdc = "http://www.stormware.cz/schema/documentresponse.xsd";
        static readonly XNamespace Typ = "http://www.stormware.cz/schema/type.xsd";
        static readonly XNamespace Lst = "http://www.stormware.cz/schema/list.xsd";
        static readonly XNamespace Ftr = "http://www.stormware.cz/schema/filter.xsd";
        static readonly XNamespace Stk = "http://www.stormware.cz/schema/stock.xsd";
        static readonly XNamespace LCat = "http://www.stormware.cz/schema/list_category.xsd";
        static readonly XNamespace Ctg = "http://www.stormware.cz/schema/category.xsd";
        static readonly XNamespace Ord = "http://www.stormware.cz/schema/order.xsd";

        static int Main(string[] args)
        {
            Dictionary<string, string> ini = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(args[3], Encoding.GetEncoding("windows-1250")))
            {
                int equals = line.IndexOf('=');
                if (equals > 0) ini[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Trim('"');
            }
            string database = ini["database"];
            if (!File.Exists(database)) return Fail("Nepodařilo se otevřít databázi " + database + ".");
            XDocument unit = XDocument.Load(database);
            if (!unit.Root.Elements("User").Any(u => (string)u.Attribute("name") == args[1] && (string)u.Attribute("password") == args[2]))
                return Fail("Nepodařilo se přihlásit do databáze uživatelem " + args[1] + ".");

            Directory.CreateDirectory(ini["response_xml"]);
            foreach (string request in Directory.GetFiles(ini["input_xml"], "*.xml").OrderBy(f => f))
            {
                XElement pack = XDocument.Load(request).Root;
                XElement response = new XElement(Rsp + "responsePack", new XAttribute(XNamespace.Xmlns + "rsp", Rsp), new XAttribute(XNamespace.Xmlns + "rdc", Rdc),
                    new XAttribute("version", "1.0"), new XAttribute("id", (string)pack.Attribute("id") ?? ""), new XAttribute("state", "ok"), new XAttribute("note", ""));
                if ((string)pack.Attribute("ico") != (string)unit.Root.Attribute("ico"))
                {
                    response.SetAttributeValue("state", "error");
                    response.SetAttributeValue("note", "Tento balíček není určen pro tuto jednotku.");
                }
                else
                {
                    foreach (XElement item in pack.Elements(Dat + "dataPackItem"))
                        response.Add(Answer(unit, item));
                }
                response.Save(Path.Combine(ini["response_xml"], Path.GetFileName(request)), SaveOptions.DisableFormatting);
            }
            unit.Save(database);
            return 0;
        }

        static int Fail(string note)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(log);
            new XElement(Rsp + "responsePack", new XAttribute("version", "1.0"), new XAttribute("state", "error"), new XAttribute("note", note)).Save(Path.Combine(log, "xml_err.xml"));
            return 1;
        }

        static XElement Answer(XDocument unit, XElement item)
        {
            XElement answer = new XElement(Rsp + "responsePackItem", new XAttribute("version", "1.0"), new XAttribute("id", (string)item.Attribute("id") ?? ""), new XAttribute("state", "ok"));
            XElement request = item.Elements().FirstOrDefault();
            if (request != null && request.Name == Lst + "listStockRequest")
            {
                XElement filter = request.Descendants(Ftr + "filter").FirstOrDefault();
                bool internet = filter != null && (string)filter.Element(Ftr + "internet") == "true";
                string storage = filter == null ? null : (string)filter.Descendants(Typ + "ids").FirstOrDefault();
                answer.Add(new XElement(Lst + "listStock", new XAttribute("version", "1.0"), new XAttribute("state", "ok"),
                    unit.Root.Elements("Stock")
                        .Where(s => (!internet || (string)s.Attribute("internet") == "true") && (storage == null || ((string)s.Attribute("storage") + "/").StartsWith(storage + "/")))
                        .Select(s => new XElement(Lst + "stock", new XAttribute("version", "1.0"), new XElement(Stk + "stockHeader",
                            new XElement(Stk + "id", (string)s.Attribute("id")), new XElement(Stk + "code", (string)s.Attribute("code")),
                            new XElement(Stk + "sellingRateVAT", (string)s.Attribute("vat") ?? "high"),
                            new XElement(Stk + "name", (string)s.Attribute("name")), new XElement(Stk + "sellingPrice", (string)s.Attribute("price")),
                            new XElement(Stk + "count", (string)s.Attribute("count") ?? "0"),
                            new XElement(Stk + "storage", new XElement(Typ + "ids", (string)s.Attribute("storage"))),
                            new XElement(Stk + "categories", new XElement(Stk + "idCategory", (string)s.Attribute("category")))),
                            new XElement(Stk + "stockPriceItem", s.Elements("Price").Select(p => new XElement(Stk + "stockPrice",
                                new XElement(Typ + "ids", (string)p.Attribute("ids")), new XElement(Typ + "price", (string)p.Attribute("price")))))))));
            }
            else if (request != null && request.Name == Lst + "listCategoryRequest")
                answer.Add(new XElement(LCat + "listCategory", new XAttribute("version", "1.0"), new XAttribute("state", "ok"),
                    new XElement(LCat + "categoryDetail", unit.Root.Elements("Category").Select(Category))));
            else if (request != null && request.Name == Ord + "order")
                answer.Add(ImportOrder(unit, request));
            else
            {
                answer.SetAttributeValue("state", "error");
                answer.SetAttributeValue("note", "Neznámá žádost " + (request == null ? "" : request.Name.LocalName) + ".");
            }
            return answer;
        }

        static XElement Category(XElement category)
        {
            return new XElement(Ctg + "category", new XElement(Ctg + "id", (string)category.Attribute("id")), new XElement(Ctg + "name", (string)category.Attribute("name")),
                new XElement(Ctg + "subCategories", category.Elements("Category").Select(Category)));
        }

        /// <summary>Stores a received order under a new ID; refuses one without items or with a number already held.</summary>
        static XElement ImportOrder(XDocument unit, XElement order)
        {
            string number = (string)order.Descendants(Ord + "numberOrder").FirstOrDefault();
            List<XElement> details = new List<XElement>();
            string state = "ok";
            if (!order.Descendants(Ord + "orderItem").Any())
                details.Add(Detail(state = "error", "601", "Doklad " + number + " neobsahuje žádnou položku."));
            else if (unit.Root.Elements("Order").Any(o => (string)o.Attribute("number") == number))
                details.Add(Detail(state = "error", "602", "Doklad číslo " + number + " již existuje."));
            else if (!order.Descendants(Typ + "company").Concat(order.Descendants(Typ + "name")).Any(n => n.Value.Length > 0))
                details.Add(Detail(state = "warning", "102", "Adresa partnera není vyplněna.")); 
            XElement response = new XElement(Ord + "orderResponse", new XAttribute("version", "1.0"), new XAttribute("state", state));
            if (state != "error")
            {
                int id = unit.Root.Elements("Order").Select(o => (int)o.Attribute("id")).DefaultIfEmpty(0).Max() + 1;
                unit.Root.Add(new XElement("Order", new XAttribute("id", id), new XAttribute("number", number ?? "")));
                response.Add(new XElement(Rdc + "producedDetails", new XElement(Rdc + "id", id), new XElement(Rdc + "number", number)));
            }
            response.Add(new XElement(Rdc + "importDetails", details));
            return response;
        }

        static XElement Detail(string state, string errno, string note)
        {
            return new XElement(Rdc + "detail", new XElement(Rdc + "state", state), new XElement(Rdc + "errno", errno), new XElement(Rdc + "note", note));
        }
    }
}
