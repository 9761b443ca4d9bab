// Stand-in for the maker's general utility library: HtmlToXmlEmbedded, which turns the HTML body of
// an e-mail into well-formed XML (XHTML) text, and HtmlToXmlResult, what it gives back.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Xml;

namespace PelviMexUtilities
{
    /// <summary>
    /// The outcome of HtmlToXmlEmbedded.HtmlToXml.
    /// </summary>
    public class HtmlToXmlResult
    {
        private string m_TheXml;

        public HtmlToXmlResult(string TheXml)
        {
            m_TheXml = TheXml;
        }

        /// <summary>
        /// The converted text: one root element, every element closed, text and attribute values
        /// escaped.
        /// </summary>
        public string TheXml
        {
            get
            {
                return m_TheXml;
            }
        }
    }

    /// <summary>
    /// A small HTML to XHTML converter. Tag and attribute names are lower-cased; elements that HTML
    /// leaves open (br, img, meta, ...) are closed in place; attribute values are quoted (a bare
    /// attribute takes its own name as value); an end tag closes every element opened after its
    /// start tag and an end tag with no start tag is dropped; elements still open at the end are
    /// closed. Stray "&amp;", "&lt;" and "&gt;" in text are escaped, HTML named entities (such as
    /// "&amp;nbsp;") become character references, and doctype, processing instructions and
    /// characters that XML does not allow are left out. When the result would not have exactly
    /// one root element it is wrapped in an html element.
    /// </summary>
    public static class HtmlToXmlEmbedded
    {
        private static readonly string[] s_VoidElements =
        {
            "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr"
        };

        // Elements whose content is text up to their end tag, never markup.
        private static readonly string[] s_RawTextElements = { "script", "style" };

        public static HtmlToXmlResult HtmlToXml(string Html)
        {
            StringBuilder Xml = new StringBuilder();
            List<string> Open = new List<string>();
            int TopLevelElements = 0;
            bool TopLevelText = false;
            int Pos = 0;

            while (Pos < Html.Length)
            {
                if (Html[Pos] != '<')
                {
                    int End = Html.IndexOf('<', Pos);
                    if (End < 0)
                    {
                        End = Html.Length;
                    }
                    string Text = Html.Substring(Pos, End - Pos);
                    if ((Open.Count == 0) && (Text.Trim() != ""))
                    {
                        TopLevelText = true;
                    }
                    AppendEscaped(Xml, Text, false);
                    Pos = End;
                }
                else if (string.CompareOrdinal(Html, Pos, "<!--", 0, 4) == 0)
                {
                    int End = Html.IndexOf("-->", Pos + 4, StringComparison.Ordinal);
                    if (End < 0)
                    {
                        End = Html.Length;
                    }
                    AppendComment(Xml, Html.Substring(Pos + 4, End - Pos - 4));
                    Pos = Math.Min(End + 3, Html.Length);
                }
                else if ((Pos + 1 < Html.Length) && ((Html[Pos + 1] == '!') || (Html[Pos + 1] == '?')))
                {
                    // Doctype or processing instruction: not carried into the XML.
                    Pos = SkipPast(Html, Pos, '>');
                }
                else if ((Pos + 2 < Html.Length) && (Html[Pos + 1] == '/') && char.IsLetter(Html[Pos + 2]))
                {
                    int NameEnd = NameEndAt(Html, Pos + 2);
                    string Name = ElementName(Html.Substring(Pos + 2, NameEnd - Pos - 2));
                    Pos = SkipPast(Html, NameEnd, '>');
                    int Index = Open.LastIndexOf(Name);
                    if (Index >= 0)
                    {
                        CloseDownTo(Xml, Open, Index);
                    }
                }
                else if ((Pos + 1 < Html.Length) && char.IsLetter(Html[Pos + 1]))
                {
                    if (Open.Count == 0)
                    {
                        TopLevelElements++;
                    }
                    Pos = ReadStartTag(Html, Pos, Xml, Open);
                }
                else
                {
                    // A "<" that starts no tag is text.
                    if (Open.Count == 0)
                    {
                        TopLevelText = true;
                    }
                    Xml.Append("&lt;");
                    Pos++;
                }
            }

            CloseDownTo(Xml, Open, 0);

            string Result = Xml.ToString();
            if ((TopLevelElements != 1) || TopLevelText)
            {
                Result = "<html>" + Result + "</html>";
            }
            return new HtmlToXmlResult(Result);
        }

