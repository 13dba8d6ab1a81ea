using System;
using System.Collections.Generic;
using Quaretix.ValleTra.DataConnectors.Configurations;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Reads data from (Select) and writes data to (Update) the outside system and reports the outcome through events.
    /// </summary>
    public abstract class DataProvider
    {
        public event EventHandler<EventArgs<States>> SelectCompleted;
        public event EventHandler<EventArgs<States>> UpdateCompleted;
        public event EventHandler<EventArgs<Exception>> SelectFailed;
        public event EventHandler<EventArgs<Exception>> UpdateFailed;

        protected DataProvider(Configuration configuration, IRelationDatabase relationDatabase)
        {
            Configuration = configuration;
            RelationDatabase = relationDatabase;
        }

        protected Configuration Configuration { get; private set; }

        protected IRelationDatabase RelationDatabase { get; private set; }

        public abstract void Select(Channel channel);

        public abstract void Update(Channel channel);

        /// <summary>
        /// By default every select counts as a success; a provider overrides this to judge the
        /// channel's result.
        /// </summary>
        protected virtual States AnalyzeSelectResult(Channel channel)
        {
            return States.Success;
        }

        protected virtual States AnalyzeUpdateResult(Channel channel)
        {
            return States.Success;
        }

        /// <summary>
        /// Replaces each parameter's Identifier in the query with its Name and Value, or with nothing when the
        /// parameter belongs to another mode or its UsageRule drops it.
        /// </summary>
        protected virtual string ParseQueryString(Mode mode, string query, List<QueryParameter> parameters)
        {
            // A null or empty query gives an empty string, never null.
            if (string.IsNullOrEmpty(query)) return string.Empty;
            foreach (QueryParameter p in parameters)
            {
                // Mode.None parameters apply in every mode. IfNotNull keeps an empty value and
                // inserts just the Name; any other rule but Always needs a non-empty Value.
                bool use = (p.Mode == Mode.None || p.Mode == mode)
                    && (p.UsageRule == QueryParameter.UsageRules.Always || (p.UsageRule == QueryParameter.UsageRules.IfNotNull ? p.Value != null : !string.IsNullOrEmpty(p.Value)));
                // Every occurrence is replaced, and a dropped parameter removes its identifier, so
                // no placeholder is left; e.g. Name "&id=" and Value "5" give "&id=5".
                query = query.Replace(p.Identifier, use ? p.Name + p.Value : string.Empty);
            }
            return query;
        }

        protected virtual void OnSelectCompleted(EventArgs<States> e)
        {
            if (SelectCompleted != null) SelectCompleted(this, e);
        }

        protected virtual void OnUpdateCompleted(EventArgs<States> e)
        {
            if (UpdateCompleted != null) UpdateCompleted(this, e);
        }

        protected virtual void OnSelectFailed(EventArgs<Exception> e)
        {
            if (SelectFailed != null) SelectFailed(this, e);
        }

        protected virtual void OnUpdateFailed(EventArgs<Exception> e)
        {
            if (UpdateFailed != null) UpdateFailed(this, e);
        }
    }
}
