/*
 * Derives from DataProviderException, so catch blocks for either ancestor, or for
 * DataConnectorException, also receive this exception.
 */
using System;

namespace Quaretix.ValleTra.DataConnectors.Exceptions
{
  public class InaccessibleAddressException:DataProviderException
  {
    public InaccessibleAddressException()
      : base()
    {
    }

    public InaccessibleAddressException(string message)
      : base(message)
    {
    }

    public InaccessibleAddressException(string message, Exception innerException) :
      base(message, innerException)
    {
    }
  }
}