        // Reads the start tag at Pos, writes it and returns the position after it (and after the
        // content of a raw text element).
        private static int ReadStartTag(string Html, int Pos, StringBuilder Xml, List<string> Open)
        {
            int NameEnd = NameEndAt(Html, Pos + 1);
            string Name = ElementName(Html.Substring(Pos + 1, NameEnd - Pos - 1));
            Xml.Append('<').Append(Name);

            List<string> AttributeNames = new List<string>();
            bool SelfClosed = false;
            Pos = NameEnd;
            while (Pos < Html.Length)
            {
                char C = Html[Pos];
                if (C == '>')
                {
                    Pos++;
                    break;
                }
                if ((C == '/') && (Pos + 1 < Html.Length) && (Html[Pos + 1] == '>'))
                {
                    SelfClosed = true;
                    Pos += 2;
                    break;
                }
                if (char.IsWhiteSpace(C) || (C == '/'))
                {
                    Pos++;
                    continue;
                }

                int AttrStart = Pos;
                while ((Pos < Html.Length) && !char.IsWhiteSpace(Html[Pos]) && (Html[Pos] != '=') && (Html[Pos] != '>')
                       && !((Html[Pos] == '/') && (Pos + 1 < Html.Length) && (Html[Pos + 1] == '>')))
                {
                    Pos++;
                }
                if (Pos == AttrStart)
                {
                    // An "=" with no name before it.
                    Pos++;
                    continue;
                }
                string AttrName = Html.Substring(AttrStart, Pos - AttrStart).ToLowerInvariant();
                string Value = AttrName;

                int AfterName = SkipWhiteSpace(Html, Pos);
                if ((AfterName < Html.Length) && (Html[AfterName] == '='))
                {
                    Pos = SkipWhiteSpace(Html, AfterName + 1);
                    if ((Pos < Html.Length) && ((Html[Pos] == '"') || (Html[Pos] == '\'')))
                    {
                        char Quote = Html[Pos];
                        int End = Html.IndexOf(Quote, Pos + 1);
                        if (End < 0)
                        {
                            End = Html.Length;
                        }
                        Value = Html.Substring(Pos + 1, End - Pos - 1);
                        Pos = Math.Min(End + 1, Html.Length);
                    }
                    else
                    {
                        int ValueStart = Pos;
                        while ((Pos < Html.Length) && !char.IsWhiteSpace(Html[Pos]) && (Html[Pos] != '>'))
                        {
                            Pos++;
                        }
                        Value = Html.Substring(ValueStart, Pos - ValueStart);
                    }
                }

                string XmlAttrName = XmlConvert.EncodeLocalName(AttrName);
                // XML allows an attribute once per element: the first one is kept.
                if (!AttributeNames.Contains(XmlAttrName))
                {
                    AttributeNames.Add(XmlAttrName);
                    Xml.Append(' ').Append(XmlAttrName).Append("=\"");
                    AppendEscaped(Xml, Value, true);
                    Xml.Append('"');
                }
            }

            if (SelfClosed || (Array.IndexOf(s_VoidElements, Name) >= 0))
            {
                Xml.Append(" />");
                return Pos;
            }

            Xml.Append('>');
            if (Array.IndexOf(s_RawTextElements, Name) >= 0)
            {
                int End = Html.IndexOf("</" + Name, Pos, StringComparison.OrdinalIgnoreCase);
                if (End < 0)
                {
                    End = Html.Length;
                }
                AppendEscaped(Xml, Html.Substring(Pos, End - Pos), false);
                Xml.Append("</").Append(Name).Append('>');
                return (End < Html.Length) ? SkipPast(Html, End, '>') : End;
            }

            Open.Add(Name);
            return Pos;
        }

        // Writes end tags for the open elements from the innermost down to Open[Index].
        private static void CloseDownTo(StringBuilder Xml, List<string> Open, int Index)
        {
            for (int i = Open.Count - 1; i >= Index; i--)
            {
                Xml.Append("</").Append(Open[i]).Append('>');
                Open.RemoveAt(i);
            }
        }

        private static int NameEndAt(string Html, int Pos)
        {
            while ((Pos < Html.Length) && (char.IsLetterOrDigit(Html[Pos]) || (Html[Pos] == '-') || (Html[Pos] == '_')
                                           || (Html[Pos] == ':') || (Html[Pos] == '.')))
            {
                Pos++;
            }
            return Pos;
        }

        private static string ElementName(string HtmlName)
        {
            return XmlConvert.EncodeLocalName(HtmlName.ToLowerInvariant());
        }

        private static int SkipPast(string Html, int Pos, char C)
        {
            int End = Html.IndexOf(C, Pos);
            return (End < 0) ? Html.Length : End + 1;
        }

