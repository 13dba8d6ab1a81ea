/*
 * Tests the connection in two single-count sub-steps: a TEST request to the web server, then a
 * listing of the FTP root; MAX_STEPS matches these two Next calls.
 */
namespace Quaretix.ValleTra.DataExchange
{
  using System;

  using Quaretix.ValleTra.DataTransfer;
  using Quaretix.ValleTra.Misc.General;

  public class TestConnectionAction : BaseExchangeAction
  {
    #region Private fields

    private DataTransporter _Transfer;
    private UserData _UserData;

    #endregion Private fields

    #region Progress

    private const int MAX_STEPS = 2;

    protected override void Load()
    {
      _Count = MAX_STEPS;
      base.Load();

    }

    #endregion Progress

    public TestConnectionAction(DataTransporter Transfer, UserData UserData)
      : base()
    {
      _Transfer = Transfer;
      _UserData = UserData;
    }

    protected override EnumFinishState ProcessAction()
    {

      Next(EnumAction.TESTWWW.ToString(), 1, out _Cancel, EnumFinishState.UNDEFINED);
      _Transfer.SendWWWRequest(DataTransporter.EnumWWWAction.TEST, null);

      // Cancellation is checked only between the two tests.
      if (Cancel)
        return EnumFinishState.CANCELLED;

      Next(EnumAction.TESTFTP.ToString(), 1, out _Cancel, EnumFinishState.SUCCESS);

      // The listing itself is not inspected; SUCCESS is returned once the call completes.
      String[] values = _Transfer.ListDirectory("/");
      return EnumFinishState.SUCCESS;

    }

  }
}
