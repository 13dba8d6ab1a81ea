namespace Quaretix.ValleTra.DataExchange.Properties {

    internal sealed partial class Settings {

        /// <summary>
        /// The address of the connectors' logging service (ValleTraControlService) unless the shop's own is given.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://protocols.example/ControlServices/DataConnectorLoger.asmx")]
        public string DataExchanger_ValleTraServices_ValleTraControlService {
            get {
                return ((string)(this["DataExchanger_ValleTraServices_ValleTraControlService"]));
            }
        }
    }
}
