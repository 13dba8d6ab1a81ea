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

-- The business layer: one table a business object (columns named by type prefix and attribute),
-- ISObject identities, nests and ISObject types.

CREATE TABLE [dbo].[Account] (
    [intIDISObject] INT NULL,
    [intIDAccount] INT IDENTITY(1,1) PRIMARY KEY,
    [strUsername] NVARCHAR(MAX) NULL,
    [strPassword] NVARCHAR(MAX) NULL,
    [strNote] NVARCHAR(MAX) NULL,
    [bitDisabled] BIT NULL,
    [bitPublicDeliveryAddress] BIT NULL,
    [bitSendNews] BIT NULL,
    [bitTaxPaperNeeded] BIT NULL,
    [bitIsDealer] BIT NULL,
    [datLastAccess] DATETIME NULL,
    [intLoginAttempts] INT NULL,
    [intIDRightsHolder] INT NULL,
    [intIDPriceList] INT NULL,
    [intIDSubject] INT NULL,
    [intIDRole] INT NULL,
    [intIDParentAccount] INT NULL,
    [intIDLanguage] INT NULL,
    [intIDPaymentMethod] INT NULL,
    [intIDDeliveryMethod] INT NULL,
    [intIDCurrency] INT NULL,
    [strNewPasswordCode] NVARCHAR(MAX) NULL,
    [datNewPasswordRequest] DATETIME NULL
)
GO

CREATE TABLE [dbo].[Language] (
    [intIDISObject] INT NULL,
    [intIDLanguage] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [bitIsDefault] BIT NULL,
    [intIDCurrency] INT NULL
)
GO

CREATE TABLE [dbo].[Currency] (
    [intIDISObject] INT NULL,
    [intIDCurrency] INT IDENTITY(1,1) PRIMARY KEY,
    [numRootCurrencyExchangeRate] FLOAT NULL,
    [bitIsDefault] BIT NULL,
    [strSymbol] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Order] (
    [intIDISObject] INT NULL,
    [intIDOrder] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDOrderingAccount] INT NULL,
    [intIDPartnerAccount] INT NULL,
    [intInnerOrderState] INT NULL,
    [intIDCurrency] INT NULL,
    [intIDRootCurrency] INT NULL,
    [numExchangeRateUsedForConversion] FLOAT NULL,
    [numMerchantPrice] FLOAT NULL,
    [numMerchantPriceWithVAT] FLOAT NULL,
    [numMerchantPriceAndPayment] FLOAT NULL,
    [numMerchantPriceAndPaymentWithVAT] FLOAT NULL
)
GO

CREATE TABLE [dbo].[Product] (
    [intIDISObject] INT NULL,
    [intIDProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[ISObject] (
    [intIDISObject] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDISObjectType] INT NULL,
    [intIDNest] INT NULL,
    [strExternalID] NVARCHAR(MAX) NULL,
    [strUniqueID] NVARCHAR(MAX) NULL,
    [strTextID] NVARCHAR(MAX) NULL,
    [bitBuiltIn] BIT NULL,
    [bitIsDeleted] BIT NULL
)
GO

CREATE TABLE [dbo].[ISObjectType] (
    [intIDISObjectType] INT PRIMARY KEY,
    [strConfigName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Nest] (
    [intIDNest] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Role] (
    [intIDRole] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Address] (
    [intIDAddress] INT IDENTITY(1,1) PRIMARY KEY,
    [strFirstName] NVARCHAR(MAX) NULL,
    [strSurname] NVARCHAR(MAX) NULL,
    [strState] NVARCHAR(MAX) NULL,
    [strEmail] NVARCHAR(MAX) NULL,
    [strPhone] NVARCHAR(MAX) NULL,
    [strFax] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Subject] (
    [intIDSubject] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDFirm] INT NULL,
    [intIDContactAddress] INT NULL
)
GO

CREATE TABLE [dbo].[RightsHolder] (
    [intIDRightsHolder] INT IDENTITY(1,1) PRIMARY KEY,
    [intRightHolderType] INT NULL
)
GO

CREATE TABLE [dbo].[Discount] (
    [intIDDiscount] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDRightsHolder] INT NULL,
    [numValue] FLOAT NULL
)
GO

CREATE TABLE [dbo].[AccountGroup] (
    [intIDAccountGroup] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [intAccountGroupType] INT NULL,
    [numAccountGroupDiscount] FLOAT NULL
)
GO

