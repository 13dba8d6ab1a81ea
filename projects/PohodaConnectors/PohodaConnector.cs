/*
 * Connects the data-exchange framework to an external application. The three Mode properties
 * marked with ExchangeEntityMapper expose the exchange entities. The base DataConnector obtains
 * its provider, transformator and relation database through the overridden factory methods. The
 * provider and transformator are built anew on every call, but both get the one relation database
 * passed to the constructor, so they work on the same relations.
 */
using System.Collections.Generic;

using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Relations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;

namespace Quaretix.ValleTra.PohodaConnectors
{
    public sealed class PohodaConnector : DataConnector
    {
        /// <summary>
        /// Held exactly as given to the constructor and handed to every provider and transformator
        /// built later.
        /// </summary>
        private IRelationDatabase relationDatabase;

		private Mode _listAccountingUnit;
		private Mode _conversion;
		private Mode _importCodebooks;

        public PohodaConnector(string configurationPath, IRelationDatabase relationDatabase) : base(configurationPath)
        {
            this.relationDatabase = relationDatabase;
        }

        public PohodaConnector(Configuration configuration, IRelationDatabase relationDatabase)
            : base(configuration)
        {
            this.relationDatabase = relationDatabase;
        }

         #region Exchange Entites

        [ExchangeEntityMapper]
		public Mode ListAccountingUnit
        {
			get { return _listAccountingUnit; }
			set { _listAccountingUnit = value; }
        }

		[ExchangeEntityMapper]
		public Mode ImportCodebooks
		{
			get { return _importCodebooks; }
			set { _importCodebooks = value; }
		}

		[ExchangeEntityMapper]
		public Mode Conversion
		{
			get { return _conversion; }
			set { _conversion = value; }
        }

		#endregion

		protected override DataProvider GetDataProvider()
		{
			return new PohodaDataProvider(Configuration, GetRelationDatabase());
		}

        protected override IRelationDatabase GetRelationDatabase()
        {
            return relationDatabase;
        }

		protected override DataConnectorTransformator GetDataTransformator()
        {
			return new PohodaDataTransformator(Configuration, GetRelationDatabase());
        }

		/// <summary>
		/// Provede se před spuštěním procesu načítání.
		/// </summary>
		/// <param name="items">Kolekce entit, které se budou načítat.</param>
		/// <remarks>
		/// Hodí se pro nastavení aktivity pro některé entity.
		/// </remarks>
		protected override void BeforeExecuteImport(IEnumerable<ExchangeEntity> items)
		{
			var pw = Configuration.GetPreferenceWraper<PohodaPreferenceWraper>();
			foreach (var entity in items)
			{
				if (entity.Name == "ImportProduct")
				{
					((Transform)entity.GetTransferByID("Product")).GetRouteByID("Levels").IsEnable = pw.UseStorageTreeAsLevels;
					((Transform)entity.GetTransferByID("Levels")).IsEnable = !(pw.UseStorageTreeAsLevels);
				}
			}
		}
    }
}
