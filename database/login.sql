-- The designer's login for a new database of the start command (Config/config.xml: admin / admin)
-- and the shop's default language.
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [bitBuiltIn], [bitIsDeleted]) VALUES (1, N'admin', N'admin', 1, 0)
INSERT INTO [dbo].[Account] ([intIDISObject], [strUsername], [strPassword], [bitDisabled]) VALUES (SCOPE_IDENTITY(), N'admin', N'8C6976E5B5410415BDE908BD4DEE15DFB167A9C873FC4BB8A81F6F2AB448A918', 0)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (11, N'CS', N'CS', N'CS', 1, 0)
INSERT INTO [dbo].[Language] ([intIDISObject], [strName], [bitIsDefault]) VALUES (SCOPE_IDENTITY(), N'Čeština', 1)
GO
