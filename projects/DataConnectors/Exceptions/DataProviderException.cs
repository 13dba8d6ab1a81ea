/*
 * Data provider error derived from DataConnectorException, so handlers catching that base type
 * also catch this one.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
  public class DataProviderException:DataConnectorException
  {
    public DataProviderException()
      : base()
    {
    }

    public DataProviderException(string message)
      : base(message)
    {
    }

    public DataProviderException(string message,Exception innerException)
      : base(message,innerException)
    {
    }
  }
}
