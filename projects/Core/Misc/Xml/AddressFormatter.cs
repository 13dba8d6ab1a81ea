/*
 * Formats a template whose square brackets split the text into segments. Each segment is run
 * through string.Format with the same arguments. Segments that start with ! or ? are kept, without
 * that mark, only when their neighbouring segments are non-empty, and all other non-empty segments
 * are kept as they are.
 */
using System;
using System.Text;

namespace Quaretix.ValleTra.Misc.Xml
{
	public class AddressFormatter
	{
		public static string Format(string Format, object[] args)
		{
			StringBuilder sb=new StringBuilder();
			string s = Format; 
			// The brackets only act as separators: "{0}[, ]{1}" splits into "{0}", ", " and "{1}",
			// and empty pieces between adjacent brackets are dropped.
			string[] pConditional=s.Split(new char[]{']','['},StringSplitOptions.RemoveEmptyEntries); 
			string[] cConditional=new string[pConditional.Length];
			for (int i=0;i<pConditional.Length;i++) {cConditional[i]=string.Format(pConditional[i],args);}
			for (int i=0;i<cConditional.Length;i++) 
				if (cConditional[i].Length>0)
				{
					// A ! segment is kept only if the next segment is non-empty and contains no
					// newline. A ? segment is kept only if both the previous and the next segment
					// are non-empty, so "{0}[?, ]{1}" with arguments "A" and "" gives just "A".
					if (cConditional[i][0]=='!') 
					{
						if (i+1<cConditional.Length && !String.IsNullOrEmpty(cConditional[i+1]) && cConditional[i+1].IndexOf("\n")==-1) sb.Append(cConditional[i].Substring(1));
					}
					else if (cConditional[i][0]=='?') 
					{
						if (i+1<cConditional.Length && !String.IsNullOrEmpty(cConditional[i+1]) && i-1>=0 && !String.IsNullOrEmpty( cConditional[i-1])) sb.Append(cConditional[i].Substring(1));
					}
					else
						sb.Append(cConditional[i]);
				}
			
			return sb.ToString();
		}		
	}
}
