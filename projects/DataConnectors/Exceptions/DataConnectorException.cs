/*
 * Root exception for the data connectors; its three constructors pass message and inner exception
 * straight to Exception.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
  public class DataConnectorException:Exception
  {
    public DataConnectorException()
      : base()
    {
    }

    public DataConnectorException(string message)
      : base(message)
    {
    }

    public DataConnectorException(string message, Exception innerException) :
      base(message, innerException)
    {
    }
  }
}
