/*
 * Builds small standalone HTML pages that each preview one CSS setting, with every static method
 * returning a whole document as a string. The methods share no state: each makes its own
 * StringBuilder, writes a fixed head with a body margin, adds the sample markup and closes the
 * document. Most wrap the sample in an outer table sized 100% by 100% with centred alignment, so
 * the swatch sits in the middle of whatever view displays the page. Caller values are concatenated
 * into style declarations, attributes or element content as given, so they must already be valid
 * text for that position.
 */
using System.Linq;
using System.Text;

namespace Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents
{
    public class HTMLPreviewCodeGenerator
    {
        /// <summary>
        /// cssElements becomes the body of the .test rule, so it must be declarations without
        /// braces: "color: red; font-size: 12px" yields ".test {color: red; font-size: 12px}".
        /// htmlPreviewValue is markup placed inside the div that carries that class.
        /// </summary>
        public static string GenerateCode( string cssElements, string htmlPreviewValue )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title>" );
            sb.Append( "<style type=\"text/css\">" );
            sb.Append( "body { margin: 5px }" );
            sb.Append( ".test {" + cssElements + "}" );
            sb.Append( "</style></head><body>" );
            sb.Append( "<table height=\"100%\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr valign=\"center\"><td align=\"center\">" );
            sb.Append( "<div class=\"test\">" + htmlPreviewValue + "</div></div>"  );
            sb.Append( "</td></tr></table></body></html>" );

            return sb.ToString();
        }

        /// <summary>
        /// colorDesc fills a caption row, and the row below it is painted through the background
        /// shorthand, so any background value works, such as "#ff0000" or a gradient. The inner
        /// table is 40px high and spans the full width.
        /// </summary>
        public static string GenerateCodeForColor( string backgroundColor ,string colorDesc )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title>" );
            sb.Append( "<style type=\"text/css\">" );
            sb.Append( "body {margin: 10px;}" );
            sb.Append( "table {font-family: tahoma; font-size: 11px; font-weight:bold; color: #000; text-align:center;}" );
            sb.Append( "</style></head><body>" );
            sb.Append( "<table height=\"100%\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr valign=\"center\"><td align=\"center\">" );
            
