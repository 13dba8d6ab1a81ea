using System.Xml.Xsl;

namespace Quaretix.ValleTra.DataConnectors.DataTransformLayer
{
    /// <summary>
    /// Wrapper interface for data transformer events.
    /// </summary>
    public interface ITransformListener
    {
        /// <summary>
        /// Event zpracovávajíci událost který nastane před započetím datové transformace.
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void BeforeTransformHandler(object sender, TransformEventArgs e);
        
        /// <summary>
        /// Event zpracovávající událost pro indikaci započetí datové transformace
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void AfterTransformHandler(object sender, TransformEventArgs e);
        
        /// <summary>
        /// Event event zpracovávající událost pro indikaci hlášení při datové transformaci.
        /// </summary>
        /// <param name="sender">Objekt, ze kterého událost pochází.</param>
        /// <param name="e">Informující argumenty o události.</param>
        void XsltMessageEncounteredHandler(object sender, XsltMessageEncounteredEventArgs e);
        
    }
}
