using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

namespace Core.Tests
{
    public class OpravaTemplateSetTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;

        public OpravaTemplateSetTests(SqlServerFixture server)
        {
            this.server = server;
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Only the top-level files are copied; subfolders are not.
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }

        [Fact]
        public void RemovesRobinAndImportsTheTemplateSetsOfTheExport()
        {
            BusinessCore core = server.NewCore();
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [Nest] ([strName]) VALUES (N'Server')");
            Account guest = new Account(core);
            guest.Username = "Guest";
            guest.Password = "guest";
            guest.Save();
            // The ids written here (nest 1, template sets 1 and 2, profile 1) assume these are the
            // first rows in this database. Robin's template set and its usage are expected to be
            // removed by the tool.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, @"
INSERT INTO [ISObject] ([intIDISObjectType], [intIDNest], [strExternalID], [strUniqueID]) VALUES (30, 1, N'robin', N'u-robin')
INSERT INTO [Lay_TemplateSet] ([intIDISObject], [strName]) VALUES (SCOPE_IDENTITY(), N'Robin')
INSERT INTO [Lay_Template] ([intIDTemplateSet]) VALUES (1)
INSERT INTO [ISObject] ([intIDISObjectType], [intIDNest], [strExternalID], [strUniqueID]) VALUES (30, 1, N'blue', N'u-blue')
INSERT INTO [Lay_TemplateSet] ([intIDISObject], [strName]) VALUES (SCOPE_IDENTITY(), N'Blue old')
INSERT INTO [Lay_Template] ([intIDTemplateSet]) VALUES (2)
INSERT INTO [LAY_TemplateUsage] ([intIDTemplate], [intIDProfile]) VALUES (1, 1)
INSERT INTO [LAY_TemplateUsage] ([intIDTemplate], [intIDProfile]) VALUES (2, 1)");

            // The installed layout with the server config pointing at this test's database.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            CopyFolder(Path.Combine(SqlServerFixture.RepoRoot(), "dist", "Bin"), Path.Combine(root, "Bin"));
            CopyFolder(Path.Combine(SqlServerFixture.RepoRoot(), "dist", "serverconfig"), Path.Combine(root, "serverconfig"));
            ConfigManager config = new ConfigManager();
            config.LoadConfig(Path.Combine(root, "serverconfig", "config.xml"));
            // The copied config is repointed so the tool works on this test's database.
            config.WriteValue("Shop.DatabaseLayer", "SqlConnectionString", server.ConnectionString);
            config.SaveConfig(Path.Combine(root, "serverconfig", "config.xml"));

            // The tool reads d:\Temp\template.xml and d:\temp\templConfig.xml, relative to its working directory here.
            string work = Path.Combine(root, "work");
            // Both spellings are created because the two paths differ only in case and the file
            // system here is case-sensitive.
            Directory.CreateDirectory(Path.Combine(work, "d:", "Temp"));
            Directory.CreateDirectory(Path.Combine(work, "d:", "temp"));
            File.WriteAllText(Path.Combine(work, "d:", "Temp", "template.xml"),
                "<TemplateSets><TemplateSet UniqueID=\"u-blue\" Name=\"Blue\"/><TemplateSet UniqueID=\"u-green\" Name=\"Green\"/></TemplateSets>");
            File.WriteAllText(Path.Combine(work, "d:", "temp", "templConfig.xml"), "<Exchange><TEMPLATE ISobjectType=\"TEMPLATE\"/></Exchange>");

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(root, "Bin", "OpravaTemplateSet.exe") + "\"");
            start.WorkingDirectory = work;
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            // MONO_IOMAP=all lets Mono resolve the tool's Windows-style paths on this file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process tool = Process.Start(start))
            {
                // The redirected error stream is read to the end before waiting. Otherwise a full
                // pipe buffer could block both processes.
                string errors = tool.StandardError.ReadToEnd();
                tool.WaitForExit();
                Assert.True(tool.ExitCode == 0, errors);
            }

            Assert.Equal(0, (int)core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [Lay_TemplateSet] WHERE [strName] = N'Robin'"));
            // Of the two templates, only the one from the kept set should remain, and all usages
            // should be gone.
            Assert.Equal(1, (int)core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [Lay_Template]"));
            Assert.Equal(0, (int)core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [LAY_TemplateUsage]"));
            // A set whose UniqueID matches the export is renamed. One with an unknown UniqueID is
            // created.
            Assert.Equal("Blue", core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT [T].[strName] FROM [Lay_TemplateSet] [T] INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [T].[intIDISObject] WHERE [O].[strUniqueID] = N'u-blue'"));
            Assert.Equal("Green", core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT [T].[strName] FROM [Lay_TemplateSet] [T] INNER JOIN [ISObject] [O] ON [O].[intIDISObject] = [T].[intIDISObject] WHERE [O].[strUniqueID] = N'u-green'"));
            Directory.Delete(root, true);
        }
    }
}
