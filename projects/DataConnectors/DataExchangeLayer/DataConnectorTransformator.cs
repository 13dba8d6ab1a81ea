/*
 * Points the base transformator at one channel's stylesheet and data locations, then runs each
 * transfer of every entity in turn. The XSL extensions are built once in the constructor and
 * shared by every Transform call on this instance. Before an entity's transfers run, each
 * DataConnectorXslExtension among them is given that entity's mode, so the mode is shared state
 * that changes from entity to entity.
 */
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Runs the transforms of a channel's entities with the XSL extensions the configuration names.
    /// </summary>
    public class DataConnectorTransformator : DataTransformator
    {
        public DataConnectorTransformator(Configuration configuration, IRelationDatabase relationDatabase)
        {
            XslExtensions.AddRange(XslExtensionType.GetXslExtensionsInstance(configuration, relationDatabase));
        }

        public void Transform(Channel channel)
        {
            // The four locations are set once per channel, before any entity's transfers run.
            StylesheetLocation = channel.Locations.StylesheetLocation;
            SourceDataLocation = channel.Locations.SourceDataLocation;
            SourceDataLocationCopy = channel.Locations.SourceDataLocationCopy;
            TargetDataLocation = channel.Locations.TargetDataLocation;

            foreach (ExchangeEntity entity in channel.Entites)
            {
                // The extensions answer GetMode and the mode functions for the entity being transformed.
                foreach (XslExtensionItem item in XslExtensions)
                {
                    DataConnectorXslExtension extension = item.XslExtensionObject as DataConnectorXslExtension;
                    // Extensions of other types are left untouched; the mode must be set before
                    // the entity's first transfer runs.
                    if (extension != null) extension.Mode = entity.Mode;
                }
                foreach (Transform transform in entity.Transfers)
                    Transform(transform);
            }
        }
    }
}
