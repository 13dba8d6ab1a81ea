using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.DataExchange;
using Xunit;

namespace DataExchange.Tests
{
    /// <summary>
    /// Part 019's runner of the old designer program against its stand-in (stubs/valletra), which
    /// posts the finished or error message to this process's windows.
    /// </summary>
    public class ValleTra3DesignerTests
    {
        private static ValleTra3Designer.RunResultEnum Export(Form form, string shopKey)
        {
            ValleTra3Designer designer = new ValleTra3Designer(Path.Combine(SqlServerFixture.RepoRoot(), "stubs", "valletra", "bin"));
            designer.RunAsExportToValleTra4_Init(form);
            ValleTra3Designer.RunResultEnum? result = null;
            new Thread(() => result = designer.RunAsExportToValleTra4_Start(shopKey)).Start();
            Ui.WaitFor(() => result != null);
            designer.RunAsExportToValleTra4_Finish();
            // The program posts its message to each of this process's windows: the copies still on
            // their way are taken here, not by the next run's catcher.
            for (DateTime end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            return result.Value;
        }

        [Fact]
        public void TheExportEndsAsTheProgramsMessageSaysAndAKeyWithASpaceIsRefused()
        {
            using (Form form = new Form())
            {
                form.Show();
                Assert.Equal(ValleTra3Designer.RunResultEnum.UNKNOWN_ERROR, Export(form, "my shop"));
                Assert.Equal(ValleTra3Designer.RunResultEnum.SUCCESS, Export(form, "shop1"));
                Environment.SetEnvironmentVariable("VALLETRA_EXPORT_ERROR", "1");
                try
                {
                    Assert.Equal(ValleTra3Designer.RunResultEnum.UNKNOWN_ERROR, Export(form, "shop1"));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("VALLETRA_EXPORT_ERROR", null);
                }
            }
        }
    }
}
