namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    /// <summary>
    /// Once an import or export has completed, saves the configuration's standalone parts (such as the default
    /// relation database the run added records to) into their own files. The main file stays as it is.
    /// </summary>
    public class ConfigurationManagerListener : IDataConnectorListener
    {
        private Configuration configuration;

        public ConfigurationManagerListener(Configuration configuration)
        {
            this.configuration = configuration;
        }

        public void ExecuteBeginHandler(object sender, ExecutedBeginEventArgs e)
        {
        }

        public void ExecuteCompletedHandler(object sender, ExecutedCompletedEventArgs e)
        {
            // A configuration given as an object rather than loaded from a file has no place for its parts.
            if (e.IsExecuteCompleted && configuration.Path != null)
                ConfigurationManager.SaveStandalone(configuration);
        }

        public void ExecuteFailedHandler(object sender, ExecutedFailEventArgs e)
        {
        }
    }
}
