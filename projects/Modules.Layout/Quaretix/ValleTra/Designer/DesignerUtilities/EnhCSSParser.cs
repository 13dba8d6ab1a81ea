using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Quaretix.ValleTra.Designer.DesignerUtilities
{
    /// <summary>
    /// A stylesheet made of an original CSS and the own CSS that changes it (a skin's differences).
    /// The element configuration is XML in a CSS comment (/*&lt;?xml ...&gt;&lt;css&gt;...&lt;/css&gt;*/).
    /// Values are read from the own CSS before the original; they are set in the own CSS.
    /// </summary>
    public class EnhCSSParser
    {
        private static readonly Regex Comment = new Regex(@"/\*(.*?)\*/", RegexOptions.Singleline);
        private static readonly Regex Rule = new Regex(@"([^{}]+)\{([^{}]*)\}");

        private List<KeyValuePair<string, Dictionary<string, string>>> original;
        private List<KeyValuePair<string, Dictionary<string, string>>> own;
        private string originalConfig, ownConfig;

        public string OriginalCss
        {
            set { original = Parse(value, out originalConfig); }
        }

        public string OwnCss
        {
            set { own = Parse(value, out ownConfig); }
        }

        /// <summary>
        /// The configuration XML of the original, else of the own CSS; empty without one.
        /// </summary>
        public string ConfigXMLInnerText
        {
            get { return originalConfig ?? ownConfig ?? string.Empty; }
        }

        public string GetElementData(string StyleName, string ElementName)
        {
            string value;
            if (Find(own, StyleName, false).TryGetValue(ElementName, out value) || Find(original, StyleName, false).TryGetValue(ElementName, out value))
                return value;
            return string.Empty;
        }

        public void SetElementData(string StyleName, string ElementName, string Value)
        {
            Find(own, StyleName, true)[ElementName] = Value;
        }

        /// <summary>
        /// The own values that differ from the original's (with the configuration when the original
        /// has none).
        /// </summary>
        public string DifCss
        {
            get
            {
                StringBuilder css = new StringBuilder(originalConfig == null ? ConfigComment(ownConfig) : string.Empty);
                foreach (KeyValuePair<string, Dictionary<string, string>> rule in own)
                {
                    Dictionary<string, string> differences = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (KeyValuePair<string, string> value in rule.Value)
                    {
                        string old;
                        if (!Find(original, rule.Key, false).TryGetValue(value.Key, out old) || old != value.Value)
                            differences[value.Key] = value.Value;
                    }
                    Write(css, rule.Key, differences);
                }
                return css.ToString();
            }
        }

        /// <summary>
        /// The whole stylesheet: the configuration, the original's rules with the own values, then
        /// the own rules the original lacks.
        /// </summary>
        public string ExportCss()
        {
            StringBuilder css = new StringBuilder(ConfigComment(ConfigXMLInnerText.Length == 0 ? null : ConfigXMLInnerText));
            foreach (KeyValuePair<string, Dictionary<string, string>> rule in original)
            {
                Dictionary<string, string> values = new Dictionary<string, string>(rule.Value, StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> value in Find(own, rule.Key, false))
                    values[value.Key] = value.Value;
                Write(css, rule.Key, values);
            }
            foreach (KeyValuePair<string, Dictionary<string, string>> rule in own)
                if (Find(original, rule.Key, false).Count == 0)
                    Write(css, rule.Key, rule.Value);
            return css.ToString();
        }

        private static List<KeyValuePair<string, Dictionary<string, string>>> Parse(string css, out string config)
        {
            config = null;
            List<KeyValuePair<string, Dictionary<string, string>>> rules = new List<KeyValuePair<string, Dictionary<string, string>>>();
            foreach (Match comment in Comment.Matches(css ?? string.Empty))
                if (config == null && comment.Groups[1].Value.TrimStart().StartsWith("<?xml"))
                    config = comment.Groups[1].Value;
            foreach (Match rule in Rule.Matches(Comment.Replace(css ?? string.Empty, string.Empty)))
            {
                Dictionary<string, string> values = Find(rules, rule.Groups[1].Value, true);
                foreach (string declaration in rule.Groups[2].Value.Split(';'))
                {
                    int colon = declaration.IndexOf(':');
                    if (colon > 0)
                        values[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                }
            }
            return rules;
        }

        /// <summary>
        /// The values of the rule of the selector (whitespace-insensitive); a new rule when Create.
        /// </summary>
        private static Dictionary<string, string> Find(List<KeyValuePair<string, Dictionary<string, string>>> rules, string selector, bool create)
        {
            selector = Regex.Replace(selector.Trim(), @"\s+", " ");
            foreach (KeyValuePair<string, Dictionary<string, string>> rule in rules)
                if (rule.Key == selector)
                    return rule.Value;
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (create)
                rules.Add(new KeyValuePair<string, Dictionary<string, string>>(selector, values));
            return values;
        }

        private static string ConfigComment(string config)
        {
            return config == null ? string.Empty : "/*" + config + "*/\r\n";
        }

        private static void Write(StringBuilder css, string selector, Dictionary<string, string> values)
        {
            if (values.Count == 0)
                return;
            css.Append(selector).Append(" {");
            foreach (KeyValuePair<string, string> value in values)
                css.Append(' ').Append(value.Key).Append(": ").Append(value.Value).Append(';');
            css.Append(" }\r\n");
        }
    }
}
