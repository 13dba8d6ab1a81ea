/*
 * Plugs the Money application into the shared connector pipeline. The relation database given to
 * either constructor is kept and handed to each data provider and transformator the base class
 * asks for, and both are built from the same configuration. Before an import it empties the import
 * source-file location and backs up, into the backup log, the file named by the import binding's
 * application command line metadata. Before an export it only backs up the export binding's file.
 */
#define TRACE

using System.Collections.Generic;
using System.Xml.XPath;
using Quaretix.ValleTra.MoneyConnectors.Utils;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Log;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.Utils;

namespace Quaretix.ValleTra.MoneyConnectors
{
  public sealed class MoneyConnector : DataConnector
  {
    private Mode _conversion;

    private IRelationDatabase relationDatabase;

    public MoneyConnector(string configurationPath, IRelationDatabase relationDatabase)
      : base(configurationPath)
    {
      this.relationDatabase = relationDatabase;
    }

    public MoneyConnector(Configuration configuration, IRelationDatabase relationDatabase)
      : base(configuration)
    {
      this.relationDatabase = relationDatabase;
    }

    /// <summary>
    /// The attribute exposes this to entity mapping; the connector itself only stores the value.
    /// </summary>
    [ExchangeEntityMapper]
    public Mode Conversion
    {
      get { return _conversion; }
      set { _conversion = value; }
    }

    protected override DataProvider GetDataProvider()
    {
      // Each call builds a new provider over the same relation database instance.
      return new MoneyDataProvider(this.Configuration, GetRelationDatabase());
    }

    protected override IRelationDatabase GetRelationDatabase()
    {
      return this.relationDatabase;
    }

    protected override Quaretix.ValleTra.DataConnectors.DataExchangeLayer.DataConnectorTransformator GetDataTransformator()
    {
      return new MoneyDataTransformator(Configuration, GetRelationDatabase());
    }

    protected override void BeforeExecuteImport(IEnumerable<ExchangeEntity> items)
    {
      this.Configuration.Channels.Import.Locations.SourceFileLocation.TryClear();
      LogManager.BackupFile(BackupFolder.BackupLog, this.Configuration.Channels.Import.Binding.GetMetadata(MetadataTypes.ApplicationCommandLine).Value);
    }

    protected override void BeforeExecuteExport(IEnumerable<ExchangeEntity> items)
    {
      LogManager.BackupFile(BackupFolder.BackupLog, this.Configuration.Channels.Export.Binding.GetMetadata(MetadataTypes.ApplicationCommandLine).Value);
    }
  }
}
