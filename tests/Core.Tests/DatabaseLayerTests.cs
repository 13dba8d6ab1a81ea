using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Configuration;
using Xunit;

namespace Core.Tests
{
    public class DatabaseLayerTests : IClassFixture<SqlServerFixture>
    {
        private readonly DBEngine db;

        public DatabaseLayerTests(SqlServerFixture server)
        {
            // The engine is built from the connection string alone, with no business core.
            db = new DBEngine(server.ConnectionString);
        }

        [Fact]
        public void TextCommandsWithParametersAndProceduresWithPositionalValues()
        {
            db.ExecuteNonQuery(CommandType.Text, "CREATE TABLE [dbo].[T_Text] ([intID] INT NOT NULL, [strName] NVARCHAR(50) NULL, [datWhen] DATETIME NULL)");
            DateTime when = new DateTime(2026, 12, 14, 10, 30, 0);
            db.ExecuteNonQuery(CommandType.Text, "INSERT INTO [T_Text] ([intID], [strName], [datWhen]) VALUES (@id, @name, @when)",
                new[] { new SqlParameter("@id", 7), new SqlParameter("@name", "Robin"), new SqlParameter("@when", when) });

            using (SqlDataReader reader = db.ExecuteReader(CommandType.Text, "SELECT [strName], [datWhen] FROM [T_Text] WHERE [intID] = @id", new[] { new SqlParameter("@id", 7) }))
            {
                Assert.True(reader.Read());
                Assert.Equal("Robin", reader.GetString(0));
                // The time has no fractional seconds, because SQL DATETIME rounds to about 3 ms
                // and could otherwise fail the exact comparison.
                Assert.Equal(when, reader.GetDateTime(1));
            }
            // COUNT(*) returns an int, so a direct cast works here.
            Assert.Equal(1, (int)db.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [T_Text]"));

            // Without a CommandType, the first argument names a stored procedure and the rest are
            // its parameter values in order.
            db.ExecuteNonQuery("DSG_SQLConfig_Write", "Section", "Key", "42", "System.Int32");
            using (SqlDataReader reader = db.ExecuteReader("DSG_SQLConfig_Read", "Section", "Key"))
            {
                Assert.True(reader.Read());
                // The value comes back as the string that was written.
                Assert.Equal("42", reader.GetString(0));
            }
        }

        [Fact]
        public void ARolledBackTransactionLeavesNoRowAndAFailingStatementThrowsSqlException()
        {
            db.ExecuteNonQuery(CommandType.Text, "CREATE TABLE [T_Tran] ([intID] INT NOT NULL PRIMARY KEY)");
            db.BeginTransaction();
            db.ExecuteNonQuery(CommandType.Text, "INSERT INTO [T_Tran] ([intID]) VALUES (1)");
            db.RollbackTransaction();
            // After rollback the insert leaves no row behind.
            Assert.Equal(0, (int)db.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [T_Tran]"));

            db.BeginTransaction();
            db.ExecuteNonQuery(CommandType.Text, "INSERT INTO [T_Tran] ([intID]) VALUES (1)");
            db.CommitTransaction();
            // A duplicate primary key reaches the caller as a plain SqlException.
            Assert.Throws<SqlException>(() => db.ExecuteNonQuery(CommandType.Text, "INSERT INTO [T_Tran] ([intID]) VALUES (1)"));
            Assert.Throws<SqlException>(() => db.ExecuteScalar(CommandType.Text, "SELECT * FROM [NoSuchTable]"));
            // The failing statements leave the committed row in place.
            Assert.Equal(1, (int)db.ExecuteScalar(CommandType.Text, "SELECT COUNT(*) FROM [T_Tran]"));
        }

        [Fact]
        public void SqlConfigValueIsStoredOnApplyChangesAndReadBackWithItsType()
        {
            SQLConfig config = new SQLConfig(db);
            config.WriteValue("Codebook.Suppliers", "Left", 120);
            config.WriteValue("Codebook.Suppliers", "Expanded", true);
            Assert.Equal(120, config.ReadValue("Codebook.Suppliers", "Left"));
            // Written values are visible on the same instance at once, but another instance sees
            // them only after ApplyChanges.
            Assert.False(new SQLConfig(db).ValueExists("Codebook.Suppliers", "Left"));

            config.ApplyChanges();

            SQLConfig again = new SQLConfig(db);
            // The stored type name restores an int, not a string.
            Assert.IsType<int>(again.ReadValue("Codebook.Suppliers", "Left"));
            Assert.Equal(120, again.ReadInteger("Codebook.Suppliers", "Left"));
            Assert.True(again.ReadBoolean("Codebook.Suppliers", "Expanded"));
            Assert.Null(again.ReadValue("Codebook.Suppliers", "Top"));
        }
    }

    public class ConfigManagerTests
    {
        [Fact]
        public void ASectionWrittenAndSavedIsReadBackAfterLoadingAndCanBeDeleted()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            ConfigManager config = new ConfigManager();
            config.WriteValue("Shop.DatabaseLayer", "SqlConnectionString", "Data Source=127.0.0.1,1433");
            // With true, the value is not written as plain text, yet it loads back unchanged.
            config.WriteValue("Shop.Connection.0", "ServerPassword", "secret", true);
            config.WriteValue("Shop.Connection.0", "FtpIsEnabled", "False", false);
            config.SaveConfig(file);
            Assert.DoesNotContain("secret", File.ReadAllText(file));

            ConfigManager loaded = new ConfigManager();
            loaded.LoadConfig(file);
            Assert.Equal("Data Source=127.0.0.1,1433", loaded.ReadValue("Shop.DatabaseLayer", "SqlConnectionString"));
            Assert.Equal("secret", loaded.ReadValues("Shop.Connection.0")["ServerPassword"]);
            Assert.True(loaded.ValueExists("Shop.Connection.0", "FtpIsEnabled"));
            Assert.Null(loaded.ReadValue("Shop.Connection.0", "WWWAddress"));

            loaded.DeleteSection("Shop.Connection.0");
            loaded.SaveConfig(file);
            // Reloading from disk proves the deletion was saved, not just made in memory.
            loaded.LoadConfig(file);
            Assert.False(loaded.SectionExists("Shop.Connection.0"));
            Assert.True(loaded.SectionExists("Shop.DatabaseLayer"));
            File.Delete(file);
        }
    }
}