            // The &nbsp; keeps the coloured row from collapsing to zero height when the cell would
            // otherwise be empty.
            sb.Append( "<table height=\"40px\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr><td>" + colorDesc + "</td></tr><tr style=\"background:" + backgroundColor +  "\"><td>&nbsp;" );
            sb.Append( "</td></tr></table></td></tr></table></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// width goes into the HTML width attribute of the inner table, so "50%" or "120" sets how
        /// long the black 20px bar under the caption is drawn. The caption's 3px bottom padding
        /// keeps the text off the bar.
        /// </summary>
        public static string GenerateCodeForWidth( string width, string widthDesc )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title>" );
            sb.Append( "<style type=\"text/css\">" );
            sb.Append( "body {margin-left: 10px;margin-right: 10px;margin-top: 0px;margin-bottom: 10px;}" );
            sb.Append( "table {font-family: tahoma; font-size: 11px; font-weight:bold; color: #000; text-align:center;}" );
            sb.Append( "</style></head><body>" );
            sb.Append( "<table height=\"100%\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr valign=\"center\"><td align=\"center\">" );
            sb.Append( "<table width=\"" + width + "\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr><td style=\"padding-bottom:3px;\">" + widthDesc + "</td></tr><tr style=\"background: #000; height: 20px;\"><td>&nbsp;" );
            sb.Append( "</td></tr></table></td></tr></table></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// height sets the inner table's height attribute, and the 20px-wide black cell beside the
        /// caption stretches to it, so the bar's length shows the value. The caption has 3px of
        /// right padding to separate it from the bar.
        /// </summary>
        public static string GenerateCodeForHeight( string height, string heightDesc )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title>" );
            sb.Append( "<style type=\"text/css\">" );
            sb.Append( "body {margin: 10px;}" );
            sb.Append( "table {font-family: tahoma; font-size: 11px; font-weight:bold; color: #000; text-align:center; vertical-align:middle;}" );
            sb.Append( "</style></head><body>" );
            sb.Append( "<table height=\"100%\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr valign=\"center\"><td align=\"center\">" );
            sb.Append( "<table height=\"" + height + "\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr><td style=\"padding-right:3px;\">" + heightDesc + "</td><td style=\"background: #000; width:20px\"/>" );
            sb.Append( "</tr></table></td></tr></table></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// borderName is a CSS property name and border is its value, so ("border-left", "2px solid
        /// red") writes "border-left:2px solid red;". Because it follows the dashed #eee border in
        /// the same style, it overrides just the sides that property covers, while the rest of the
        /// 60px by 50% cell keeps the faint dashed outline.
        /// </summary>
        public static string GenerateCodeForBorder( string borderName, string border )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">" );
            sb.Append( "body {margin: 10px;}</style></head><body><table height=\"100%\" width=\"100%\" cellpadding=\"0\" cellspacing=\"0\" border=\"0\"><tr  valign=\"center\">" );
            sb.Append( "<td align=\"center\"><table height=\"60px\" width=\"50%\" cellpadding=\"0\" cellspacing=\"0\" ><tr>" );
            sb.Append( "<td style=\"border: 1px dashed #eee; " + borderName + ":" + border + ";\">&nbsp;</td></tr></table></td></tr></table></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// The margin is put on the grey inner div, which is 100% wide and high inside the white
        /// 80% frame. A value like ("margin-top", "15px") therefore shows up as the grey box
        /// shifting away from the frame's edge.
        /// </summary>
        public static string GenerateCodeForMargin( string marginName, string margin )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 5px;}</style></head><body>" );
            sb.Append( "<div style=\"border: 1px solid #aaa; background: white; height:80%; width:80%\">" );
            sb.Append( "<div style=\"" + marginName + ":" + margin + ";border: 1px solid #000; background: #ccc; width:100%; height:100%\">" );
            sb.Append( "</div></div></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the margin preview, the padding goes on the white outer div, so it pushes the
        /// grey inner box inward from the frame instead of moving the inner box itself.
        /// </summary>
        public static string GenerateCodeForPadding( string paddingName, string padding )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<div style=\"" + paddingName + ":" + padding + ";border: 1px solid #aaa; background: white; height:100%; width:100%\">" );
            sb.Append( "<div style=\"border: 1px solid #000; background: #ccc; width:100%; height:100%\">" );
            sb.Append( "</div></div></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// imageName is used as the img src. The image sits in a single cell of a table that fills
        /// the page, and no alignment value is passed in.
        /// </summary>
        public static string GenerateCodeForVerticalAlign( string imageName )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body><table style=\"border: none; width:100%; height: 100%;vertical-align:center;text-align: center;\"><tr><td>" );
            sb.Append( "<img src=\"" + imageName + "\"/></tr></td></table></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// strfloat is the float value for the image, for example "left" or "right". Because text
        /// follows inside the same paragraph, it wraps around the image, which makes the effect
        /// visible.
        /// </summary>
        public static string GenerateCodeForFloat( string imageName, string strfloat, string text )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<p><img src=\"" + imageName + "\" style=\"float: " + strfloat + "\">" + text + "</p></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// decoration is the text-decoration value applied to the span around text, for example
        /// "underline".
        /// </summary>
        public static string GenerateCodeForTextDecoration( string decoration, string text )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<span style=\"text-decoration:" + decoration + "\">" + text + "</span></p></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// styletype sets list-style-type on an ordered list with two fixed items, so a value like
        /// "upper-roman" shows its numbering on the two entries.
        /// </summary>
        public static string GenerateCodeForList( string styletype )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<ol style=\"list-style-type:" + styletype + "\"><li>Položka 1</li><li>Položka 2</li></ol></p></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// weight is the font-weight value applied to the span around text, for example "bold" or
        /// "700".
        /// </summary>
        public static string GenerateCodeForFontWeight( string weight, string text )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<span style=\"font-weight:" + weight + "\">" + text + "</span></p></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// style is the font-style value applied to the span around text, for example "italic".
        /// </summary>
        public static string GenerateCodeForFontStyle( string style, string text )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<span style=\"font-style:" + style + "\">" + text + "</span></p></body></html>" );
            return sb.ToString();
        }

        /// <summary>
        /// background-repeat is fixed at no-repeat so a single copy of the image appears exactly
        /// where backgroundPosition places it, such as "bottom right". The div fills the body, and
        /// its light border marks the area the position is measured against.
        /// </summary>
        public static string GenerateCodeForBackgroundPosition( string imageName, string backgroundPosition )
        {
            StringBuilder sb = new StringBuilder();

            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<div style=\"width:100%; height:100%; background-position: " + backgroundPosition
                + "; border: 1px solid #ddd; background-repeat: no-repeat; background-image: url(" + imageName + ")\"/>" );
            sb.Append( "</body></html>" );

            return sb.ToString();
        }

        /// <summary>
        /// The position is fixed at top left so only backgroundRepeat changes between previews.
        /// With "repeat-x" the image tiles across the top edge of the bordered area.
        /// </summary>
        public static string GenerateCodeForBackgroundRepeat( string imageName, string backgroundRepeat )
        {
            StringBuilder sb = new StringBuilder();

            sb.Append( "<html><head><title>Preview</title><style type=\"text/css\">body {margin: 10px;}</style></head><body>" );
            sb.Append( "<div style=\"width:100%; height:100%; background-position: top left; border: 1px solid #ddd; background-repeat: " + backgroundRepeat
                + "; background-image: url(" + imageName + ")\"/>" );
            sb.Append( "</body></html>" );
            return sb.ToString();
        }
    }
}