        private static int SkipWhiteSpace(string Html, int Pos)
        {
            while ((Pos < Html.Length) && char.IsWhiteSpace(Html[Pos]))
            {
                Pos++;
            }
            return Pos;
        }

        // A comment may not hold "--" nor end with "-" in XML.
        private static void AppendComment(StringBuilder Xml, string Body)
        {
            Body = Body.Replace("--", "- -");
            if (Body.EndsWith("-", StringComparison.Ordinal))
            {
                Body = Body + " ";
            }
            Xml.Append("<!--");
            AppendAllowed(Xml, Body);
            Xml.Append("-->");
        }

        // Writes Text as XML character data (or as an attribute value when InAttribute is set).
        private static void AppendEscaped(StringBuilder Xml, string Text, bool InAttribute)
        {
            int Pos = 0;
            while (Pos < Text.Length)
            {
                char C = Text[Pos];
                if (C == '&')
                {
                    Pos = AppendReference(Xml, Text, Pos);
                    continue;
                }

                if (C == '<')
                {
                    Xml.Append("&lt;");
                }
                else if (C == '>')
                {
                    Xml.Append("&gt;");
                }
                else if ((C == '"') && InAttribute)
                {
                    Xml.Append("&quot;");
                }
                else if ((Pos + 1 < Text.Length) && XmlConvert.IsXmlSurrogatePair(Text[Pos + 1], C))
                {
                    Xml.Append(C).Append(Text[Pos + 1]);
                    Pos++;
                }
                else if (XmlConvert.IsXmlChar(C))
                {
                    Xml.Append(C);
                }
                Pos++;
            }
        }

        private static void AppendAllowed(StringBuilder Xml, string Text)
        {
            for (int Pos = 0; Pos < Text.Length; Pos++)
            {
                if ((Pos + 1 < Text.Length) && XmlConvert.IsXmlSurrogatePair(Text[Pos + 1], Text[Pos]))
                {
                    Xml.Append(Text[Pos]).Append(Text[Pos + 1]);
                    Pos++;
                }
                else if (XmlConvert.IsXmlChar(Text[Pos]))
                {
                    Xml.Append(Text[Pos]);
                }
            }
        }

        // Text[Pos] is "&". Writes a reference XML knows for it, or "&amp;" when it starts none,
        // and returns the position after what was used.
        private static int AppendReference(StringBuilder Xml, string Text, int Pos)
        {
            int End = Text.IndexOf(';', Pos + 1);
            if (End > Pos + 1)
            {
                string Reference = Text.Substring(Pos, End - Pos + 1);
                string Body = Reference.Substring(1, Reference.Length - 2);
                if ((Body == "amp") || (Body == "lt") || (Body == "gt") || (Body == "quot") || (Body == "apos"))
                {
                    Xml.Append(Reference);
                    return End + 1;
                }
                if (IsReferenceBody(Body))
                {
                    // Numeric references are decoded too, so that one naming a character XML
                    // does not allow is caught below.
                    string Decoded = WebUtility.HtmlDecode(Reference);
                    if (Decoded != Reference)
                    {
                        for (int i = 0; i < Decoded.Length; i++)
                        {
                            int CodePoint;
                            if (char.IsHighSurrogate(Decoded[i]) && (i + 1 < Decoded.Length) && char.IsLowSurrogate(Decoded[i + 1]))
                            {
                                CodePoint = char.ConvertToUtf32(Decoded[i], Decoded[i + 1]);
                                i++;
                            }
                            else if (XmlConvert.IsXmlChar(Decoded[i]))
                            {
                                CodePoint = Decoded[i];
                            }
                            else
                            {
                                continue;
                            }
                            Xml.Append("&#").Append(CodePoint).Append(';');
                        }
                        return End + 1;
                    }
                }
            }
            Xml.Append("&amp;");
            return Pos + 1;
        }

        // "name", "#123" or "#x1F".
        private static bool IsReferenceBody(string Body)
        {
            if (char.IsLetter(Body[0]))
            {
                foreach (char C in Body)
                {
                    if (!char.IsLetterOrDigit(C))
                    {
                        return false;
                    }
                }
                return true;
            }
            if ((Body[0] != '#') || (Body.Length < 2))
            {
                return false;
            }
            bool Hex = (Body[1] == 'x') || (Body[1] == 'X');
            int Start = Hex ? 2 : 1;
            if (Body.Length == Start)
            {
                return false;
            }
            for (int i = Start; i < Body.Length; i++)
            {
                if (!(char.IsDigit(Body[i]) || (Hex && Uri.IsHexDigit(Body[i]))))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
