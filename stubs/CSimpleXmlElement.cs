// Stand-in for the maker's general utility library: CSimpleXmlElement, the wrapper of one XML
// element of a company file, over System.Xml (XmlDocument / XmlElement).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace PelviMexUtilities
{
    /// <summary>
    /// One element of an XML document. Every element made through it belongs to one document, and
    /// SaveTo writes that whole document. Names are written through XmlConvert.EncodeLocalName, so
    /// any text can name an element; a valid XML name is written unchanged.
    /// </summary>
    public class CSimpleXmlElement
    {
        private XmlElement m_Element;

        /// <summary>
        /// Starts a new document whose root element is Name.
        /// </summary>
        public CSimpleXmlElement(string Name)
        {
            XmlDocument Document = new XmlDocument();
            m_Element = Document.CreateElement(XmlName(Name));
            Document.AppendChild(m_Element);
        }

        private CSimpleXmlElement(XmlElement Element)
        {
            m_Element = Element;
        }

        /// <summary>
        /// Loads the file and returns its root element, or null when the file cannot be read as XML.
        /// </summary>
        public static CSimpleXmlElement OpenDocument(string Path)
        {
            try
            {
                XmlDocument Document = new XmlDocument();
                // Kept so that a value made only of spaces reads back as written; the layout
                // whitespace between elements is dropped below.
                Document.PreserveWhitespace = true;
                Document.Load(Path);
                if (Document.DocumentElement == null)
                {
                    return null;
                }
                RemoveLayoutWhitespace(Document.DocumentElement);
                return new CSimpleXmlElement(Document.DocumentElement);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public CSimpleXmlElement AddChildElement(string Name)
        {
            XmlElement Child = m_Element.OwnerDocument.CreateElement(XmlName(Name));
            m_Element.AppendChild(Child);
            return new CSimpleXmlElement(Child);
        }

        public CSimpleXmlElement AddChildElement(string Name, string Value)
        {
            CSimpleXmlElement Child = AddChildElement(Name);
            Child.m_Element.InnerText = Value;
            return Child;
        }

        /// <summary>
        /// The first child element called Name, or null.
        /// </summary>
        public CSimpleXmlElement GetSimpleXmlElement(string Name)
        {
            XmlElement Child = FirstChild(Name);
            if (Child == null)
            {
                return null;
            }
            return new CSimpleXmlElement(Child);
        }

        /// <summary>
        /// Every child element called Name, in document order; an empty list when there is none.
        /// </summary>
        public List<CSimpleXmlElement> GetSimpleXmlElements(string Name)
        {
            List<CSimpleXmlElement> Result = new List<CSimpleXmlElement>();
            string LocalName = XmlName(Name);
            foreach (XmlNode Node in m_Element.ChildNodes)
            {
                if ((Node is XmlElement Child) && (Child.LocalName == LocalName))
                {
                    Result.Add(new CSimpleXmlElement(Child));
                }
            }
            return Result;
        }

        /// <summary>
        /// The text of the first child element called Name; "" when there is no such child.
        /// </summary>
        public string GetElement(string Name)
        {
            return GetElement(Name, "");
        }

        /// <summary>
        /// The text of the first child element called Name; DefaultValue when there is no such
        /// child. A child that is present but empty gives "".
        /// </summary>
        public string GetElement(string Name, string DefaultValue)
        {
            XmlElement Child = FirstChild(Name);
            if (Child == null)
            {
                return DefaultValue;
            }
            return Child.InnerText;
        }

        /// <summary>
        /// The text of the first child element called Name read as a decimal with "." as the
        /// decimal point (as written with the British format); DefaultValue when the child is
        /// missing or its text is not a number.
        /// </summary>
        public decimal GetElementAsDecimal(string Name, decimal DefaultValue)
        {
            XmlElement Child = FirstChild(Name);
            if (Child == null)
            {
                return DefaultValue;
            }

            decimal Value;
            if (decimal.TryParse(Child.InnerText, NumberStyles.Number, CultureInfo.InvariantCulture, out Value))
            {
                return Value;
            }
            return DefaultValue;
        }

        /// <summary>
        /// Removes Element when it is a child of this element. Returns whether it was removed.
        /// </summary>
        public bool DeleteElement(CSimpleXmlElement Element)
        {
            if ((Element == null) || (Element.m_Element.ParentNode != m_Element))
            {
                return false;
            }
            m_Element.RemoveChild(Element.m_Element);
            return true;
        }

        /// <summary>
        /// Writes the whole document this element belongs to, indented, in UTF-8. With
        /// CreateFolder the folder of Path is made first when it is missing. Returns false when
        /// the file cannot be written.
        /// </summary>
        public bool SaveTo(string Path, bool CreateFolder)
        {
            try
            {
                if (CreateFolder)
                {
                    string Folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
                    if (!Directory.Exists(Folder))
                    {
                        Directory.CreateDirectory(Folder);
                    }
                }

                XmlWriterSettings Settings = new XmlWriterSettings();
                Settings.Indent = true;
                Settings.Encoding = new UTF8Encoding(false);
                // Carriage returns in values are written as character references so that "\r\n"
                // reads back unchanged.
                Settings.NewLineHandling = NewLineHandling.Entitize;
                using (XmlWriter Writer = XmlWriter.Create(Path, Settings))
                {
                    m_Element.OwnerDocument.Save(Writer);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private XmlElement FirstChild(string Name)
        {
            string LocalName = XmlName(Name);
            foreach (XmlNode Node in m_Element.ChildNodes)
            {
                if ((Node is XmlElement Child) && (Child.LocalName == LocalName))
                {
                    return Child;
                }
            }
            return null;
        }

        private static string XmlName(string Name)
        {
            return XmlConvert.EncodeLocalName(Name);
        }

        // Drops the whitespace that only lays out elements holding other elements, so that a
        // loaded document is written indented again and an element's text is exactly its value.
        private static void RemoveLayoutWhitespace(XmlElement Element)
        {
            bool HasElements = false;
            foreach (XmlNode Node in Element.ChildNodes)
            {
                if (Node is XmlElement)
                {
                    HasElements = true;
                    break;
                }
            }
            if (!HasElements)
            {
                return;
            }

            List<XmlNode> Layout = new List<XmlNode>();
            foreach (XmlNode Node in Element.ChildNodes)
            {
                if ((Node.NodeType == XmlNodeType.Whitespace) || (Node.NodeType == XmlNodeType.SignificantWhitespace))
                {
                    Layout.Add(Node);
                }
                else if (Node is XmlElement Child)
                {
                    RemoveLayoutWhitespace(Child);
                }
            }
            foreach (XmlNode Node in Layout)
            {
                Element.RemoveChild(Node);
            }
        }
    }
}