CREATE TABLE [dbo].[AccountInAccountGroup] (
    [intIDAccountInAccountGroup] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDAccount] INT NULL,
    [intIDAccountGroup] INT NULL
)
GO

CREATE TABLE [dbo].[BookmarkedProduct] (
    [intIDBookmarkedProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDAccount] INT NULL,
    [intIDProduct] INT NULL
)
GO

CREATE TABLE [dbo].[CurrenciesForLanguage] (
    [intIDCurrenciesForLanguage] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDCurrency] INT NULL,
    [intIDLanguage] INT NULL
)
GO

CREATE TABLE [dbo].[PriceList] (
    [intIDISObject] INT NULL,
    [intIDPriceList] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDSupplier] INT NULL,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[PaymentMethod] (
    [intIDISObject] INT NULL,
    [intIDPaymentMethod] INT IDENTITY(1,1) PRIMARY KEY,
    [bitUsageEnabled] BIT NULL,
    [strPaymentIdent] NVARCHAR(MAX) NULL,
    [numPaymentPrice] FLOAT NULL,
    [numPaymentPriceWithVat] FLOAT NULL,
    [intIDCurrency] INT NULL
)
GO

CREATE TABLE [dbo].[DeliveryMethod] (
    [intIDISObject] INT NULL,
    [intIDDeliveryMethod] INT IDENTITY(1,1) PRIMARY KEY,
    [numPrice] FLOAT NULL
)
GO

CREATE TABLE [dbo].[Country] (
    [intIDCountry] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [strCode] NVARCHAR(MAX) NULL
)
GO

