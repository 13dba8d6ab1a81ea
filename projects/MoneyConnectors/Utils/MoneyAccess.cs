/*
 * Reads price levels and VAT rates for one Money agenda and year from its INI-style settings
 * files. The constructor checks its arguments and the executable, then loads the agenda file and
 * the year file, the latter decoded as windows-1250. The getters read from these loaded helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quaretix.ValleTra.DataConnectors.Configurations.Designer;

namespace Quaretix.ValleTra.MoneyConnectors.Utils
{
  public class MoneyAccess : ExternalDataSourceAccess
  {
    private MoneyDatIniFileHelper agendaIniFileHelper;
    private MoneyDatIniFileHelper yearIniFileHelper;

    private string appPath;
    private string agenda;
    private string year;

    public MoneyAccess(string appPath, string agenda, string year)
    {
      // Null and empty strings alike are rejected with ArgumentNullException.
      if(string.IsNullOrEmpty(appPath))
        throw new ArgumentNullException("appPath");
      if (string.IsNullOrEmpty(agenda))
        throw new ArgumentNullException("agenda");
      if (string.IsNullOrEmpty(year))
        throw new ArgumentNullException("year");
      if(!File.Exists(appPath))
        throw new FileNotFoundException(string.Format("Aplikace Money nebyla na zadané cestě {0} nalezena.", appPath));

      this.appPath = appPath;
      this.agenda = agenda;
      this.year = year;

      // Both settings file paths come from MoneySetuper, given the application path and agenda,
      // plus the year for the second.
      string iniFile = MoneySetuper.GetAgendaIniFile(appPath, agenda);
      this.agendaIniFileHelper = new MoneyDatIniFileHelper(iniFile);

      iniFile = MoneySetuper.GetYearIniFile(appPath, agenda, year);
      this.yearIniFileHelper = new MoneyDatIniFileHelper(iniFile, System.Text.Encoding.GetEncoding("windows-1250"));
    }

    public override List<DatabaseRow> GetPrices()
    {
      // The dictionary drops repeated names, so each price appears once, in the order BasicPrice,
      // then DealerA to DealerD. For example, if BasicPrice and DealerB both read Retail, the list
      // holds one Retail row at the first position.
      Dictionary<string, string> existsPrices = new Dictionary<string, string>();
      List<DatabaseRow> prices = new List<DatabaseRow>();
      string price = agendaIniFileHelper["[iMoney]"]["BasicPrice"];
      if (!existsPrices.ContainsKey(price))
      {
        prices.Add(new DatabaseRow(price));
        existsPrices.Add(price, price);
      }
      price = agendaIniFileHelper["[iMoney]"]["DealerA"];
      if (!existsPrices.ContainsKey(price))
      {
        prices.Add(new DatabaseRow(price));
        existsPrices.Add(price, price);
      }
      price = agendaIniFileHelper["[iMoney]"]["DealerB"];
      if (!existsPrices.ContainsKey(price))
      {
        prices.Add(new DatabaseRow(price));
        existsPrices.Add(price, price);
      }
      price = agendaIniFileHelper["[iMoney]"]["DealerC"];
      if (!existsPrices.ContainsKey(price))
      {
        prices.Add(new DatabaseRow(price));
        existsPrices.Add(price, price);
      }
      price = agendaIniFileHelper["[iMoney]"]["DealerD"];
      if (!existsPrices.ContainsKey(price))
      {
        prices.Add(new DatabaseRow(price));
        existsPrices.Add(price, price);
      }

      return prices;
    }

    public override List<DatabaseRow> GetCountries()
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    public override List<DatabaseRow> GetCurrencies()
    {
      throw new NotImplementedException("The method or operation is not implemented.");      
    }

    public override List<DatabaseRow> GetPaymentTypes()
    {
      throw new NotImplementedException("The method or operation is not implemented.");
    }

    public override List<DatabaseRow> GetVatRates()
    {
      List<DatabaseRow> vatRates = new List<DatabaseRow>();
      // The standard and reduced rates come from the year file's [Global] section, and each row
      // carries the rate value and its label; the zero rate is always added as a fixed 0.
      vatRates.Add(new DatabaseRow(yearIniFileHelper["[Global]"]["Základní sazba DPH"], "Základní sazba DPH"));
      vatRates.Add(new DatabaseRow(yearIniFileHelper["[Global]"]["Snížená sazba DPH"], "Snížená sazba DPH"));
      vatRates.Add(new DatabaseRow("0", "Nulová sazba DPH"));

      return vatRates;
    }
  }
}
