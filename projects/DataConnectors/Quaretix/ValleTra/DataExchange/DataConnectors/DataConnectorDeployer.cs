using System;
using System.IO;
using Quaretix.ValleTra.DataConnectors.Configurations;

namespace Quaretix.ValleTra.DataExchange.DataConnectors
{
    /// <summary>
    /// Where a connector's configuration is installed: "{connector}.config.xml" beside the connector's assembly.
    /// </summary>
    public static class DataConnectorDeployer
    {
        public static string GetConfigPath(Type connectorType)
        {
            return Path.Combine(Path.GetDirectoryName(connectorType.Assembly.Location), string.Format(Configuration.NamePattern, connectorType.Name));
        }
    }
}