-- Codebooks: texts of an ISObject per language, suppliers, manufacturers, VAT rates, property
-- groups and properties (default value as invariant text), component groups.
CREATE TABLE [dbo].[LanguageAttrs] (
    [intIDLanguageAttrs] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDISObject] INT NULL,
    [intIDLanguage] INT NULL,
    [strName] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Supplier] (
    [intIDISObject] INT NULL,
    [intIDSupplier] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Manufacturer] (
    [intIDISObject] INT NULL,
    [intIDManufacturer] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[VATRate] (
    [intIDISObject] INT NULL,
    [intIDVATRate] INT IDENTITY(1,1) PRIMARY KEY,
    [strDescription] NVARCHAR(MAX) NULL,
    [numValue] FLOAT NULL
)
GO

CREATE TABLE [dbo].[PropertyGroup] (
    [intIDISObject] INT NULL,
    [intIDPropertyGroup] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[Property] (
    [intIDISObject] INT NULL,
    [intIDProperty] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDPropertyGroup] INT NULL,
    [intType] INT NULL,
    [strUnit] NVARCHAR(MAX) NULL,
    [strDefaultValue] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[ComponentGroup] (
    [intIDISObject] INT NULL,
    [intIDComponentGroup] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[ComponentGroupForProduct] (
    [intIDComponentGroupForProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProductAssembly] INT NULL,
    [intIDComponentGroup] INT NULL
)
GO

CREATE TABLE [dbo].[URLReference] (
    [intIDURLReference] INT IDENTITY(1,1) PRIMARY KEY,
    [strIcon] NVARCHAR(MAX) NULL,
    [intReferenceType] SMALLINT NULL,
    [intDisplayText] SMALLINT NULL,
    [intIDISObject] INT NULL,
    [strGuid] NVARCHAR(MAX) NULL,
    [bitLangInDependent] BIT NULL,
    [strURLAddress] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL,
    [intOrdering] INT NULL,
    [strIconGuid] NVARCHAR(MAX) NULL,
    [intWindowType] SMALLINT NULL,
    [strFileList] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[URLReferenceLangAttrs] (
    [intIDURLReferenceLangAttrs] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDURLReference] INT NULL,
    [intIDLanguage] INT NULL
)
GO

CREATE TABLE [dbo].[GlobalSettSection] (
    [intIDGlobalSettSection] INT IDENTITY(1,1) PRIMARY KEY,
    [strSectionCode] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[GlobalSettSubSection] (
    [intIDGlobalSettSubSection] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDGlobalSettSection] INT NULL,
    [strSubSectionCode] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[GlobalSettValue] (
    [intIDGlobalSettValue] INT IDENTITY(1,1) PRIMARY KEY,
    [strKeyName] NVARCHAR(MAX) NULL,
    [strValueType] NVARCHAR(MAX) NULL,
    [strValue] NVARCHAR(MAX) NULL,
    [strDefaultValue] NVARCHAR(MAX) NULL,
    [intIDGlobalSettSubSection] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_TemplateSet] (
    [intIDISObject] INT NULL,
    [intIDTemplateSet] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Lay_Template] (
    [intIDTemplate] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDTemplateSet] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_Skin] (
    [intIDISObject] INT NULL,
    [intIDSkin] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[Lay_Profile] (
    [intIDISObject] INT NULL,
    [intIDProfile] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[Lay_ProfileLanguage] (
    [intIDProfileLanguage] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProfile] INT NULL,
    [intIDLanguage] INT NULL,
    [bitIsDefault] BIT NULL
)
GO

CREATE TABLE [dbo].[Lay_ConfigParam] (
    [intIDConfigParam] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[Lay_ConfigParamValue] (
    [intValueType] INT NULL,
    [strStringValue] NVARCHAR(MAX) NULL,
    [numNumberValue] FLOAT NULL,
    [datDateValue] DATETIME NULL,
    [intLogicalValue] SMALLINT NULL,
    [intIDProfile] INT PRIMARY KEY,
    [intIDConfigParam] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_TagProperties] (
    [intIDTagProperties] INT IDENTITY(1,1) PRIMARY KEY,
    [strType] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Lay_TagPropertiesValues] (
    [intIDTagPropertiesValues] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDTagProperties] INT NULL,
    [intIDProfile] INT NULL,
    [strValue] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Lay_UserText] (
    [intIDISObject] INT NULL,
    [intIDUserText] INT IDENTITY(1,1) PRIMARY KEY,
    [strUserTextIdentifier] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Lay_TextGroup] (
    [intIDISObject] INT NULL,
    [intIDTextGroup] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[Lay_UserTextInTextGroup] (
    [intIDUserTextInTextGroup] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDUserText] INT NULL,
    [intIDTextGroup] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_SelectCondition] (
    [intSelectConditionID] INT IDENTITY(1,1) PRIMARY KEY,
    [strPossibleValues] NVARCHAR(MAX) NULL,
    [intSearchOperator] INT NULL,
    [strConstraint] NVARCHAR(MAX) NULL,
    [bitIsDynamicCondition] BIT NULL,
    [intIDSelectConditionNode] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_SelectConditionNode] (
    [intIDSelectConditionNode] INT IDENTITY(1,1) PRIMARY KEY,
    [intOperator] SMALLINT NULL,
    [intIDSelectConditionNodeParent] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_Filter] (
    [intIDFilter] INT IDENTITY(1,1) PRIMARY KEY
)
GO

CREATE TABLE [dbo].[LAY_TemplateUsage] (
    [intIDTemplateUsage] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDTemplate] INT NULL,
    [intIDProfile] INT NULL
)
GO

CREATE TABLE [dbo].[DebugLog] (
    [intIDDebugLog] INT IDENTITY(1,1) PRIMARY KEY,
    [datCreated] DATETIME NULL,
    [strMessage] NVARCHAR(MAX) NULL
)
GO

INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (1, N'ACCOUNT')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (11, N'LANGUAGE')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (12, N'CURRENCY')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (13, N'SUPPLIER')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (14, N'MANUFACTURER')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (15, N'PRICELIST')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (16, N'VATRATE')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (17, N'PAYMENTMETHOD')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (18, N'DELIVERYMETHOD')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (19, N'PROPERTYGROUP')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (22, N'PROPERTY')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (23, N'COMPONENTGROUP')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (20, N'ORDER')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (21, N'PRODUCT')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (30, N'TEMPLATE')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (31, N'SKIN')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (32, N'PROFILE')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (33, N'USERTEXT')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (34, N'TEXTGROUP')
GO

CREATE PROCEDURE [dbo].[DSG_Account_ReadByUserName] @strUsername NVARCHAR(255) AS
SELECT [A].* FROM [dbo].[Account] [A] INNER JOIN [dbo].[ISObject] [O] ON [O].[intIDISObject] = [A].[intIDISObject]
WHERE [A].[strUsername] = @strUsername AND ISNULL([O].[bitIsDeleted], 0) = 0
GO

CREATE PROCEDURE [dbo].[DSG_Account_WritePasswordRequest] @intIDAccount INT, @strCode NVARCHAR(255) AS
UPDATE [dbo].[Account] SET [strNewPasswordCode] = @strCode, [datNewPasswordRequest] = GETDATE() WHERE [intIDAccount] = @intIDAccount
GO

CREATE PROCEDURE [dbo].[DSG_Account_DisablePasswordRequest] @intIDAccount INT AS
UPDATE [dbo].[Account] SET [strNewPasswordCode] = NULL, [datNewPasswordRequest] = NULL WHERE [intIDAccount] = @intIDAccount
GO

CREATE PROCEDURE [dbo].[DSG_Account_ReadPasswordRequest] @intIDAccount INT AS
SELECT [strNewPasswordCode], [datNewPasswordRequest] FROM [dbo].[Account] WHERE [intIDAccount] = @intIDAccount
GO

CREATE PROCEDURE [dbo].[DSG_GlobalSettValue_ReadByKey] @strSectionCode NVARCHAR(255), @strSubSectionCode NVARCHAR(255), @strKeyName NVARCHAR(255) AS
SELECT [V].* FROM [dbo].[GlobalSettValue] [V]
INNER JOIN [dbo].[GlobalSettSubSection] [S] ON [S].[intIDGlobalSettSubSection] = [V].[intIDGlobalSettSubSection]
INNER JOIN [dbo].[GlobalSettSection] [G] ON [G].[intIDGlobalSettSection] = [S].[intIDGlobalSettSection]
WHERE [G].[strSectionCode] = @strSectionCode AND [S].[strSubSectionCode] = @strSubSectionCode AND [V].[strKeyName] = @strKeyName
GO

CREATE PROCEDURE [dbo].[DSG_DebugLog_Insert] @strMessage NVARCHAR(MAX) AS
INSERT INTO [dbo].[DebugLog] ([datCreated], [strMessage]) VALUES (GETDATE(), @strMessage)
GO

-- The designer's window placement and grid layouts per account (part 018: FormPlacementManager,
-- GridDefinition). Forms and grids are keyed by the hash of their Name, as the code computes it.

CREATE TABLE [dbo].[DSG_FormSizeToAccount] (
    [intIDAccount] INT NOT NULL,
    [intIDForm] INT NOT NULL,
    [strFormName] NVARCHAR(255) NULL,
    [intX] INT NOT NULL,
    [intY] INT NOT NULL,
    [intWidth] INT NOT NULL,
    [intHeight] INT NOT NULL,
    [intState] INT NOT NULL,
    PRIMARY KEY ([intIDAccount], [intIDForm])
)
GO

CREATE PROCEDURE [dbo].[DSG_FormSizeToAccount_Insert] @intIDAccount INT, @intIDForm INT, @strFormName NVARCHAR(255), @intX INT, @intY INT, @intWidth INT, @intHeight INT, @intState INT AS
DELETE FROM [dbo].[DSG_FormSizeToAccount] WHERE [intIDAccount] = @intIDAccount AND [intIDForm] = @intIDForm
INSERT INTO [dbo].[DSG_FormSizeToAccount] ([intIDAccount], [intIDForm], [strFormName], [intX], [intY], [intWidth], [intHeight], [intState])
VALUES (@intIDAccount, @intIDForm, @strFormName, @intX, @intY, @intWidth, @intHeight, @intState)
GO

CREATE PROCEDURE [dbo].[DSG_FormSizeToAccount_Get] @intIDAccount INT, @intIDForm INT AS
SELECT [intX], [intY], [intWidth], [intHeight], [intState] FROM [dbo].[DSG_FormSizeToAccount]
WHERE [intIDAccount] = @intIDAccount AND [intIDForm] = @intIDForm
GO

-- A grid: the collection it shows; its columns with their default layout (intOrder, bitVisible,
-- intWidth); an account's own layout of a grid variation.
CREATE TABLE [dbo].[DSG_Grid] (
    [intIDGrid] INT NOT NULL PRIMARY KEY,
    [strGridName] NVARCHAR(255) NULL,
    [strCollectionClass] NVARCHAR(255) NULL,
    [strCollectionItemClass] NVARCHAR(255) NULL
)
GO

CREATE TABLE [dbo].[DSG_GridColumns] (
    [intID] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDGrid] INT NOT NULL,
    [strColumnName] NVARCHAR(255) NOT NULL,
    [intColumnNameTextID] INT NOT NULL,
    [intColumnNameDescID] INT NULL,
    [intColumnAlignment] INT NOT NULL,
    [bitCanSort] BIT NOT NULL,
    [bitVisible] BIT NOT NULL,
    [intWidth] INT NOT NULL,
    [intOrder] INT NOT NULL,
    [strPropertyFullName] NVARCHAR(255) NULL,
    [strPropertyType] NVARCHAR(255) NOT NULL,
    [bitMassReplaceDisabled] BIT NULL
)
GO

CREATE TABLE [dbo].[DSG_GridColumnsToAccount] (
    [intIDGrid] INT NOT NULL,
    [intIDAccount] INT NOT NULL,
    [intIDGridColumn] INT NOT NULL,
    [intWidth] INT NOT NULL,
    [bitVisible] BIT NOT NULL,
    [intDisplayIndex] INT NOT NULL,
    [bitSortEnabled] BIT NOT NULL,
    [bitSortDirection] BIT NOT NULL,
    [intGridVariation] INT NOT NULL
)
GO

-- The grids of the codebooks: intIDGrid is the hash code of the grid's name (the codebook class
-- name, string.GetHashCode under Mono, as GridDefinition computes it); the columns name the
-- property path each shows (none where the codebook fills the cell itself).
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (413620843, N'LanguagesCodebook', N'Quaretix.ValleTra.BusinessLayer.LanguageCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Language, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (413620843, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (413620843, N'isdefault', 6019, 0, 0, 1, 120, 1, N'IsDefault', N'System.Boolean')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (1534933201, N'CountriesCodebook', N'Quaretix.ValleTra.BusinessLayer.CountryCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Country, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (1534933201, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (1534933201, N'code', 6016, 0, 0, 1, 120, 1, N'Code', N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-707106240, N'CurrenciesCodebook', N'Quaretix.ValleTra.BusinessLayer.CurrencyCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Currency, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-707106240, N'name', 6013, 0, 0, 1, 200, 0, N'SelectedLangAttrs.Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-707106240, N'symbol', 6017, 0, 0, 1, 120, 1, N'Symbol', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-707106240, N'rate', 6018, 2, 0, 1, 120, 2, N'RootCurrencyExchangeRate', N'System.Double')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-707106240, N'isdefault', 6019, 0, 0, 1, 120, 3, N'IsDefault', N'System.Boolean')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-69072203, N'SuppliersCodebook', N'Quaretix.ValleTra.BusinessLayer.SupplierCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Supplier, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-69072203, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-69072203, N'pricelists', 893, 0, 0, 1, 120, 1, NULL, N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-1816818969, N'ManufacturersCodebook', N'Quaretix.ValleTra.BusinessLayer.ManufacturerCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Manufacturer, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-1816818969, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-1708789631, N'PriceListsCodebook', N'Quaretix.ValleTra.BusinessLayer.PriceListCollection, Core', N'Quaretix.ValleTra.BusinessLayer.PriceList, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-1708789631, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-1708789631, N'supplier', 6028, 0, 0, 1, 120, 1, N'Supplier.Name', N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (708745868, N'VATRatesCodebook', N'Quaretix.ValleTra.BusinessLayer.VATRateCollection, Core', N'Quaretix.ValleTra.BusinessLayer.VATRate, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (708745868, N'description', 6014, 0, 0, 1, 200, 0, N'Description', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (708745868, N'value', 6015, 2, 0, 1, 120, 1, N'Value', N'System.Double')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-1993879046, N'AccountGroupsCodebook', N'Quaretix.ValleTra.BusinessLayer.AccountGroupCollection, Core', N'Quaretix.ValleTra.BusinessLayer.AccountGroup, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-1993879046, N'name', 6013, 0, 0, 1, 200, 0, N'Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-1993879046, N'discount', 6029, 2, 0, 1, 120, 1, N'AccountGroupDiscount', N'System.Double')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-996468106, N'PaymentsCodebook', N'Quaretix.ValleTra.BusinessLayer.PaymentMethodCollection, Core', N'Quaretix.ValleTra.BusinessLayer.PaymentMethod, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-996468106, N'name', 6013, 0, 0, 1, 200, 0, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-996468106, N'usageenabled', 6023, 0, 0, 1, 120, 1, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-996468106, N'price', 6020, 0, 0, 1, 120, 2, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-996468106, N'pricewithvat', 6021, 0, 0, 1, 120, 3, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-996468106, N'currency', 6027, 0, 0, 1, 120, 4, NULL, N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (1952134039, N'DeliveryMethodsCodebook', N'Quaretix.ValleTra.BusinessLayer.DeliveryMethodCollection, Core', N'Quaretix.ValleTra.BusinessLayer.DeliveryMethod, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (1952134039, N'name', 6013, 0, 0, 1, 200, 0, N'SelectedLangAttrs.Name', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (1952134039, N'price', 6020, 2, 0, 1, 120, 1, N'Price', N'System.Double')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-2073193440, N'PropertyGroupsCodebook', N'Quaretix.ValleTra.BusinessLayer.PropertyGroupCollection, Core', N'Quaretix.ValleTra.BusinessLayer.PropertyGroup, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-2073193440, N'name', 6013, 0, 0, 1, 200, 0, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-2073193440, N'description', 6014, 0, 0, 1, 120, 1, NULL, N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-833452020, N'PropertiesCodebook', N'Quaretix.ValleTra.BusinessLayer.PropertyCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Property, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-833452020, N'name', 6013, 0, 0, 1, 200, 0, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-833452020, N'type', 6025, 0, 0, 1, 120, 1, NULL, N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (-833452020, N'defaultvalue', 6019, 0, 0, 1, 120, 2, NULL, N'System.String')
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (233725151, N'ComponentGroupsCodebook', N'Quaretix.ValleTra.BusinessLayer.ComponentGroupCollection, Core', N'Quaretix.ValleTra.BusinessLayer.ComponentGroup, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (233725151, N'name', 6013, 0, 0, 1, 200, 0, N'SelectedLangAttrs.Name', N'System.String')
GO

CREATE PROCEDURE [dbo].[DSG_Grid_GetInfo] @intIDGrid INT AS
SELECT [strCollectionClass], [strCollectionItemClass] FROM [dbo].[DSG_Grid] WHERE [intIDGrid] = @intIDGrid
GO

CREATE PROCEDURE [dbo].[DSG_GridColumnsToAccount_Delete] @intIDGrid INT, @intIDAccount INT, @intGridVariation INT AS
DELETE FROM [dbo].[DSG_GridColumnsToAccount] WHERE [intIDGrid] = @intIDGrid AND [intIDAccount] = @intIDAccount AND [intGridVariation] = @intGridVariation
GO

CREATE PROCEDURE [dbo].[DSG_GridColumnsToAccount_Insert] @intIDGrid INT, @intIDAccount INT, @intIDGridColumn INT, @intWidth INT, @bitVisible BIT, @intDisplayIndex INT, @bitSortEnabled BIT, @bitSortDirection BIT, @intGridVariation INT AS
INSERT INTO [dbo].[DSG_GridColumnsToAccount] ([intIDGrid], [intIDAccount], [intIDGridColumn], [intWidth], [bitVisible], [intDisplayIndex], [bitSortEnabled], [bitSortDirection], [intGridVariation])
VALUES (@intIDGrid, @intIDAccount, @intIDGridColumn, @intWidth, @bitVisible, @intDisplayIndex, @bitSortEnabled, @bitSortDirection, @intGridVariation)
GO

-- The account's layout of the grid variation in its display order; without one, the columns'
-- default layout.
CREATE PROCEDURE [dbo].[DSG_GridColumnsToAccount_Get] @intIDGrid INT, @intIDAccount INT, @intGridVariation INT AS
SELECT [C].[intID], [C].[strColumnName], [C].[intColumnNameTextID], [C].[intColumnNameDescID], [C].[intColumnAlignment], [C].[bitCanSort],
    [A].[bitVisible], [A].[intWidth], [C].[strPropertyFullName], [C].[strPropertyType], [C].[bitMassReplaceDisabled],
    [A].[bitSortEnabled], [A].[bitSortDirection], [A].[intDisplayIndex]
FROM [dbo].[DSG_GridColumnsToAccount] [A] INNER JOIN [dbo].[DSG_GridColumns] [C] ON [C].[intID] = [A].[intIDGridColumn]
WHERE [A].[intIDGrid] = @intIDGrid AND [A].[intIDAccount] = @intIDAccount AND [A].[intGridVariation] = @intGridVariation
UNION ALL
SELECT [C].[intID], [C].[strColumnName], [C].[intColumnNameTextID], [C].[intColumnNameDescID], [C].[intColumnAlignment], [C].[bitCanSort],
    [C].[bitVisible], [C].[intWidth], [C].[strPropertyFullName], [C].[strPropertyType], [C].[bitMassReplaceDisabled],
    0, 0, [C].[intOrder]
FROM [dbo].[DSG_GridColumns] [C]
WHERE [C].[intIDGrid] = @intIDGrid AND NOT EXISTS (SELECT 1 FROM [dbo].[DSG_GridColumnsToAccount] [A]
    WHERE [A].[intIDGrid] = @intIDGrid AND [A].[intIDAccount] = @intIDAccount AND [A].[intGridVariation] = @intGridVariation)
ORDER BY [intDisplayIndex]
GO
