-- The shop database: tables and stored procedures that the program uses (T-SQL, batches split by GO).

CREATE TABLE [dbo].[DSG_SQLConfig] (
    [strSection] NVARCHAR(255) NOT NULL,
    [strKey] NVARCHAR(255) NOT NULL,
    [strValue] NVARCHAR(MAX) NULL,
    [strType] NVARCHAR(255) NOT NULL,
    PRIMARY KEY ([strSection], [strKey])
)
GO

CREATE PROCEDURE [dbo].[DSG_SQLConfig_Read] @strSection NVARCHAR(255), @strKey NVARCHAR(255) AS
SELECT [strValue], [strType] FROM [dbo].[DSG_SQLConfig] WHERE [strSection] = @strSection AND [strKey] = @strKey
GO

CREATE PROCEDURE [dbo].[DSG_SQLConfig_Write] @strSection NVARCHAR(255), @strKey NVARCHAR(255), @strValue NVARCHAR(MAX), @strType NVARCHAR(255) AS
DELETE FROM [dbo].[DSG_SQLConfig] WHERE [strSection] = @strSection AND [strKey] = @strKey
INSERT INTO [dbo].[DSG_SQLConfig] ([strSection], [strKey], [strValue], [strType]) VALUES (@strSection, @strKey, @strValue, @strType)
GO
