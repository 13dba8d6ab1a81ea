/*
 * A Windows Forms label that draws a small HTML-like markup instead of plain text: B, I, S and U
 * styles, FONT, A links, IMG images from an ImageList or from system icons, BR breaks, IND
 * positioning and &nbsp; spaces. Setting Text, resizing or changing TextAlign clears the cached
 * token list, and the next OnPaint calls CreateTokens. CreateTokens splits the markup into tag and
 * text pieces, tracks the current font, colour and link while measuring and wrapping text, and
 * hands tags that carry parameters to ProcessTag. AlignTokens then shifts the finished tokens line
 * by line for TextAlign and records the content height. Painting and the mouse handlers read the
 * same token list: clicks raise OnLinkClick with a link's href, and with Hovering on, moving over
 * a link highlights all tokens of that link.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Quaretix.Utils;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
    public class AVHTMLLabel : System.Windows.Forms.Label, IDisposable
    {
        #region Private members

        /// <summary>
        /// Markup source for the layout; it takes the place of the base Label text (see the Text
        /// property).
        /// </summary>
        private string text = string.Empty;
        // Created here, before the base constructor: Mono's Label constructor already calls OnTextAlignChanged.
        private List<TokenInfo> tokens = new List<TokenInfo>();
        /// <summary>
        /// Source for idx: images; while it is null, idx: sources add nothing during layout.
        /// </summary>
        private ImageList imageList;
        private int lastLineIndex;

        /// <summary>
        /// Colour, href and Guid of the A tag being laid out, copied into each token created while
        /// linkProcessing is true.
        /// </summary>
        private Color actualLinkColor;
        private string actualLinkLink;
        // used while link processing
        private Guid actualLinkID;

        /// <summary>
        /// Height measured by the last AlignTokens run, returned by ContentHeight.
        /// </summary>
        private int contentHeight;

        // flag for link processing
        private bool linkProcessing = false;

        // link parameters
        private Color linkColor = Color.Blue;
        private bool hovering = false;
        private bool imageHoverEnabled = true;
        private Color imageHoverColor = Color.Blue;
        private float imageHoverPercent = 50;

        /// <summary>
        /// Font and colour saved by the last FONT tag and restored by /FONT; a single slot, not a
        /// stack.
        /// </summary>
        private Font stackFont = null;
        private Color stackColor = Color.Black;

        private bool autoHeight = false;
        /// <summary>
        /// Left margin: the pen starts here on every line and the IND x value is counted from it.
        /// </summary>
        private int leftIndent = 0;

        #endregion
        
        // constructor
        public AVHTMLLabel() : base()
        {
            tokens = new List<TokenInfo>();
        }

        #region Delegates

        /// <summary>
        /// Raised by OnMouseClick with the href of the clicked link, or an empty string for an A
        /// tag without href.
        /// </summary>
        public delegate void LinkClick(object sender, string link);
        public event LinkClick OnLinkClick;

        #endregion

        /// <summary>
        /// Evaluation of true HTML content height
        /// </summary>
        /// <returns>Height of content</returns>
        public int ContentHeight()
        {
            // Reading Handle creates the window handle if there is none yet, so this also works
            // before the control is shown. The token list is rebuilt with a temporary Graphics and
            // stays filled, so the paint that Invalidate requests reuses this layout unless
            // something clears the list first; the value returned is what AlignTokens stored.
            using (Graphics graphics = Graphics.FromHwnd(this.Handle))
            {
                tokens.Clear();
                PaintEventArgs e = new PaintEventArgs(graphics, this.ClientRectangle);
                CreateTokens(e);
                this.Invalidate();
                return contentHeight;
            }
        }

        #region Measure Code
        /// <summary>
        /// Despite its name it returns the whole bounding rectangle of the text: CreateTokens uses
        /// its Width for placement and its Height for line heights. The layout box is 10000 by 100,
        /// so one line up to that width fits unwrapped, and the single character range spans the
        /// whole string.
        /// </summary>
        public static RectangleF MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            StringFormat format = new StringFormat();
            RectangleF rect = new RectangleF(0, 0, 10000, 100);
            CharacterRange[] ranges =
                     { new CharacterRange(0, text.Length) };
            Region[] regions = new Region[1];

            format.SetMeasurableCharacterRanges(ranges);

            regions = graphics.MeasureCharacterRanges(
                text, font, rect, format);
            rect = regions[0].GetBounds(graphics);

            return rect;
        }
        #endregion

        /// <summary>
        /// My ReplaceEx method - used ignore case
        /// </summary>
        /// <param name="original">Original content</param>
        /// <param name="pattern">Pattern to search</param>
        /// <param name="replacement">Replacement on the place of pattern</param>
        /// <returns>Modified content</returns>
        #region My ReplaceEx Method
        // method ReplaceEx ignoring case
        private static string ReplaceEx(string original,
                                  string pattern, string replacement)
        {
            // Returns an empty string, not null, when any argument is null. Matching compares
            // upper-cased copies, so "&NBSP;" and "&nbsp;" are both replaced, while unmatched text
            // is copied from the original with its own case.
            if (original == null || pattern == null || replacement == null)
                return String.Empty;

            int count, position0, position1;
            count = position0 = position1 = 0;
            string upperString = original.ToUpper();
            string upperPattern = pattern.ToUpper();
            // inc is the most the result can grow: original.Length / pattern.Length is the highest
            // possible number of matches, times the growth per match. For "&nbsp;" to "<NBSP>"
            // (both 6 characters) it is zero, and Math.Max keeps the buffer from shrinking below
            // the original length when the replacement is shorter.
            int inc = (original.Length / pattern.Length) *
                      (replacement.Length - pattern.Length);
            char[] chars = new char[original.Length + Math.Max(0, inc)];
            // Each pass copies the text between the previous match end (position0) and the next
            // match start (position1), then the replacement, and moves position0 past the match.
            // Example: "a&nbsp;b" copies "a", then "<NBSP>", and position0 becomes 7.
            while ((position1 = upperString.IndexOf(upperPattern,
                                              position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = original[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + pattern.Length;
            }
            // position0 stays 0 only when nothing matched, since a match at index 0 also moves it
            // to the pattern length, so the original string is returned unchanged.
            if (position0 == 0) return original;

            for (int i = position0; i < original.Length; ++i)
                chars[count++] = original[i];
            return new string(chars, 0, count);
        }

        #endregion

        #region Overriden Main Method

        /// <summary>
        /// Rebuilds the token list from text in one left-to-right pass. xpos and ypos are the pen
        /// position and lineHeight the tallest piece on the current line; ProcessTag gets them by
        /// reference so IND, FONT and IMG can move the pen, swap font or colour and grow the line.
        /// Text pieces are measured with e.Graphics and placed through AddToken, wrapping at the
        /// client width. Link, font-slot and line-index state is shared with ProcessTag and
        /// AddToken through fields.
        /// </summary>
        private void CreateTokens(PaintEventArgs e)
        {
            // -1 means no line has started; the first text token or image moves it to 0.
            lastLineIndex = -1;
            tokens.Clear();
            // Turns tags into separate pieces for the split. "&nbsp;" becomes a tag, self-closing
            // "/>" is reduced to ">", and every tag is wrapped in pipes. Example: "a<b>c" becomes
            // "a<|b|>c", which splits into "a", "|b|", "c". A piece that starts with '|' is
            // therefore a tag.
            string parsedText = ReplaceEx(text, "&nbsp;", "<NBSP>").Replace("/>", ">").Replace("<", "<|").Replace(">", "|>");
            string[] textParts = parsedText.Split(new char[] { '<', '>' });

            // Each pass starts from the control's ForeColor, Font and LeftIndent; tags only change
            // these local copies.
            Color actualColor = this.ForeColor;
            Font actualFont = this.Font;
            float xpos = leftIndent;
            float ypos = 0;
            float lineHeight = 0;
            for (int i = 0; i <= textParts.Length - 1; i++)
            {
                // Entities are decoded only after the split, so an escaped angle bracket ends up
                // as literal text and never starts or ends a tag.
                string actualText = textParts[i].Replace("&gt;", ">").Replace("&lt;", "<");
                if (actualText != string.Empty)
                {
                    if (actualText.StartsWith("|"))
                    {
                        // Takes what lies between the first and last pipe, trimmed and
                        // upper-cased, so "|br|" gives "BR". A tag with parameters such as "|font
                        // size=10|" gives "FONT SIZE=10", matches none of the plain names below
                        // and ends in the parameter-parsing branch.
                        string tagName = actualText.Substring(1, actualText.LastIndexOf('|') - 1).Trim().ToUpper();
                        // Plain tags need no parameters. B, I, S and U create a new Font with the
                        // style bit OR-ed in; their closing tags XOR the same bit, which removes
                        // what the opening tag added. /A ends the current link and /FONT restores
                        // the one saved font and colour.
                        if (tagName == "/A")
                            linkProcessing = false;
                        else if (tagName == "/FONT")
                        {
                            actualFont = this.stackFont;
                            actualColor = this.stackColor;
                        }
                        else if (tagName == "B")
                            actualFont = new Font(actualFont, actualFont.Style | FontStyle.Bold);
                        else if (tagName == "/B")
                            actualFont = new Font(actualFont, actualFont.Style ^ FontStyle.Bold);
                        else if (tagName == "I")
                            actualFont = new Font(actualFont, actualFont.Style | FontStyle.Italic);
                        else if (tagName == "/I")
                            actualFont = new Font(actualFont, actualFont.Style ^ FontStyle.Italic);
                        else if (tagName == "S")
                            actualFont = new Font(actualFont, actualFont.Style | FontStyle.Strikeout);
                        else if (tagName == "/S")
                            actualFont = new Font(actualFont, actualFont.Style ^ FontStyle.Strikeout);
                        else if (tagName == "U")
                            actualFont = new Font(actualFont, actualFont.Style | FontStyle.Underline);
                        else if (tagName == "/U")
                            actualFont = new Font(actualFont, actualFont.Style ^ FontStyle.Underline);
                        else if (tagName == "NBSP")
                            xpos += e.Graphics.MeasureString(" ", actualFont).Width;
                        else if (tagName == "BR")
                        {
                            // A line break moves down by the tallest piece on the line; on an
                            // empty line the height of a measured "|" in the current font is used
                            // instead, so consecutive BR tags still add space. The pen returns to
                            // LeftIndent.
                            if (lineHeight == 0)
                                ypos += MeasureDisplayStringWidth(e.Graphics, "|", actualFont).Height;
                            else
                                ypos += lineHeight;
                            xpos = leftIndent;
                            lineHeight = 0;
                        }
                        else
                        {
                            // Any other tag is tokenized with '=' as a symbol character and white
                            // space skipped. The first token is the tag name; the rest are read in
                            // threes (name, the token after it, value) into parameters, e.g. img
                            // src=idx:2 width=20 gives src and width entries.
                            StringTokenizer t = new StringTokenizer(actualText.Substring(1, actualText.LastIndexOf('|') - 1).Trim());
                            t.IgnoreWhiteSpace = true;
                            t.SymbolChars = new char[] { '=' };
                            Hashtable parameters = new Hashtable();

                            #region HTML parameters parsing
                            Token token = t.Next();
                            string actualTag = token.Value;

                            do
                            {
                                token = t.Next();
                                if (token.Kind == TokenKind.Finished)
                                {
                                    break;
                                }
                                else
                                {
                                    // Names are lower-cased, so SRC and src both match the lookups
                                    // in ProcessTag; the token after the name is skipped without
                                    // being checked.
                                    string paramName = token.Value.ToLower();
                                    t.Next();
                                    token = t.Next();
                                    string value = token.Value;

                                    // A quoted value keeps what lies between its first character
                                    // and its last double quote, so "5" written with quotes
                                    // becomes 5.
                                    if (value.StartsWith("\""))
                                        value = value.Substring(1, value.LastIndexOf('"') - 1);

                                    // Hashtable.Add throws on a key that is already present, so a
                                    // tag that repeats a parameter name stops layout with an
                                    // exception.
                                    parameters.Add(paramName, value);
                                }
                            }
                            while (token.Kind == TokenKind.Finished == false);
                            #endregion

                            float paramWidth = 0;
                            float paramHeight = 0;
                            // The tag name is upper-cased here, so ProcessTag compares against
                            // upper-case names only.
                            ProcessTag(actualTag.ToUpper(), parameters, ref xpos, ref ypos, ref paramWidth, ref paramHeight, ref lineHeight, ref actualFont, ref actualColor);
                        }
                    }
                    else
                    {
                        // Plain text piece: measured whole first, then placed at once if it fits
                        // or split on spaces otherwise.
                        RectangleF actualRect = MeasureDisplayStringWidth(e.Graphics, actualText, actualFont);
                        // count is how many white-space characters Trim removes from both ends;
                        // their width is added so the piece's width also covers its surrounding
                        // spaces. One space is measured with MeasureString, several as a run of
                        // that many spaces. Example: "and  " has count 2, so the width of two
                        // spaces is added.
                        int count = actualText.Length - actualText.Trim().Length;
                        if(count > 0)
                        {
                            if (count == 1)
                                actualRect.Width += e.Graphics.MeasureString(" ", actualFont).Width;
                            else
                            {
                                StringBuilder sbuilder = new StringBuilder(count);
                                do
                                {
                                    sbuilder.Append(' ');
                                }
                                while(sbuilder.Length < count);
                                actualRect.Width += MeasureDisplayStringWidth(e.Graphics, sbuilder.ToString(), actualFont).Width;
                                sbuilder = null;
                            }
                        }
                        // lineHeight grows to the tallest piece on the line; BR and wrapping use
                        // it as the step down.
                        if (actualRect.Height > lineHeight)
                            lineHeight = actualRect.Height;
                        // Fits entirely: one token at the pen, and the pen moves right by its
                        // width. The test is strict, so a piece ending exactly at the client width
                        // goes to the wrapping branch.
                        if ((actualRect.Width + xpos) < this.ClientSize.Width)
                        {
                            AddToken(actualText, actualColor, actualFont, xpos, ypos, actualRect.Width, actualRect.Height);
                            xpos += actualRect.Width;
                        }
                        else
                        {
                            // Wrapping: words are joined back one at a time into actualToken and
                            // measured. When adding a word passes the client width, the run
                            // gathered before it (lastToken) becomes a token at the pen, the pen
                            // moves to the next line and the word starts a new run. Example: if
                            // "aa bb cc" is too wide but "aa bb" fits, "aa bb" is emitted, then
                            // "cc" starts the next line and is emitted after the loop.
                            string[] textParts2 = actualText.Split(new char[] { ' ' });
                            string lastToken = string.Empty;
                            string actualToken = string.Empty;
                            for (int j = 0; j <= textParts2.Length - 1; j++)
                            {
                                // An empty part, from a leading or doubled space, starts the run
                                // as a single space so the run is not empty.
                                if (actualToken == string.Empty)
                                    actualToken = textParts2[j] == string.Empty ? " " : textParts2[j];
                                else
                                    actualToken += ' ' + textParts2[j];

                                RectangleF actualTokenRect = MeasureDisplayStringWidth(e.Graphics, actualToken, actualFont);
                                if (actualTokenRect.Height > lineHeight)
                                    lineHeight = actualTokenRect.Height;
                                // If the very first word already overflows, lastToken is still
                                // empty, so nothing is emitted and the word just moves to the next
                                // line on its own.
                                if ((actualTokenRect.Width + xpos) > this.ClientSize.Width)
                                {
                                    if (lastToken != string.Empty)
                                    {
                                        RectangleF lastTokenRect = MeasureDisplayStringWidth(e.Graphics, lastToken, actualFont);
                                        AddToken(lastToken, actualColor, actualFont, xpos, ypos, lastTokenRect.Width, lastTokenRect.Height);
                                    }
                                    xpos = leftIndent;
                                    ypos += lineHeight;
                                    lineHeight = 0;
                                    actualToken = textParts2[j];
                                }
                                lastToken = actualToken;
                            }
                            // The run still pending after the last word is placed and the pen
                            // advances past it, so following text continues on the same line.
                            if (lastToken != string.Empty)
                            {
                                RectangleF lastTokenRect = MeasureDisplayStringWidth(e.Graphics, lastToken, actualFont);
                                AddToken(lastToken, actualColor, actualFont, xpos, ypos, lastTokenRect.Width, lastTokenRect.Height);
                                xpos += lastTokenRect.Width;
                            }
                        }
                    }
                }
            }
            // Alignment runs after the whole pass because centring and right alignment need each
            // line's total width.
            AlignTokens();
        }

        /// <summary>
        /// Handles tags that carry parameters: IND, FONT, A and IMG; any other name is ignored. It
        /// moves the caller's pen, line height, font and colour through the ref parameters and
        /// writes link, font-slot and line-index state into fields that AddToken and CreateTokens
        /// read. width and height return the size chosen for an image.
        /// </summary>
        private void ProcessTag(string tagName, Hashtable parameters, ref float xpos, ref float ypos, ref float width, ref float height, ref float lineHeight, ref Font currentFont, ref Color currentColor)
        {
            // IND sets the pen directly: x is counted from LeftIndent, y from the top of the
            // content. A missing or non-integer value leaves that coordinate alone. Example: with
            // LeftIndent 10, ind x=50 puts the pen at 60.
            if (tagName == "IND")
            {
                int valuePart = 0;
                if (parameters.ContainsKey("x") && int.TryParse(parameters["x"].ToString(), out valuePart))
                    xpos = valuePart + leftIndent;
                if (parameters.ContainsKey("y") && int.TryParse(parameters["y"].ToString(), out valuePart))
                    ypos = valuePart;
                return;
            }
            // FONT saves the current font and colour in stackFont and stackColor before replacing
            // them, and /FONT restores that pair. Only one level is kept, so an inner FONT
            // overwrites what an outer one saved.
            if (tagName == "FONT")
            {
                stackColor = currentColor;
                Color usedColor;
                float fontSize;
                string fontFamily;
                if (parameters.ContainsKey("size"))
                {
                    // The dot in size is replaced by the current UI culture's currency decimal
                    // separator before Convert.ToSingle, so "10.5" is passed as "10,5" where that
                    // separator is a comma.
                    fontSize = Convert.ToSingle(parameters["size"].ToString().Replace(".", System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator)); ;
                }
                else
                    fontSize = currentFont.Size;
                if (parameters.ContainsKey("family"))
                    fontFamily = parameters["family"].ToString();
                else
                    fontFamily = currentFont.FontFamily.Name;
                if (parameters.ContainsKey("color"))
                {
                    // color is a comma list: three numbers are red, green, blue; four are alpha,
                    // red, green, blue in Color.FromArgb order. "255,0,0" is opaque red,
                    // "128,255,0,0" half-transparent red; any other count keeps the current
                    // colour.
                    string[] parts = parameters["color"].ToString().Split(new char[] {','});
                    if (parts.Length == 3)
                        usedColor = Color.FromArgb(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
                    else if (parts.Length == 4)
                        usedColor = Color.FromArgb(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
                    else
                        usedColor = currentColor;
                }
                else
                    usedColor = currentColor;
                stackFont = currentFont;
                stackColor = currentColor;
                // The new Font is built from family and size only, so bold, italic or other styles
                // active before the FONT tag do not carry into it.
                currentFont = new Font(fontFamily, fontSize);
                currentColor = usedColor;
            }
            else if (tagName == "A")
            {
                // Every A tag gets a fresh Guid that all tokens and images created until /A share,
                // which lets OnMouseMove highlight a link that wrapped across several tokens as
                // one. Without a color parameter the link uses linkColor.
                actualLinkID = Guid.NewGuid();
                actualLinkColor = linkColor;
                if (parameters.ContainsKey("color"))
                {
                    string[] parts = parameters["color"].ToString().Split(new char[] { ',' });
                    if (parts.Length == 3)
                        actualLinkColor = Color.FromArgb(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
                    else if (parts.Length == 4)
                        actualLinkColor = Color.FromArgb(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
                }
                // A link without href gets an empty string, and clicking it still raises
                // OnLinkClick with that empty value.
                if (parameters.ContainsKey("href"))
                    actualLinkLink = parameters["href"].ToString();
                else
                    actualLinkLink = string.Empty;
                linkProcessing = true;
            }
            else if (tagName == "IMG")
            {
                // Only src is read for the source. "idx:N" takes image N from ImageList and needs
                // ImageList set; "systemicons:name", in any case, takes a system icon. Any other
                // src adds nothing.
                if (parameters.ContainsKey("src"))
                {
                    string fileName = parameters["src"].ToString();
                    if (fileName.IndexOf("idx:") > -1 && imageList != null)
                    {
                        // Everything after the first colon, trimmed, must parse as an integer, or
                        // Convert.ToInt32 throws.
                        fileName = fileName.Substring(fileName.IndexOf(":") + 1).Trim();
                        TokenInfo token = new TokenInfo();
                        token.ImageIndex = Convert.ToInt32(fileName);
                        token.TokenType = TokenType.Image;

                        token.X = xpos;
                        token.Y = ypos;
                        tokens.Add(token);

                        // The token is already in the list; being a reference, it is updated in
                        // place to the link's type, colour, href and Guid.
                        if (linkProcessing)
                        {
                            token.TokenType = TokenType.LinkImage;
                            token.Color = actualLinkColor;
                            token.Link = actualLinkLink;
                            token.ID = actualLinkID;
                        }

                        // width and height default to the ImageList's ImageSize.
                        if (parameters.ContainsKey("width"))
                            width = Convert.ToSingle(parameters["width"].ToString());
                        else
                            width = imageList.ImageSize.Width;
                        if (parameters.ContainsKey("height"))
                        {
                            height = Convert.ToSingle(parameters["height"].ToString());
                            // A height larger than the image pushes it down by half the
                            // difference: height 24 for a 16-pixel image adds 4 to Y.
                            token.Y += (height - imageList.ImageSize.Height) / 2;
                        }
                        else
                            height = imageList.ImageSize.Height;

                        token.Width = width;
                        token.Height = height;

                        if ((xpos + token.Width) > this.ClientSize.Width)
                        {
                            xpos = leftIndent;
                            token.X = 0;
                            lastLineIndex += 1;
                            token.LineNo = lastLineIndex;
                            ypos += token.Height;
                            lineHeight = token.Height;
                        }
                        else
                        {
                            if (height > lineHeight)
                                lineHeight = height;
                            xpos += token.Width;
                            if (lastLineIndex == -1)
                                lastLineIndex += 1;
                            token.LineNo = lastLineIndex;
                        }
                    }
                    else if (fileName.ToLower().IndexOf("systemicons:") > -1)
                    {
                        // The icon name is lower-cased for GetSystemIcon; an unknown name yields
                        // null and nothing is added.
                        fileName = fileName.Substring(fileName.IndexOf(":") + 1).Trim().ToLower();
                        Icon systemIcon = GetSystemIcon(fileName);
                        if (systemIcon != null)
                        {
                            TokenInfo token = new TokenInfo();
                            token.ImageIndex = -1;
                            token.TokenType = TokenType.Image;

                            token.X = xpos;
                            token.Y = ypos;
                            // The name is kept in Token, with ImageIndex -1, so OnPaint can tell
                            // this from an ImageList image and fetch the icon again by name; the
                            // icon fetched here only supplies the default size and is disposed
                            // below.
                            token.Token = fileName;
                            tokens.Add(token);

                            if (linkProcessing)
                            {
                                token.TokenType = TokenType.LinkImage;
                                token.Color = actualLinkColor;
                                token.Link = actualLinkLink;
                                token.ID = actualLinkID;
                            }

                            if (parameters.ContainsKey("width"))
                                width = Convert.ToSingle(parameters["width"].ToString());
                            else
                                width = systemIcon.Width;
                            if (parameters.ContainsKey("height"))
                            {
                                height = Convert.ToSingle(parameters["height"].ToString());
                                token.Y += (height - systemIcon.Height) / 2;
                            }
                            else
                                height = systemIcon.Height;

                            token.Width = width;
                            token.Height = height;

                            if ((xpos + token.Width) > this.ClientSize.Width)
                            {
                                xpos = leftIndent;
                                token.X = 0;
                                lastLineIndex += 1;
                                token.LineNo = lastLineIndex;
                                ypos += token.Height;
                                lineHeight = token.Height;
                            }
                            else
                            {
                                if (height > lineHeight)
                                    lineHeight = height;
                                xpos += token.Width;
                                if (lastLineIndex == -1)
                                    lastLineIndex += 1;
                                token.LineNo = lastLineIndex;
                            }

                            // Do not forget to dispose it!
                            systemIcon.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs at the end of CreateTokens on the finished list. For each line index from 0 to
        /// lastLineIndex it sums token widths, takes the tallest token, vertically centres the
        /// tokens of lines holding an Image token, and shifts the line for centre or right
        /// alignment. It then stores the content height, setting Height when AutoHeight is on,
        /// before applying any vertical shift to all tokens at once.
        /// </summary>
        private void AlignTokens()
        {
            // **************************
            // Process horizontal align...
            // **************************
            int x_align;
            int y_align;
            // x_align 0, 1, 2 mean left, centre, right; y_align 0, 1, 2 mean top, middle, bottom.
            switch (this.TextAlign)
            {
                case ContentAlignment.TopCenter:
                    x_align = 1;
                    y_align = 0;
                    break;

                case ContentAlignment.TopRight:
                    x_align = 2;
                    y_align = 0;
                    break;

                case ContentAlignment.MiddleCenter:
                    x_align = 1;
                    y_align = 1;
                    break;

                case ContentAlignment.MiddleLeft:
                    x_align = 0;
                    y_align = 1;
                    break;

                case ContentAlignment.MiddleRight:
                    x_align = 2;
                    y_align = 1;
                    break;

                case ContentAlignment.BottomCenter:
                    x_align = 1;
                    y_align = 2;
                    break;

                case ContentAlignment.BottomRight:
                    x_align = 2;
                    y_align = 2;
                    break;

                // TopLeft and BottomLeft both land here and get top-left placement.
                default:
                    x_align = 0;
                    y_align = 0;
                    break;
            }

            // With no tokens there is nothing to place, and contentHeight keeps its previous
            // value.
            if (tokens.Count == 0) return;

            // lines[i] holds the height of line i, used below to add the last line's height to the
            // bottom.
            List<float> lines = new List<float>(lastLineIndex + 1);

            for (int i = 0; i <= lastLineIndex; i++)
            {
                float lineWidth = 0;
                float lineHeight = 0;
                bool haveImage = false;

                // Each line is found by scanning the whole list for tokens with that LineNo, so
                // the work grows with lines times tokens.
                foreach (TokenInfo token in tokens)
                {
                    if (token.LineNo == i)
                    {
                        if(token.TokenType == TokenType.Image)
                            haveImage = true;
                        lineWidth += token.Width;
                        if (token.Height > lineHeight)
                            lineHeight = token.Height;
                    }
                }

                // Center images (text is rendered on line bottom)
                if (haveImage)
                {
                    // Only TokenType.Image marks such a line, not LinkImage. Shorter pieces move
                    // down by half the gap: in a 32-high line, 16-high text moves by 8.
                    foreach (TokenInfo token in tokens)
                    {
                        if (token.LineNo == i)
                        {
                            token.Y += (lineHeight - token.Height) / 2;
                        }
                    }
                }

                lines.Add(lineHeight);

                // Centre adds half the free width, right adds all of it: client width 200 and line
                // width 120 give 40 or 80.
                if (x_align != 0)
                {
                    float xAdder;
                    if (x_align == 1)
                        xAdder = (this.ClientSize.Width - lineWidth) / 2;
                    else
                        xAdder = this.ClientSize.Width - lineWidth;

                    foreach (TokenInfo token in tokens)
                    {
                        if (token.LineNo == i)
                            token.X += xAdder;
                    }

                }
            }

            // add real height
            float bottom = 0;
            int lineNo = 0;
            foreach (TokenInfo token in tokens)
            {
                if (token.Y > bottom)
                    bottom = token.Y;
                lineNo = token.LineNo;
            }
            if (lines.Count >= lineNo)
                bottom += lines[lineNo];

            // With AutoHeight the control's Height is set to the content height, truncated to int.
            if (this.autoHeight)
                this.Height = (int)bottom;

            this.contentHeight = (int)bottom;

            // **************************
            // Process vertical align...
            // **************************

            // This is important!!! Vertical processing must be in this place!

            if (y_align != 0)
            {
                // Shifts every token by the free height, half of it for middle: client height 100
                // and bottom 60 give 20 for middle, 40 for bottom. bottom is computed before this
                // shift, so contentHeight does not include it.
                float yAdder;
                if (y_align == 1)
                    yAdder = (this.ClientSize.Height - bottom) / 2;
                else
                    yAdder = (this.ClientSize.Height - bottom);

                foreach (TokenInfo token in tokens)
                {
                    token.Y += yAdder;
                }
            }
        }

        #region Tokens handling

        /// <summary>
        /// One placed piece, a run of text, an ImageList image or a system icon, with its position,
        /// size, line index and, for links, href and link Guid. CreateTokens, ProcessTag, AddToken
        /// and AlignTokens create and move them; OnPaint and the mouse handlers read them and
        /// change only State.
        /// </summary>
        private class TokenInfo
        {
            private string token;
            private Color color;
            private Font font;
            private float x;
            private float y;
            private float width;
            private float height;
            private int lineNo;
            private int imageIndex;
            private TokenType tokenType;
            /// <summary>
            /// Hover state set by OnMouseMove: 1 while the pointer is over this token's link, 0
            /// otherwise; OnPaint underlines Link tokens and tints LinkImage images in state 1.
            /// </summary>
            private int state;
            private string link;
            /// <summary>
            /// Shared by every token of one A tag; tokens outside a link keep Guid.Empty.
            /// </summary>
            private Guid linkID;

            public TokenType TokenType
            {
                get { return tokenType; }
                set { tokenType = value; }
            }

            public string Token
            {
                get { return token; }
                set { token = value; }
            }

            public Color Color
            {
                get { return color; }
                set { color = value; }
            }

            public Font Font
            {
                get { return font; }
                set { font = value; }
            }

            public float X
            {
                get { return x; }
                set { x = value; }
            }

            public float Y
            {
                get { return y; }
                set { y = value; }
            }

            public float Width
            {
                get { return width; }
                set { width = value; }
            }

            public float Height
            {
                get { return height; }
                set { height = value; }
            }

            public int LineNo
            {
                get { return lineNo; }
                set { lineNo = value; }
            }

            public int ImageIndex
            {
                get { return imageIndex; }
                set { imageIndex = value; }
            }

            public int State
            {
                get { return state; }
                set { state = value; }
            }

            public string Link
            {
                get { return link; }
                set { link = value; }
            }

            public Guid ID
            {
                get { return linkID; }
                set { linkID = value; }
            }
        }

        /// <summary>
        /// Standard and Image are plain pieces; Link and LinkImage are the same pieces inside an A
        /// tag and are the only kinds that react to clicks and hovering.
        /// </summary>
        private enum TokenType
        {
            Standard = 0,
            Image = 1,
            Link = 2,
            LinkImage = 3
        }

        /// <summary>
        /// Creates a text token for the run and assigns its line index; an empty run adds nothing
        /// and returns null. A token at x 0, or the first token of the pass, opens a new line
        /// index, so lines are numbered by where their first piece lands, not by ypos.
        /// </summary>
        private TokenInfo AddToken(string token, Color color, Font font, float x, float y, float width, float height)
        {
            if (token != string.Empty)
            {
                TokenInfo tokenInfo = new TokenInfo();
                tokenInfo.Color = color;
                tokenInfo.Font = font;
                tokenInfo.Height = height;
                tokenInfo.Width = width;
                tokenInfo.X = x;
                tokenInfo.Y = y;
                tokenInfo.Token = token;

                tokenInfo.TokenType = TokenType.Standard;

                if (x == 0 || lastLineIndex == -1)
                    lastLineIndex += 1;
                tokenInfo.LineNo = lastLineIndex;
                tokens.Add(tokenInfo);

                // Inside an A tag the token becomes a link and takes the link's colour instead of
                // the current text colour.
                if (linkProcessing)
                {
                    tokenInfo.TokenType = TokenType.Link;
                    tokenInfo.Color = actualLinkColor;
                    tokenInfo.Link = actualLinkLink;
                    tokenInfo.ID = actualLinkID;
                }

                return tokenInfo;
            }
            return null;
        }

        #endregion

        #region Mouse Handling

        /// <summary>
        /// Only when a handler is attached: the first link token whose box contains the click
        /// raises OnLinkClick with its href. The box includes its left, right and bottom edges but
        /// not its top.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (OnLinkClick != null)
            {
                foreach (TokenInfo token in tokens)
                {
                    if (e.X >= token.X && e.X <= (token.X + token.Width) && e.Y > token.Y && e.Y <= (token.Y + token.Height) && (token.TokenType == TokenType.Link || token.TokenType == TokenType.LinkImage))
                    {
                        OnLinkClick(this, token.Link);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while Hovering is true. If the pointer is over a link token, every token
        /// sharing its link Guid goes to state 1 with the hand cursor, and the rest go to 0; over
        /// no link, every token and the cursor are reset. Invalidate is requested when mustRepaint
        /// is set, so OnPaint redraws underline and tint.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool mustRepaint = false;
            bool hadLink = false;
            if (hovering)
            {
                foreach (TokenInfo token in tokens)
                {
                    if (e.X >= token.X && e.X <= (token.X + token.Width) && e.Y > token.Y && e.Y <= (token.Y + token.Height) && (token.TokenType == TokenType.Link || token.TokenType == TokenType.LinkImage))
                    {
                        // The inner loop covers all tokens, so every piece of a wrapped link
                        // changes state together.
                        foreach (TokenInfo token2 in tokens)
                        {
                            if (token2.ID == token.ID)
                            {
                                hadLink = true;
                                if (token2.State != 1)
                                {
                                    token2.State = 1;
                                    this.Cursor = Cursors.Hand;
                                    mustRepaint = true;
                                }
                            }
                            else
                            {
                                if (token2.State != 0)
                                {
                                    token2.State = 0;
                                    mustRepaint = false;
                                }
                            }
                        }
                        break;
                    }
                }
                if (!hadLink)
                {
                    foreach (TokenInfo token2 in tokens)
                    {
                        if (token2.State != 0)
                        {
                            token2.State = 0;
                            mustRepaint = true;
                        }
                    }
                    if (this.Cursor != Cursors.Default)
                        this.Cursor = Cursors.Default;
                }
                if (mustRepaint)
                    this.Invalidate();
            }
        }

        /// <summary>
        /// Entering or leaving the control resets the cursor, so a hand cursor from a link does not
        /// remain after the pointer leaves.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Cursor = Cursors.Default;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Cursor = Cursors.Default;
        }

        #endregion

        #endregion

        #region SystemIcon Handling

        /// <summary>
        /// Returns system icon
        /// </summary>
        /// <param name="value">Specified system icon</param>
        /// <returns>Icon of system application</returns>
        private Icon GetSystemIcon(string value)
        {
            // Maps a lower-case name to one of the SystemIcons and wraps its handle in a new Icon;
            // any other name gives null. Callers dispose the returned Icon after use, both during
            // layout and in OnPaint.
            Icon systemIcon = null;
            if (value == "application")
                systemIcon = Icon.FromHandle(SystemIcons.Application.Handle);
            else if (value == "asterisk")
                systemIcon = Icon.FromHandle(SystemIcons.Asterisk.Handle);
            else if (value == "error")
                systemIcon = Icon.FromHandle(SystemIcons.Error.Handle);
            else if (value == "exclamation")
                systemIcon = Icon.FromHandle(SystemIcons.Exclamation.Handle);
            else if (value == "hand")
                systemIcon = Icon.FromHandle(SystemIcons.Hand.Handle);
            else if (value == "information")
                systemIcon = Icon.FromHandle(SystemIcons.Information.Handle);
            else if (value == "question")
                systemIcon = Icon.FromHandle(SystemIcons.Question.Handle);
            else if (value == "warning")
                systemIcon = Icon.FromHandle(SystemIcons.Warning.Handle);
            else if (value == "winlogo")
                systemIcon = Icon.FromHandle(SystemIcons.WinLogo.Handle);

            return systemIcon;
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Hides Label.Text with new, so the markup lives in the private field and the base label's
        /// text is not set; Browsable(false) keeps it out of the property grid. Only a changed
        /// value clears the tokens and requests a repaint, which then re-parses.
        /// </summary>
        [Browsable(false)]
        public new string Text
        {
            get { return text; }
            set
            {
                if (value != text)
                {
                    text = value;
                    // Clearing is what makes the next OnPaint call CreateTokens again.
                    tokens.Clear();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Draws only the cached tokens and does not call the base Label painting. The list is
        /// built lazily when empty; with empty text it stays empty, so CreateTokens runs again on
        /// each paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (tokens.Count == 0) CreateTokens(e);

            foreach (TokenInfo token in tokens)
            {
                switch (token.TokenType)
                {
                    case TokenType.Standard:
                        {
                            e.Graphics.DrawString(token.Token, token.Font, new SolidBrush(token.Color), new PointF(token.X, token.Y));
                        }break;

                    case TokenType.Link:
                        {
                            // A hovered link (state 1) is drawn with the underline style added to
                            // its font.
                            if (token.State == 0)
                                e.Graphics.DrawString(token.Token, token.Font, new SolidBrush(token.Color), new PointF(token.X, token.Y));
                            else
                                e.Graphics.DrawString(token.Token, new Font(token.Font, token.Font.Style | FontStyle.Underline), new SolidBrush(token.Color), new PointF(token.X, token.Y));
                        }break;

                    case TokenType.Image:
                        {
                            // An empty Token means an ImageList image, drawn at its own size;
                            // otherwise Token names a system icon, fetched again and disposed
                            // after drawing.
                            if (token.Token == null || token.Token == string.Empty)
                                e.Graphics.DrawImage(imageList.Images[token.ImageIndex], token.X, token.Y);
                            else
                            {
                                Icon systemIcon = GetSystemIcon(token.Token);
                                if (systemIcon != null)
                                {
                                    e.Graphics.DrawIcon(systemIcon, (int)token.X, (int)token.Y);
                                    systemIcon.Dispose();
                                }
                            }
                        }break;

                    case TokenType.LinkImage:
                        {
                            // ImageIndex -1 marks a system icon; when ImageList is null the icon
                            // path is taken as well.
                            if (token.ImageIndex == -1 || imageList == null)
                            {
                                Icon systemIcon = GetSystemIcon(token.Token);
                                if (systemIcon != null)
                                {
                                    e.Graphics.DrawIcon(systemIcon, (int)token.X, (int)token.Y);
                                    systemIcon.Dispose();
                                }
                            }
                            else if (token.State == 1 && imageHoverEnabled)
                            {
                                // Hover tint: for each pixel that is not fully transparent,
                                // ImageHoverPercent of ImageHoverColor is added to each channel,
                                // capped at 255, and the pixel is written back opaque. Example:
                                // colour (0,0,200) at 50 percent adds (0,0,100), so (10,20,30)
                                // becomes (10,20,130).
                                int actualR, actualG, actualB;
                                Bitmap bitmap = imageList.Images[token.ImageIndex] as Bitmap;
                                for (int y = 0; y <= bitmap.Height - 1; y++)
                                {
                                    for (int x = 0; x <= bitmap.Width - 1; x++)
                                    {
                                        Color pixelColor = bitmap.GetPixel(x, y);
                                        if (pixelColor.A > 0)
                                        {
                                            actualR = Convert.ToInt32(Math.Min(imageHoverColor.R * (imageHoverPercent / 100) + pixelColor.R, 255));
                                            actualG = Convert.ToInt32(Math.Min(imageHoverColor.G * (imageHoverPercent / 100) + pixelColor.G, 255));
                                            actualB = Convert.ToInt32(Math.Min(imageHoverColor.B * (imageHoverPercent / 100) + pixelColor.B, 255));
                                            bitmap.SetPixel(x, y, Color.FromArgb(actualR, actualG, actualB));
                                        }
                                    }
                                }
                                e.Graphics.DrawImage(bitmap, token.X, token.Y);
                                bitmap.Dispose();
                            }
                            else
                                e.Graphics.DrawImage(imageList.Images[token.ImageIndex], token.X, token.Y);
                        }break;
                }
            }
        }

        /// <summary>
        /// Wrapping depends on the client width, so a resize drops the layout and the next paint
        /// rebuilds it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            tokens.Clear();
            this.Invalidate();
            base.OnResize(e);
        }

        /// <summary>
        /// Alignment offsets are stored in token positions, so changing TextAlign forces a full
        /// rebuild.
        /// </summary>
        protected override void OnTextAlignChanged(EventArgs e)
        {
            tokens.Clear();
            this.Invalidate();
            base.OnTextAlignChanged(e);
        }

        #region More Properties

        /// <summary>
        /// Setting the list repaints but does not clear the tokens, so a layout made with the
        /// previous list stays until Text, size or alignment changes.
        /// </summary>
        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Enables OnMouseMove's hover processing; while false, moving the mouse leaves link states
        /// and cursor unchanged.
        /// </summary>
        public bool Hovering
        {
            get { return hovering; }
            set { hovering = value; }
        }

        public bool ImageHoverEnabled
        {
            get { return imageHoverEnabled; }
            set { imageHoverEnabled = value; }
        }

        public Color ImageHoverColor
        {
            get { return imageHoverColor; }
            set { imageHoverColor = value; }
        }

        /// <summary>
        /// Percentage of ImageHoverColor added to each channel of a hovered link image; 50 by
        /// default.
        /// </summary>
        public float ImageHoverPercent
        {
            get { return imageHoverPercent; }
            set { imageHoverPercent = value; }
        }

        /// <summary>
        /// AutoHeight and LeftIndent are read only during CreateTokens and AlignTokens, and their
        /// setters do not clear the tokens, so a change shows after the next rebuild.
        /// </summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set { autoHeight = value; }
        }

        public int LeftIndent
        {
            get { return leftIndent; }
            set { leftIndent = value; }
        }

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Explicit interface implementation. It disposes the base control and drops the cached
        /// tokens, and after it the token list is null.
        /// </summary>
        void IDisposable.Dispose()
        {
            base.Dispose();
            stackFont = null;
            if (tokens != null)
            {
                tokens.Clear();
                tokens = null;
            }
        }

        #endregion
    }
}
