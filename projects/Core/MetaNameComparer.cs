/*
 * Sorts HtmlMeta tags by Name, putting null tags first and treating a pair as equal whenever the
 * comparison throws.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Quaretix.ValleTra.LayoutModule
{
    public class MetaNameComparer : IComparer<HtmlMeta>
    {
        /// <summary>
        /// The interface is implemented explicitly, so this method is only reachable through an
        /// IComparer&lt;HtmlMeta&gt; reference, such as one passed to a List sort.
        /// </summary>
        int IComparer<HtmlMeta>.Compare(HtmlMeta meta1, HtmlMeta meta2)
        {
            try
            {
                if (meta1 == null && meta2 == null) return 0;
                if (meta1 == null) return -1;
                if (meta2 == null) return +1;
                
                return meta1.Name.CompareTo(meta2.Name);
            }
            catch
            {
                return 0;
            }

        }
    }
}
