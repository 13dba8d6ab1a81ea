// The shop's licence restrictions (key, value, licence), loaded from the shop's exchange web service.
using System;
using System.Collections.Generic;
using Quaretix.ValleTra.Designer.Modules;
using wwwService = Quaretix.ValleTra.Designer.Codebooks.cz.valletra.www;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    public class MSRestrictionProxy
    {
        public string Key;
        public object Value;
        public string Licence;
    }

    public class MSRestrictions
    {
        /// <summary>
        /// This is one shared instance. Infrastructure must be set before TryLoadData, because the
        /// config section is read from it.
        /// </summary>
        public static readonly MSRestrictions Instance = new MSRestrictions();

        internal DesignerInfrastructure Infrastructure { get; set; }
        public bool IsDemo { get { return false; } }
        public bool Loaded { get; private set; }
        public string Licence { get; private set; }
        public List<MSRestrictionProxy> RestrictionProxyList { get; private set; } = new List<MSRestrictionProxy>();

        /// <summary>
        /// Logs in to the shop of Shop.Connection.{WarehouseIndex} and reads its restrictions;
        /// on any failure Loaded stays false and the list empty.
        /// </summary>
        public void TryLoadData()
        {
            // State is reset before loading, so a failed reload leaves Loaded false and an empty
            // list instead of the previous restrictions.
            Loaded = false;
            RestrictionProxyList = new List<MSRestrictionProxy>();

            try
            {
                string section = "Shop.Connection." + Infrastructure.WarehouseIndex.ToString();

                // Without the section or its WWWAddress, the load ends quietly and nothing is
                // logged.
                if (!Infrastructure.ConfigManager.SectionExists(section) || !Infrastructure.ConfigManager.ValueExists(section, "WWWAddress"))
                    return;

                wwwService.ExchangeLogin exchangeLogin = new wwwService.ExchangeLogin();
                // The container keeps cookies set by SimpleLogin and sends them with
                // GetRestrictions; without it, the calls carry no cookies.
                exchangeLogin.CookieContainer = new System.Net.CookieContainer();

                exchangeLogin.Url = Quaretix.ValleTra.Misc.General.ExchangeSoap.ServiceUrl(Infrastructure.ConfigManager.ReadValue(section, "WWWAddress"));

                if (!exchangeLogin.SimpleLogin(Infrastructure.ConfigManager.ReadValue(section, "ServerUser"), Infrastructure.ConfigManager.ReadValue(section, "ServerPassword"), "1").Result)
                    return;

                wwwService.RestrictionsResult result = exchangeLogin.GetRestrictions();
                Licence = result.Licence;
                // A null Restrictions array makes AddRange throw ArgumentNullException. The catch
                // logs it, and Loaded stays false.
                RestrictionProxyList.AddRange(result.Restrictions);
                Loaded = true;
            }
            catch (Exception exception)
            {
                ProtocolSender.Instance.LogException(exception, Infrastructure);
            }
        }
    }
}
