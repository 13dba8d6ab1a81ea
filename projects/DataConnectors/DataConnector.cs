using System;
using System.Collections.Generic;
using System.Linq;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Implementace objektu starajícího se o chod datového konektoru.
    /// </summary>
    public abstract class DataConnector
    {
        private DataProvider _dataProvider;
        private DataConnectorTransformator _dataTransformator;
        private Configuration _configuration;

        private Mode _importCustomer;
        private Mode _importOrder;
        private Mode _importProduct;

        private Mode _exportCustomer;
        private Mode _exportOrder;

        /// <summary>
        /// Událost informujicí o zahájení statové části konvertoru.
        /// </summary>
        public event EventHandler<ExecutedBeginEventArgs> ExecuteBegin;
        /// <summary>
        /// Událost informujicí o ukončení dílčí statové části konvertoru.
        /// </summary>
        public event EventHandler<ExecutedCompletedEventArgs> ExecuteCompleted;
        /// <summary>
        /// Událost informujicí o selhání statové činosti konvertoru.
        /// </summary>
        public event EventHandler<ExecutedFailEventArgs> ExecuteFailed;

        /// <summary>
        /// Implementace zajišťující získání datového pro-vajdera.
        /// </summary>
        /// <returns>Instance objektu implementující DataProvider.</returns>
        protected abstract DataProvider GetDataProvider();
        
        /// <summary>
        /// Vrací instancu implementace datového pro-vajdera.
        /// </summary>
        protected DataProvider DataProvider
        {
            // The provider is created lazily on first use; every import or export drops it first, so
            // the handlers each run attaches to it are attached once.
            get
            {
                if (this._dataProvider == null)
                    this._dataProvider = GetDataProvider();
                return this._dataProvider;
            }
        }

        protected DataConnectorTransformator DataTransformator
        {
            // The transformator is created on first use and reused afterwards. Registering an
            // ITransformListener before any transform therefore creates it early, and the later
            // transforms fire events on that same instance.
            get
            {
                if (this._dataTransformator == null)
                    this._dataTransformator = GetDataTransformator();
                return this._dataTransformator;
            }
        }

        /// <summary>
        /// Konstruktor pro konkrétní konektory pro operační systém Microsoft Windows, ve kterém je načten konfigurační soubor na zadané cestě a provedena
        /// inicializace objektu konektoru. Získaná konfigurace je uložena příslušném přepravním obalu - Import nebo Export.
        /// </summary>
        /// <param name="configurationPath">Plná cesta ke konfiguračnímu souboru pro tento konektor.</param>
        protected DataConnector(string configurationPath) : this(Configurations.ConfigurationManager.Load(configurationPath)) { }

        /// <summary>
        /// This is set by SetupDataConnector and never reset.
        /// </summary>
        private bool isDataConnectorSetup = false;

        /// <summary>
        /// Inicializuje instanci datového konektoru.
        /// </summary>
        /// <param name="configuration">Objekt konfigurace datového konektoru.</param>
        protected DataConnector(Configuration configuration)
        {
            // The constructor only stores the configuration. Listeners and the provider are
            // created later, on the first execute call.
            Configuration = configuration;
        }

        /// <summary>
        /// Konfigurace instance datového konektoru.
        /// </summary>
        public Configuration Configuration
        {
            get { return _configuration; }
            private set { _configuration = value; }
        }

        /// <summary>
        /// Režim exportu zákazníků.
        /// </summary>
        [ExchangeEntityMapper]
        public Mode ExportCustomer
        {
            get { return _exportCustomer; }
            set { _exportCustomer = value; }
        }

        /// <summary>
        /// Režim exportu objednávek.
        /// </summary>
        [ExchangeEntityMapper]
        public Mode ExportOrder
        {
            get { return _exportOrder; }
            set { _exportOrder = value; }
        }

        /// <summary>
        /// Režim importu zákazníků.
        /// </summary>
        [ExchangeEntityMapper]
        public Mode ImportCustomer
        {
            get { return _importCustomer; }
            set { _importCustomer = value; }
        }

        /// <summary>
        /// Režim importu objednávek.
        /// </summary>
        [ExchangeEntityMapper]
        public Mode ImportOrder
        {
            get { return _importOrder; }
            set { _importOrder = value; }
        }

        /// <summary>
        /// Režim importu produktů.
        /// </summary>
        [ExchangeEntityMapper]
        public Mode ImportProduct
        {
            get { return _importProduct; }
            set { _importProduct = value; }
        }

        /// <summary>
        /// <para>Metoda která má být spuštěna z externí aplikace. Provede import dat dle konfigurace,</para>
        /// Každý zděděný konektor musí podporovat import všech entit, popř. musí do konfigurace explicitně 
        /// uvést které entity importovat nelze. Importuje hodnotu nastavenou v objektu přepravní balíček pro import.
        /// </summary>
        public void ExecuteImport()
        {
            // App config settings
            ExchangeEntityMapperAttribute.ApplyMappers(this, Configuration.Channels.Import.Entites);
            ExecuteImport(Configuration.Channels.Import);
        }

        /// <summary>
        /// <para>Metoda která má být spuštěna z externí aplikace. Provede export dat dle konfigurace.</para>
        /// </summary>
        public void ExecuteExport()
        {
            // App config settings
            ExchangeEntityMapperAttribute.ApplyMappers(this, Configuration.Channels.Export.Entites);
            ExecuteExport(Configuration.Channels.Export);
        }

        /// <summary>
        /// Registruje event listeners pro tento datový konektor.
        /// </summary>
        /// <param name="eventlistener">Odběratel událostí datového konektoru.</param>
        public void RegisterListener(IDataConnectorListener eventlistener)
        {
            this.ExecuteBegin += new EventHandler<ExecutedBeginEventArgs>(eventlistener.ExecuteBeginHandler);
            this.ExecuteCompleted += new EventHandler<ExecutedCompletedEventArgs>(eventlistener.ExecuteCompletedHandler);
            this.ExecuteFailed += new EventHandler<ExecutedFailEventArgs>(eventlistener.ExecuteFailedHandler);
        }
        /// <summary>
        /// Odstraní registraci event handlers pro tento datový konektor.
        /// </summary>
        /// <param name="eventlistener">Odběratel událostí datového konektoru.</param>
        public void UnRegisterListener(IDataConnectorListener eventlistener)
        {
            // Removal works because delegates built from the same target and method compare equal.
            // Unregistering a listener that was never registered leaves the events unchanged.
            this.ExecuteBegin -= new EventHandler<ExecutedBeginEventArgs>(eventlistener.ExecuteBeginHandler);
            this.ExecuteCompleted -= new EventHandler<ExecutedCompletedEventArgs>(eventlistener.ExecuteCompletedHandler);
            this.ExecuteFailed -= new EventHandler<ExecutedFailEventArgs>(eventlistener.ExecuteFailedHandler);
        }

        /// <summary>
        /// Registruje event listeners pro tento datový konektor.
        /// </summary>
        /// <param name="eventlistener">Odběratel událostí datového konektoru.</param>
        public void RegisterListener(ITransformListener eventlistener)
        {
            // Accessing DataTransformator here creates the transformator if it does not exist yet.
            DataTransformator.BeforeTransform += new EventHandler<TransformEventArgs>(eventlistener.BeforeTransformHandler);
            DataTransformator.AfterTransform += new EventHandler<TransformEventArgs>(eventlistener.AfterTransformHandler);
            DataTransformator.XsltMessageEncountered += new EventHandler<System.Xml.Xsl.XsltMessageEncounteredEventArgs>(eventlistener.XsltMessageEncounteredHandler);
        }

        /// <summary>
        /// Odstraní registraci event handlers pro tento datový konektor.
        /// </summary>
        /// <param name="eventlistener">Odběratel událostí datového konektoru.</param>
        public void UnRegisterListener(ITransformListener eventlistener)
        {
            // Removal works because delegates built from the same target and method compare equal.
            // Unregistering a listener that was never registered leaves the events unchanged.
            DataTransformator.BeforeTransform -= new EventHandler<TransformEventArgs>(eventlistener.BeforeTransformHandler);
            DataTransformator.AfterTransform -= new EventHandler<TransformEventArgs>(eventlistener.AfterTransformHandler);
            DataTransformator.XsltMessageEncountered -= new EventHandler<System.Xml.Xsl.XsltMessageEncounteredEventArgs>(eventlistener.XsltMessageEncounteredHandler);
        }

        /// <summary>
        /// Virtuální funkce, která vrací instanci třídy DataConnectorTransformator.
        /// </summary>
        /// <returns>Instance DataConnectorTransformator objektu.</returns>
        protected virtual DataConnectorTransformator GetDataTransformator()
        {
            // The transformator is built from the current Configuration and the relation database
            // that GetRelationDatabase returns, so overriding either method changes what every
            // transform uses.
            return new DataConnectorTransformator(Configuration, GetRelationDatabase());
        }

        /// <summary>
        /// Virtální metoda, která vrací výchozí databázi pro správu vazeb.
        /// </summary>
        /// <returns>Instance objektu RelationDatabase.</returns>
        protected virtual Relations.IRelationDatabase GetRelationDatabase()
        {
            // By default every transformator shares the relation database held by the
            // configuration.
            return Configuration.DefaultRelationDatabase;
        }

        /// <summary>
        /// Nezděděná virtuální metoda. Před provedením importu dat proběhne volání této metody.
        /// </summary>
        /// <param name="items">Kolakce entit, které budou importovány.</param>
        protected virtual void BeforeExecuteImport(IEnumerable<Quaretix.ValleTra.DataConnectors.DataExchangeLayer.ExchangeEntity> items)
        {
        }

        /// <summary>
        /// Nezděděná virtuální metoda. Před provedením exportu dat proběhne volání této metody.
        /// </summary>
        /// <param name="items">Kolakce entit, které budou exportovány.</param>
        protected virtual void BeforeExecuteExport(IEnumerable<Quaretix.ValleTra.DataConnectors.DataExchangeLayer.ExchangeEntity> items)
        {
        }

        // Private Methods

        private void SetupDataConnector()
        {
            // The guard makes registration happen once per connector instance. Calling
            // ExecuteImport and then ExecuteExport does not attach the listeners twice.
            if (this.isDataConnectorSetup)
                return;
            this.isDataConnectorSetup = true;
            Log.LogManagerListener logManager = new Log.LogManagerListener(this.Configuration);
            ConfigurationManagerListener configurationManager = new ConfigurationManagerListener(this.Configuration);
            // The configuration listener is attached before the log listener, and multicast
            // delegates call handlers in the order they were added, so it sees each connector
            // event first.
            this.RegisterListener((IDataConnectorListener)configurationManager);
            this.RegisterListener((IDataConnectorListener)logManager);
            this.RegisterListener((ITransformListener)logManager);
            // Listener types from the runtime configuration are attached after the built-in
            // listeners, so they are called after them.
            foreach (IDataConnectorListener listener in ListenerType.GetListenersInstance<IDataConnectorListener>(this.Configuration.Runtime.DataConnectorConfiguration.ListenerTypes))
            {
                this.RegisterListener(listener);
            }
            foreach (ITransformListener listener in ListenerType.GetListenersInstance<ITransformListener>(this.Configuration.Runtime.TransformConfiguration.ListenerTypes))
            {
                this.RegisterListener(listener);
            }
        }


        private void ExecuteImport(DataExchangeLayer.Channel channel)
        {
            // Listener registration must come before any event is raised. Otherwise the
            // configuration and log listeners would miss the first begin event.
            this.SetupDataConnector();
            // Zjistí se zda-li jsou nějaké entity v kolekci k importu
            channel.Entites = this.FilterEntites(channel.Entites);
            // The hook runs before the first begin event, so an override can adjust the filtered
            // entities before listeners see them.
            this.BeforeExecuteImport(channel.Entites);
            if (this.IsEventCancel(ActionsIdentifier.Import, channel.Entites))
                return;
            // Přihlásí event handlery a provede vlastní import dat
            this._dataProvider = null;
            this.DataProvider.SelectCompleted += new EventHandler<EventArgs<Quaretix.ValleTra.DataConnectors.States>>(delegate(object sender, EventArgs<Quaretix.ValleTra.DataConnectors.States> e)
            {
                this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.DataProviderSelectData, channel.Entites));
                try
                {
                    if (this.IsEventCancel(ActionsIdentifier.TransformData, channel.Entites))
                        return;
                    this.DataTransformator.Transform(channel);
                }
                catch (Exception ex)
                {
                    this.OnExecuteFailed(new ExecutedFailEventArgs(ActionsIdentifier.TransformData, ex.Message, ex, channel.Entites));
                    return;
                }
                this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.TransformData, channel.Entites));
                // skeletonka nedelá nic v metoda => předpokládá přímý import dat.
                this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.Import, true, e.Data, channel.Entites));
            });
            // A select failure is reported only under DataProviderSelectData. No Import failure or
            // completion event follows it.
            this.DataProvider.SelectFailed += new EventHandler<EventArgs<Exception>>(delegate(object sender, EventArgs<Exception> e)
            {
                this.OnExecuteFailed(new ExecutedFailEventArgs(ActionsIdentifier.DataProviderSelectData, e.Data.Message, e.Data, channel.Entites));
            });
            // This cancel check comes after the handlers are attached and before Select is called,
            // so a cancel at this stage never triggers the select callbacks.
            if (this.IsEventCancel(ActionsIdentifier.DataProviderSelectData, channel.Entites))
                return;
            // Every begin stage has been raised by this point: Import, then
            // DataProviderSelectData. TransformData is raised later, from the callback, once the
            // select completes.
            this.DataProvider.Select(channel);
        }

        private void ExecuteExport(DataExchangeLayer.Channel channel)
        {
            this.SetupDataConnector();
            // Zjistí se zda-li jsou nějaké entity v kolekci k exportu
            channel.Entites = this.FilterEntites(channel.Entites);
            this.BeforeExecuteExport(channel.Entites);
            if (this.IsEventCancel(ActionsIdentifier.Export, channel.Entites))
                return;
            // Provede transformaci dat
            try
            {
                if (this.IsEventCancel(ActionsIdentifier.TransformData, channel.Entites))
                    return;
                this.DataTransformator.Transform(channel);
            }
            catch (Exception ex)
            {
                this.OnExecuteFailed(new ExecutedFailEventArgs(ActionsIdentifier.TransformData, ex.Message, ex, channel.Entites));
                return;
            }
            this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.TransformData, channel.Entites));

            // Přihlásí event handlery a provede vlastní export dat
            this._dataProvider = null;
            this.DataProvider.UpdateCompleted += new EventHandler<EventArgs<Quaretix.ValleTra.DataConnectors.States>>(delegate(object sender, EventArgs<Quaretix.ValleTra.DataConnectors.States> e)
            {
                this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.DataProviderUpdateData, channel.Entites));
                this.OnExecuteCompleted(new ExecutedCompletedEventArgs(ActionsIdentifier.Export, true, e.Data, channel.Entites));
            });
            // An update failure is reported only under DataProviderUpdateData. No Export
            // completion event follows it.
            this.DataProvider.UpdateFailed += new EventHandler<EventArgs<Exception>>(delegate(object sender, EventArgs<Exception> e)
            {
                this.OnExecuteFailed(new ExecutedFailEventArgs(ActionsIdentifier.DataProviderUpdateData, e.Data.Message, e.Data, channel.Entites));
            });
            // This cancel check comes after the handlers are attached and before Update is called.
            // Cancelling here ends the export after the transform has already completed and been
            // reported.
            if (this.IsEventCancel(ActionsIdentifier.DataProviderUpdateData, channel.Entites))
                return;
            this.DataProvider.Update(channel);
        }

        // Event helpers methods

        /// <summary>
        /// Raises the OnExecuteBegin event and reports whether the action was cancelled.
        /// </summary>
        /// <param name="actionsIdentifier">Identifier of the action which is about to begin.</param>
        /// <param name="exchangeEntites">Entities processed by the action.</param>
        /// <returns>True if a cancel was required, otherwise false.</returns>
        private bool IsEventCancel(ActionsIdentifier actionsIdentifier, IEnumerable<DataExchangeLayer.ExchangeEntity> exchangeEntites)
        {
            // The same args object is passed to every begin handler, so any handler may set
            // CancelRequired, and a later handler cannot clear it unless it resets the flag.
            ExecutedBeginEventArgs e = new ExecutedBeginEventArgs(actionsIdentifier);
            e.ExchangeEntites = exchangeEntites;
            this.OnExecuteBegin(e);
            // A cancel is reported through the failed event with an ExecutedStornoException, and
            // the caller must return at once. Listeners therefore see a begin event followed by a
            // failure for the same action.
            if (e.CancelRequired)
            {
                this.OnExecuteFailed(new ExecutedFailEventArgs(actionsIdentifier, "User action storno.", new Exceptions.ExecutedStornoException(), exchangeEntites));
                return true;
            }
            else
                return false;
        }

        /// <summary>
        ///  Filters the exchange entites where mode is selected as none event though the Channel contains it.
        /// </summary>
        /// <param name="items">Exchange entities.</param>
        /// <returns>Filterered entities</returns>
        private List<DataExchangeLayer.ExchangeEntity> FilterEntites(IEnumerable<DataExchangeLayer.ExchangeEntity> items)
        {
            return Enumerable.Where(items, var => var.Mode != Mode.None);
        }

        /// <summary>
        /// Vyvolá událost, informující externí aplikaci, že proběhla nějaká aktivita provádění kódu konektoru.
        /// </summary>
        /// <param name="e">Plnohodnotně naplněné argumenty pro potřeby příjemce.</param>
        protected void OnExecuteBegin(ExecutedBeginEventArgs e)
        {
            // Raising is skipped when no listener is attached, because invoking a null delegate
            // would throw.
            if (ExecuteBegin != null)
                ExecuteBegin(this, e);
        }

        /// <summary>
        /// Vyvolá událost, informující externí aplikaci, že proběhla nějaká aktivita provádění kódu konektoru.
        /// </summary>
        /// <param name="e">Plnohodnotně naplněné argumenty pro potřeby příjemce.</param>
        protected void OnExecuteCompleted(ExecutedCompletedEventArgs e)
        {
            if (ExecuteCompleted != null)
                ExecuteCompleted(this, e);
        }

        /// <summary>
        /// Vyvolá událost, informující externí aplikaci, že proběhlo selhání provádění kódu konektoru.
        /// </summary>
        /// <param name="e">Plnohodnotně naplněné argumenty pro potřeby příjemce.</param>
        protected void OnExecuteFailed(ExecutedFailEventArgs e)
        {
            if (ExecuteFailed != null)
                ExecuteFailed(this, e);
        }
    }
}
