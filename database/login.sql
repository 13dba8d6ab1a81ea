-- The designer's login for a new database of the start command (Config/config.xml: admin / admin)
-- and the shop's default language; the shop's currency and its price list, the default price list of the
-- built-in profile; the VAT rates (each with its description as its unique ID, as the connectors' rate mappings
-- name them) and the shop's country with them; the rounding of the price tools (to whole units, mathematically).
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [bitBuiltIn], [bitIsDeleted]) VALUES (1, N'admin', N'admin', 1, 0)
INSERT INTO [dbo].[Account] ([intIDISObject], [strUsername], [strPassword], [bitDisabled]) VALUES (SCOPE_IDENTITY(), N'admin', N'8C6976E5B5410415BDE908BD4DEE15DFB167A9C873FC4BB8A81F6F2AB448A918', 0)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (11, N'CS', N'CS', N'CS', 1, 0)
INSERT INTO [dbo].[Language] ([intIDISObject], [strName], [bitIsDefault]) VALUES (SCOPE_IDENTITY(), N'Čeština', 1)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (12, N'CZK', N'CZK', N'CZK', 1, 0)
INSERT INTO [dbo].[Currency] ([intIDISObject], [numRootCurrencyExchangeRate], [bitIsDefault], [strSymbol]) VALUES (SCOPE_IDENTITY(), 1, 1, N'Kč')
INSERT INTO [dbo].[LanguageAttrs] ([intIDISObject], [intIDLanguage], [strName]) VALUES ((SELECT [intIDISObject] FROM [dbo].[Currency]), (SELECT [intIDLanguage] FROM [dbo].[Language]), N'Koruna česká')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (15, N'Ceník', N'Ceník', N'Ceník', 1, 0)
INSERT INTO [dbo].[PriceList] ([intIDISObject], [strName]) VALUES (SCOPE_IDENTITY(), N'Ceník')
INSERT INTO [dbo].[LanguageAttrs] ([intIDISObject], [intIDLanguage], [strName]) VALUES ((SELECT [intIDISObject] FROM [dbo].[PriceList]), (SELECT [intIDLanguage] FROM [dbo].[Language]), N'Ceník')
UPDATE [dbo].[Lay_Profile] SET [intIDDefaultPriceList] = (SELECT [intIDPriceList] FROM [dbo].[PriceList])
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (16, N'Základní', N'Základní', N'Základní', 1, 0)
INSERT INTO [dbo].[VATRate] ([intIDISObject], [strDescription], [numValue]) VALUES (SCOPE_IDENTITY(), N'Základní', 21)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (16, N'Snížená', N'Snížená', N'Snížená', 1, 0)
INSERT INTO [dbo].[VATRate] ([intIDISObject], [strDescription], [numValue]) VALUES (SCOPE_IDENTITY(), N'Snížená', 12)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (16, N'Nulová', N'Nulová', N'Nulová', 1, 0)
INSERT INTO [dbo].[VATRate] ([intIDISObject], [strDescription], [numValue]) VALUES (SCOPE_IDENTITY(), N'Nulová', 0)
INSERT INTO [dbo].[Country] ([strName], [strCode]) VALUES (N'Česká republika', N'CZ')
INSERT INTO [dbo].[CountryVATRate] ([intIDCountry], [intIDVATRate], [numValue]) SELECT (SELECT [intIDCountry] FROM [dbo].[Country]), [intIDVATRate], [numValue] FROM [dbo].[VATRate]
INSERT INTO [dbo].[GlobalSettSection] ([strSectionCode]) VALUES (N'PAYMENTSETTING')
INSERT INTO [dbo].[GlobalSettSubSection] ([intIDGlobalSettSection], [strSubSectionCode]) VALUES (SCOPE_IDENTITY(), N'BASIC')
INSERT INTO [dbo].[GlobalSettValue] ([intIDGlobalSettSubSection], [strKeyName], [strValueType], [strValue]) VALUES (SCOPE_IDENTITY(), N'COMPONENTROUNDINGMASK', N'System.Double', N'1')
INSERT INTO [dbo].[GlobalSettValue] ([intIDGlobalSettSubSection], [strKeyName], [strValueType], [strValue]) VALUES ((SELECT [intIDGlobalSettSubSection] FROM [dbo].[GlobalSettSubSection]), N'COMPONENTROUNDINGTYPE', N'System.Int32', N'1')
GO
