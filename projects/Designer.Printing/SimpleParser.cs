using System.Collections;
using System.Text;

namespace Quaretix.ValleTra.Designer.Printing
{
    /// <summary>
    /// Expands the tags of a print template: [name param="value" ...] alone (or ended by "/]"), or a
    /// pair [name ...] child text [/name]; "!" before the name sets the not flag. Parameter values
    /// are expanded first, so they may hold tags themselves. The owner answers each tag through
    /// TagProcessing; a tag it does not handle is copied as written. Nothing more is expanded once
    /// Cancelled is set.
    /// </summary>
    public class SimpleParser
    {
        public delegate void OnTagProcessing(object sender, string tagName, Hashtable parameters, bool isEndClosedTag, bool notFlag, out bool handled, out string tagResult, out bool processChildTags, out bool putCloseTag);

        public event OnTagProcessing TagProcessing;

        private bool cancelled;

        public bool Cancelled
        {
            get { return cancelled; }
            set { cancelled = value; }
        }

        public string Parse(string text)
        {
            StringBuilder result = new StringBuilder();
            int pos = 0;
            while (pos < text.Length && !cancelled)
            {
                int start = text.IndexOf('[', pos);
                int end = start < 0 ? -1 : TagEnd(text, start);
                if (end < 0)
                {
                    result.Append(text, pos, text.Length - pos);
                    break;
                }
                result.Append(text, pos, start - pos);
                pos = end + 1;
                string tag = text.Substring(start + 1, end - start - 1);
                bool single = tag.EndsWith("/");
                Hashtable parameters = new Hashtable();
                string name = ReadParameters(single ? tag.Substring(0, tag.Length - 1) : tag, parameters);
                bool notFlag = name.StartsWith("!");
                if (notFlag)
                    name = name.Substring(1);
                int close = single || name.Length == 0 || name.StartsWith("/") ? -1 : FindClose(text, pos, name);

                bool handled, processChildTags, putCloseTag;
                string tagResult;
                Raise(name, parameters, false, notFlag, out handled, out tagResult, out processChildTags, out putCloseTag);
                result.Append(handled ? tagResult : text.Substring(start, end - start + 1));
                if (close < 0)
                    continue;
                string inner = text.Substring(pos, close - pos);
                pos = close + name.Length + 3;
                if (processChildTags)
                    result.Append(Parse(inner));
                if (putCloseTag && !cancelled)
                {
                    Raise(name, parameters, true, notFlag, out handled, out tagResult, out processChildTags, out putCloseTag);
                    result.Append(handled ? tagResult : "[/" + name + "]");
                }
            }
            return result.ToString();
        }

        private void Raise(string name, Hashtable parameters, bool isEndClosedTag, bool notFlag, out bool handled, out string tagResult, out bool processChildTags, out bool putCloseTag)
        {
            handled = false;
            tagResult = string.Empty;
            processChildTags = true;
            putCloseTag = true;
            if (TagProcessing != null)
                TagProcessing(this, name, parameters, isEndClosedTag, notFlag, out handled, out tagResult, out processChildTags, out putCloseTag);
        }

        /// <summary>
        /// The index of the "]" that ends the tag opened at start (brackets inside it nest, quoted
        /// text is skipped), or -1.
        /// </summary>
        private static int TagEnd(string text, int start)
        {
            int depth = 0;
            char quote = '\0';
            for (int i = start + 1; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '[')
                    depth++;
                else if (c == ']' && depth > 0)
                    depth--;
                else if (c == ']' && quote == '\0')
                    return i;
                else if (depth == 0 && (c == '"' || c == '\''))
                    quote = quote == '\0' ? c : (quote == c ? '\0' : quote);
            }
            return -1;
        }

        /// <summary>
        /// The index of the [/name] that closes a tag of the name (pairs of the same name inside
        /// nest), or -1 when the tag has none.
        /// </summary>
        private static int FindClose(string text, int from, string name)
        {
            string closing = "[/" + name + "]";
            int depth = 0;
            for (int i = text.IndexOf('[', from); i >= 0; i = text.IndexOf('[', i + 1))
            {
                if (string.CompareOrdinal(text, i, closing, 0, closing.Length) == 0)
                {
                    if (depth == 0)
                        return i;
                    depth--;
                    continue;
                }
                int n = i + (i + 1 < text.Length && text[i + 1] == '!' ? 2 : 1);
                int end = TagEnd(text, i);
                if (end > 0 && string.CompareOrdinal(text, n, name, 0, name.Length) == 0 && n + name.Length <= end
                    && (n + name.Length == end || char.IsWhiteSpace(text[n + name.Length])) && text[end - 1] != '/')
                    depth++;
            }
            return -1;
        }

        /// <summary>
        /// Reads name="value" pairs (quoted with " or ', or bare up to white space) into the table,
        /// each value expanded; gives the tag's name.
        /// </summary>
        private string ReadParameters(string tag, Hashtable parameters)
        {
            int i = 0;
            string name = Word(tag, ref i);
            while (i < tag.Length)
            {
                string key = Word(tag, ref i);
                if (key.Length == 0)
                {
                    i++;
                    continue;
                }
                string value = string.Empty;
                if (i < tag.Length && tag[i] == '=')
                {
                    i++;
                    char quote = i < tag.Length && (tag[i] == '"' || tag[i] == '\'') ? tag[i++] : ' ';
                    int start = i, depth = 0;
                    for (; i < tag.Length && (depth > 0 || (quote == ' ' ? !char.IsWhiteSpace(tag[i]) : tag[i] != quote)); i++)
                        depth += tag[i] == '[' ? 1 : tag[i] == ']' ? -1 : 0;
                    value = Parse(tag.Substring(start, i - start));
                    i++;
                }
                parameters[key] = value;
            }
            return name;
        }

        private static string Word(string tag, ref int i)
        {
            while (i < tag.Length && char.IsWhiteSpace(tag[i]))
                i++;
            int start = i;
            while (i < tag.Length && !char.IsWhiteSpace(tag[i]) && tag[i] != '=')
                i++;
            return tag.Substring(start, i - start);
        }
    }
}
