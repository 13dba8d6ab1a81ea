/*
 * Checks whether every stamp key listed by the server's MoneyConnectorConvertor web service is
 * also recorded locally in SVR_GARBAGE. CheckData can pass early from the exchange direction, mode
 * and export type; otherwise it passes only when no server key is missing locally.
 * MarkLocalDataAsCheck inserts the missing keys with the database's current time, but only for a
 * customers-and-catalogue export in a nonzero direction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Quaretix.ValleTra.DataExchange.WebServices;

namespace Quaretix.ValleTra.DataExchange
{
  public class MoneyConnectorDataChecker : IDataChecker
  {
    public MoneyConnectorDataChecker(BusinessLayer.BusinessCore businessCore, DataTransfer.UserData userData)
    {
      this.businessCore = businessCore;
      this.userData = userData;
    }

    /// <summary>
    /// Only local SVR_GARBAGE keys starting with this prefix are compared with the server list.
    /// </summary>
    private const String DbPrefix = "MONEYCONNECTORCONVERTOR_";
    private BusinessLayer.BusinessCore businessCore;
    private DataTransfer.UserData userData;

    #region IDataChecker Member

    private bool _isEnable;
    private string _name;

    public string Name
    {
      get
      {
        // An unset or empty name falls back to the runtime class name.
        return  String.IsNullOrEmpty(_name)? GetType().Name:_name;
        
      }
      set
      {
        _name = value;
      }
    }

    public bool IsEnable
    {
      get
      {
        
        return _isEnable;
      }
      set
      {
        _isEnable = value;
      }
    }

    public string FailedReason
    {
      get { return "Je nutno stáhnout zákazníky a katalog v módu datové vyměny Vše."; }
    }

    /// <summary>
    /// Since &amp;&amp; binds tighter than ||, the second rule reads "export type empty, or
    /// containing neither customers nor catalogue". For example, direction 0 with ExportType
    /// "Customers" fails both rules and falls through to the stamp comparison.
    /// </summary>
    public bool CheckData(bool isContextCheck)
    {
      if (isContextCheck) {
        if ((userData.ExchangeDirect == 1 || userData.ExchangeDirect == 2) &&
            userData.ExchangeMode == DataTransfer.EnumExchangeMode.ALL &&
            !string.IsNullOrEmpty(userData.ExportType) &&
            userData.ExportType.ToLower().Contains("customers") &&
            userData.ExportType.ToLower().Contains("catalogue"))
          return true;

        if ((userData.ExchangeDirect == 0 || userData.ExchangeDirect == 2) &&
            (String.IsNullOrEmpty(userData.ExportType) ||
             !userData.ExportType.ToLower().Contains("customers") &&
             !userData.ExportType.ToLower().Contains("catalogue")))
          return true;
      }

      // Passes only when every server stamp already exists locally.
      return LoadStamps().Count == 0;
    }

    private List<string> LoadStamps() {
      List<string> list = new List<string>();

      // Without a usable web address the server is not contacted and the empty list makes the
      // check pass.
      if (String.IsNullOrEmpty(userData.ConfigTable.WWWAddress) ||
          userData.ConfigTable.WWWAddress == "http://") return list;

      MoneyConnectorConvertor service = new MoneyConnectorConvertor();
      // Two hours in milliseconds.
      service.Timeout = 2 * 60 * 60 * 1000;
      service.CookieContainer = new System.Net.CookieContainer();
      service.Proxy = userData.ConfigTable.ProxySettings.WWWProxy;
      service.Url = userData.ConfigTable.WWWAddress + "/valletra/webservices/MoneyConnectorConvertor.asmx";

      RequestResult result = service.Login(userData.ServerUser, userData.ServerPassword);
      // A non-empty login error aborts with an exception, so LogOut is not reached.
      if (!String.IsNullOrEmpty(result.Error))
        throw new Exception(String.Format("Web login : {0}", result.Error));

      list = new List<string>(service.GetServerMoneySvrGarbage());
      using (SqlDataReader reader = businessCore.DBEngineMod.ExecuteReader(CommandType.Text, String.Format("SELECT strKey FROM SVR_GARBAGE WHERE strKey Like '{0}%'", DbPrefix))) {
        while (reader.Read()) {
          // List.Remove drops one matching entry per local key, leaving only server stamps not yet
          // recorded locally.
          list.Remove(reader.GetString(0));
        }
      }
      service.LogOut();

      return list;
    }

    public void MarkLocalDataAsCheck() {
      // Runs the same comparison, so only stamps still missing locally are inserted.
      if (userData.ExchangeDirect != 0 &&
        !string.IsNullOrEmpty(userData.ExportType) &&
        userData.ExportType.ToLower().Contains("customers") &&
        userData.ExportType.ToLower().Contains("catalogue")) {
        foreach (string strKey in LoadStamps()) {
          businessCore.DBEngineMod.ExecuteNonQuery(CommandType.Text,
            "INSERT INTO SVR_GARBAGE (strKey, strValue) VALUES (@key, GETDATE())",
            new SqlParameter("@key", strKey));
        }
      }
    }

    #endregion IDataChecker Member
  }
}
