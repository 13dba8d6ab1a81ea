using System;
using System.Reflection;
using System.Xml;
using Quaretix.ValleTra.BusinessLayer.DataExchangeConfig;
using Quaretix.ValleTra.Misc.Xml;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// A file that belongs to a business object.
    /// </summary>
    public class PictureInfo
    {
        public string Path = string.Empty;
    }

    /// <summary>
    /// Business objects in the exchange format: one element per object with its UniqueID (and
    /// Deleted="true" for a deleted one) as attributes, a child element per exchanged value.
    /// </summary>
    public static class ExchangeXml
    {
        /// <summary>
        /// Fills the object's element: a child element per item of the config holding the value of
        /// the item's property path (an object's UniqueID; a collection's objects as elements named by
        /// the item's one child item); without items, each simple property marked
        /// ExchangeAttrs(true) under its upper-cased name.
        /// </summary>
        public static void ToXml(this BaseBusinessObject Object, XmlElement Element, ExchConfigItem Item)
        {
            ISObjectBase isObject = Object as ISObjectBase;
            if (isObject != null)
            {
                Element.SetAttribute("UniqueID", isObject.UniqueID);
                if (isObject.IsDeleted)
                    Element.SetAttribute("Deleted", "true");
            }
            if (Item.Items.Count > 0)
            {
                foreach (ExchConfigItem item in Item.Items)
                {
                    BasicCollection collection = item.Items.Count > 0 ? Object.GetValue(item.Property) as BasicCollection : null;
                    if (collection == null)
                        AddValue(Element, item.Name, Object.GetValue(item.Property));
                    else
                    {
                        XmlElement list = (XmlElement)Element.AppendChild(Element.OwnerDocument.CreateElement(item.Name));
                        for (int i = 0; i < collection.Count; i++)
                            collection.GetObject(i).ToXml((XmlElement)list.AppendChild(Element.OwnerDocument.CreateElement(item.Items[0].Name)), item.Items[0]);
                    }
                }
                return;
            }
            foreach (PropertyInfo property in Object.GetType().GetProperties())
            {
                ExchangeAttrs exchange = (ExchangeAttrs)Attribute.GetCustomAttribute(property, typeof(ExchangeAttrs));
                if (exchange != null && exchange.ExchangeEnabled && property.CanRead && (property.PropertyType.IsValueType || property.PropertyType == typeof(string)))
                    AddValue(Element, property.Name.ToUpper(), property.GetValue(Object, null));
            }
        }

        /// <summary>
        /// Writes each object of the collection as an element named by the item's property.
        /// </summary>
        public static void ToXmlEx(this BasicCollection Collection, XmlTextWriter Writer, ExchConfigItem Item)
        {
            XmlDocument document = new XmlDocument();
            for (int i = 0; i < Collection.Count; i++)
            {
                XmlElement element = document.CreateElement(Item.Property);
                Collection.GetObject(i).ToXml(element, Item);
                element.WriteTo(Writer);
            }
        }

        private static void AddValue(XmlElement Element, string Name, object Value)
        {
            ISObjectBase isObject = Value as ISObjectBase;
            XmlElement child = Element.OwnerDocument.CreateElement(Name);
            child.InnerText = isObject != null ? isObject.UniqueID : Value == null ? string.Empty : XmlFormatter.Format(Value);
            Element.AppendChild(child);
        }
    }
}
