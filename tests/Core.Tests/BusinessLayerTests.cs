using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.DatabaseLayer;
using Quaretix.ValleTra.Misc.Configuration;
using Quaretix.ValleTra.Misc.Exceptions;
using Xunit;

namespace Core.Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for every test, so each test gets a fresh core.
    /// All tests share the fixture's database and add rows to it.
    /// </summary>
    public class BusinessLayerTests : IClassFixture<SqlServerFixture>
    {
        private readonly SqlServerFixture server;
        private readonly BusinessCore core;

        public BusinessLayerTests(SqlServerFixture server)
        {
            this.server = server;
            core = server.NewCore();
        }

        private object Scalar(string sql)
        {
            return core.DBEngineMod.ExecuteScalar(CommandType.Text, sql);
        }

        private int NewCurrency(bool isDefault, double rate)
        {
            // SCOPE_IDENTITY() comes back as a SQL numeric, which arrives as a decimal. That is
            // why it goes through Convert.ToInt32 instead of a cast.
            return Convert.ToInt32(core.DBEngineMod.ExecuteScalar(CommandType.Text, "INSERT INTO [Currency] ([bitIsDefault], [numRootCurrencyExchangeRate]) VALUES (@d, @r); SELECT SCOPE_IDENTITY()",
                new[] { new SqlParameter("@d", isDefault), new SqlParameter("@r", rate) }));
        }

        private Account NewAccount(string userName, string password)
        {
            Account account = new Account(core);
            account.Username = userName;
            account.Password = password;
            account.Save();
            return account;
        }

        [Fact]
        public void AccountLogsInByPasswordHashAndKeepsItsPasswordResetRequest()
        {
            Account anna = NewAccount("Anna", "Secret");
            Account bert = NewAccount("Bert", "PASS");

            Assert.Equal(anna.IDAccount, core.Login("Anna", "Secret").IDAccount);
            // The stored password "PASS" accepts "pass", so letter case does not matter at login.
            // A changed character, as in "secret!", is still refused.
            Assert.Equal(bert.IDAccount, core.Login("Bert", "pass").IDAccount);
            Assert.Throws<ELoginFailed>(() => core.Login("Anna", "secret!"));
            // A wrong password and an unknown user raise different exceptions.
            Assert.Throws<EdbItmNotExists>(() => core.Login("Nobody", "x"));

            Account loaded = new Account(core, anna.IDAccount);
            string code = loaded.WriteNewPasswordRequest();
            // The reset code is accepted in upper case. A negative second argument rejects even
            // the right code.
            Assert.True(loaded.ValidNewPasswordRequest(code.ToUpper(), 1));
            Assert.False(loaded.ValidNewPasswordRequest("other", 1));
            Assert.False(loaded.ValidNewPasswordRequest(code, -1));
            // Once the request is disabled, the code that was valid before is refused.
            loaded.DisableNewPasswordReguest();
            Assert.False(loaded.ValidNewPasswordRequest(code, 1));
        }

        [Fact]
        public void OrderTotalsSumTheAccountsOrdersAndConvertOtherRootCurrencies()
        {
            int czk = NewCurrency(true, 1);
            int eur = NewCurrency(false, 25);
            Account account = NewAccount("Orders", "x");
            // Each entry is currency id, price and inner order state.
            foreach (object[] order in new[] { new object[] { czk, 100.0, 0 }, new object[] { eur, 10.0, 0 }, new object[] { czk, 1000.0, 3 } })
            {
                Order saved = account.AddNewOrder();
                saved.Save();
                // These columns are set by SQL after Save, so the test controls the currency and
                // state directly.
                core.DBEngineMod.ExecuteNonQuery(CommandType.Text,
                    "UPDATE [Order] SET [intIDCurrency] = @c, [intIDRootCurrency] = @c, [numMerchantPriceAndPayment] = @p, [numMerchantPriceAndPaymentWithVAT] = @p, [intInnerOrderState] = @s WHERE [intIDOrder] = @id",
                    new[] { new SqlParameter("@c", order[0]), new SqlParameter("@p", order[1]), new SqlParameter("@s", order[2]), new SqlParameter("@id", saved.PrimaryKey) });
            }

            Account loaded = new Account(core, account.IDAccount);
            // OrderSummary counts only the state-0 order in the default currency: count 1, total
            // 100.
            Assert.Equal(1, loaded.OrderSummary.Count);
            Assert.Equal(100.0, loaded.OrderSummary.TotalPrice);
            Assert.Equal(czk, loaded.OrderSummary.IDCurrency);
            // The merchant summary takes both state-0 orders and converts EUR at rate 25, so 100 +
            // 10 × 25 = 350. The state-3 order is in neither summary but is still listed in
            // Orders.
            Assert.Equal(2, loaded.MerchantOrderSummary.Count);
            Assert.Equal(350.0, loaded.MerchantOrderSummary.TotalPrice);
            Assert.Equal(3, loaded.Orders.Count);
        }

        [Fact]
        public void AccountGroupsBookmarksAndDiscountAreSavedWithTheAccount()
        {
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "INSERT INTO [AccountGroup] ([strName], [intAccountGroupType], [numAccountGroupDiscount]) VALUES (N'Dealers', 1, 12.5)");
            // The group was just inserted, so it holds the highest id.
            AccountGroup group = new AccountGroup(core, Convert.ToInt32(Scalar("SELECT MAX([intIDAccountGroup]) FROM [AccountGroup]")));
            Account account = NewAccount("Groups", "x");
            account.AddAccountGroup(group);
            account.AddBookmarkedProduct(7);
            account.AddBookmarkedProduct(8);
            account.PersonalDiscount = 5;
            account.Save();

            Account loaded = new Account(core, account.IDAccount);
            // The account's only group becomes its default price group. The group supplies the
            // 12.5 discount, kept apart from the personal discount of 5.
            Assert.Equal(group.IDAccountGroup, loaded.DefaultPriceGroup.IDAccountGroup);
            Assert.Equal(12.5, loaded.GroupDiscount);
            Assert.Equal(1, loaded.AccountGroupCollection.Count);
            Assert.Equal(2, loaded.BookmarkedProducts.Count);
            Assert.Equal(5, loaded.PersonalDiscount);

            loaded.RemoveBookmarkedProduct(7);
            loaded.Save();
            // After the removal is saved, a fresh load holds only product 8.
            Assert.Equal(8, new Account(core, account.IDAccount).BookmarkedProducts[0].IDProduct);
            Assert.Equal(1, new Account(core, account.IDAccount).BookmarkedProducts.Count);
        }

        [Fact]
        public void SubAccountsAreReadThroughTheirConstraint()
        {
            Account parent = NewAccount("Parent", "x");
            parent.CreateSubAccount().Save();
            parent.CreateSubAccount().Save();
            Assert.Equal(2, parent.SubAccounts.Count);
            // Each sub-account points back to its parent through IDParentAccount.
            Assert.Equal(parent.IDAccount, parent.SubAccounts[1].IDParentAccount);
            // An unknown constraint name throws instead of returning null.
            Assert.Throws<EConstraintMissing>(() => core.Config.GetConstraint("NoSuchConstraint"));
        }

        [Fact]
        public void LanguageCurrenciesAndUrlReferencesAreSavedAndFound()
        {
            Currency currency = core.GetCurrency(NewCurrency(false, 1));
            Language language = new Language(core);
            language.Name = "Čeština";
            language.AddEnabledCurrency(currency);
            language.Save();
            Language loaded = new Language(core, language.IDLanguage);
            // The non-ASCII name must round-trip unchanged.
            Assert.Equal("Čeština", loaded.Name);
            Assert.Equal(currency.IDCurrency, loaded.EnabledCurrencies[0].IDCurrency);

            URLReference reference = loaded.ISObject.AddNewUrlReference();
            reference.SimpleLink = "http://shop.example/terms";
            reference.AddURLReferenceLangAttrs(loaded);
            reference.Save();
            URLReference link = loaded.ISObject.AddNewUrlReference();
            link.SimpleLink = "pages/about.html";
            link.Save();

            URLReferenceCollection references = new URLReferenceCollection(core, "References", loaded.ISObject);
            // An address with an http scheme is typed REMOTELINK and exposes URLAddress. Language
            // attributes were added only to this reference.
            URLReference remote = references.FindFirstUrlReference(URLReference.EnumUrlReferenceType.REMOTELINK);
            Assert.Equal("http://shop.example/terms", remote.URLAddress);
            Assert.NotNull(remote.URLReferenceLangAttrs.FindAttrsByLang(loaded));
            // A relative path is typed LINK and exposes FileList instead.
            Assert.Equal("pages/about.html", references.FindFirstUrlReference(URLReference.EnumUrlReferenceType.LINK).FileList);
        }

        [Fact]
        public void GlobalSettingIsReadByKeyAsItsTypeAndAgainFromTheCache()
        {
            GlobalSettSection section = new GlobalSettSection(core, "SEO");
            section.SetValue("Robots", "Enabled", true);
            section.SetValue("Robots", "Depth", 3);
            section.Save();

            GlobalSettSection read = new GlobalSettSection(core, "SEO");
            Assert.Equal(true, read.FindValue("Robots", "Enabled"));
            Assert.Equal(3, read.FindValue("Robots", "Depth"));
            // A key that was never written reads as null.
            Assert.Null(read.FindValue("Robots", "Missing"));

            // This update bypasses the object, so the cached 3 is still returned until the cache
            // is switched off.
            core.DBEngineMod.ExecuteNonQuery(CommandType.Text, "UPDATE [GlobalSettValue] SET [strValue] = N'7' WHERE [strKeyName] = N'Depth'");
            Assert.Equal(3, read.FindValue("Robots", "Depth"));
            core.Cache.Enabled = false;
            // The fresh read is still converted to the stored type, so it returns the int 7, not
            // the string.
            Assert.Equal(7, read.FindValue("Robots", "Depth"));
        }

        [Fact]
        public void UnknownExternalIDFailsOnlyWhenAskedTo()
        {
            int nest = Convert.ToInt32(core.DBEngineMod.ExecuteScalar(CommandType.Text, "INSERT INTO [Nest] ([strName]) VALUES (N'Shop'); SELECT SCOPE_IDENTITY()"));
            // With the last argument true, an unknown external id throws. With false, an unsaved
            // new account comes back instead.
            Assert.Throws<EdbItmNotExists>(() => new Account(core, "ext-1", nest, true));
            Account created = new Account(core, "ext-1", nest, false);
            Assert.True(created.ObjectNotSaved);
            created.Username = "External";
            created.Save();
            // Once saved, the same external id and nest find that account.
            Assert.Equal(created.IDAccount, new Account(core, "ext-1", nest, true).IDAccount);
        }
    }
}
