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
    [strSymbol] NVARCHAR(MAX) NULL,
    [numRoundProductPrice] FLOAT NULL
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
    [numMerchantPriceAndPaymentWithVAT] FLOAT NULL,
    [strNumber] NVARCHAR(MAX) NULL,
    [datCreated] DATETIME NULL
)
GO

CREATE TABLE [dbo].[Product] (
    [intIDISObject] INT NULL,
    [intIDProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [strCatalogueNumber] NVARCHAR(MAX) NULL,
    [strMeasurementUnit] NVARCHAR(MAX) NULL,
    [strPicture] NVARCHAR(MAX) NULL,
    [strThumbnail] NVARCHAR(MAX) NULL,
    [strIDPicture] NVARCHAR(MAX) NULL,
    [strIDThumbnail] NVARCHAR(MAX) NULL,
    [bitAction] BIT NULL,
    [bitHidden] BIT NULL,
    [bitNew] BIT NULL,
    [bitNotInStore] BIT NULL,
    [bitPreparing] BIT NULL,
    [bitPriceHidden] BIT NULL,
    [bitSale] BIT NULL,
    [bitSaleForbidden] BIT NULL,
    [bitSign1] BIT NULL,
    [bitSign2] BIT NULL,
    [bitSign3] BIT NULL,
    [bitTip] BIT NULL,
    [bitFreeShipping] BIT NULL,
    [bitFreeShippingForOrder] BIT NULL,
    [bitAlwaysSeparatePack] BIT NULL,
    [bitOnlySellWholePackages] BIT NULL,
    [bitAllInOnePack] BIT NULL,
    [bitSupportPartialPacking] BIT NULL,
    [numAmountUnit] FLOAT NULL,
    [numPieceAmount] FLOAT NULL,
    [numGuarantee] FLOAT NULL,
    [numDeliveryTime] FLOAT NULL,
    [numAmountInStore] FLOAT NULL,
    [numWeight] FLOAT NULL,
    [numPackingWeight] FLOAT NULL,
    [numPiecesInPackage] FLOAT NULL,
    [datAddedOn] DATETIME NULL,
    [datChangedOn] DATETIME NULL,
    [intType] SMALLINT NULL,
    [intKind] SMALLINT NULL,
    [intIDManufacturer] INT NULL,
    [intIDSupplier] INT NULL,
    [intIDVATRate] INT NULL,
    [intIDCurrency] INT NULL,
    [intIDBuyingPriceList] INT NULL,
    [intIDEndPriceList] INT NULL,
    [intIDRecommendedPriceList] INT NULL,
    [strEAN] NVARCHAR(MAX) NULL,
    [strProductNo] NVARCHAR(MAX) NULL,
    [bitForbidden] BIT NULL,
    [bitXMLForbidden] BIT NULL,
    [bitDiscountsDisabled] BIT NULL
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
    [bitIsDeleted] BIT NULL,
    [datUpdated] DATETIME NULL,
    [datServerUpdating] DATETIME NULL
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
    [strFax] NVARCHAR(MAX) NULL,
    [strStreet] NVARCHAR(MAX) NULL,
    [strCity] NVARCHAR(MAX) NULL,
    [strZIP] NVARCHAR(MAX) NULL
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
    [numValue] FLOAT NULL,
    [intDiscountType] INT NULL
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
    [intIDComponentGroup] INT NULL,
    [intGroupOrdering] INT NULL,
    [bitCanChooseMoreParts] BIT NULL,
    [bitCanChooseDifferentAmountThanDefault] BIT NULL,
    [bitRequired] BIT NULL,
    [intChoosingMethod] INT NULL,
    [numDefaultAmount] FLOAT NULL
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
    [intIDSkin] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [intIDTemplateSet] INT NULL,
    [intIDDefaultTemplateSet] INT NULL,
    [intIDSchema] INT NULL,
    [intIDDefaultSchema] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_Profile] (
    [intIDISObject] INT NULL,
    [intIDProfile] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDDefaultPriceList] INT NULL,
    [intIDDefaultLevel] INT NULL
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
    [strType] NVARCHAR(MAX) NULL,
    [intIDTag] INT NULL,
    [strName] NVARCHAR(MAX) NULL,
    [strDefaultValue] NVARCHAR(MAX) NULL,
    [strTextID] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL,
    [strPossibleValues] NVARCHAR(MAX) NULL,
    [strPossibleTexts] NVARCHAR(MAX) NULL,
    [intPriority] INT NULL,
    [intUsing] INT NULL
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
    [strUserTextIdentifier] NVARCHAR(MAX) NULL,
    [strDefaultTextCS] NVARCHAR(MAX) NULL,
    [strDefaultTextEN] NVARCHAR(MAX) NULL,
    [strDefaultTextSK] NVARCHAR(MAX) NULL,
    [strDefaultTextDE] NVARCHAR(MAX) NULL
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

-- Part 022 (LayoutModule) for the settings (034) and the first-run wizard (038): tag groups with
-- their tags, whose properties keep a value per profile, and the user texts per profile and
-- language; the shop's built-in profile, the tag groups FriendlyURL (domain redirection) and
-- EmailCommunication (the merchant's e-mail addresses).
CREATE TABLE [dbo].[Lay_TagGroups] (
    [intIDISObject] INT NULL,
    [intIDTagGroups] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL,
    [intPriority] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_Tag] (
    [intIDTag] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDTagGroups] INT NULL,
    [strName] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL,
    [intPriority] INT NULL,
    [intUsing] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_UserLanguageText] (
    [intIDUserLanguageText] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDUserText] INT NULL,
    [intIDProfile] INT NULL,
    [intIDLanguage] INT NULL,
    [strText] NVARCHAR(MAX) NULL,
    [bitUseUserText] BIT NULL
)
GO

INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (35, N'TAGGROUPS')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (32, N'Default', N'Default', N'Default', 1, 0)
INSERT INTO [dbo].[Lay_Profile] ([intIDISObject]) VALUES (SCOPE_IDENTITY())
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (35, N'FriendlyURL', N'FriendlyURL', N'FriendlyURL', 1, 0)
INSERT INTO [dbo].[Lay_TagGroups] ([intIDISObject], [strName], [strDescription]) VALUES (SCOPE_IDENTITY(), N'FriendlyURL', N'FriendlyURL')
INSERT INTO [dbo].[Lay_Tag] ([intIDTagGroups], [strName], [strDescription]) VALUES (SCOPE_IDENTITY(), N'FriendlyURLDomains', N'FriendlyURLDomains')
INSERT INTO [dbo].[Lay_TagProperties] ([intIDTag], [strName], [strDescription], [strType], [strDefaultValue]) VALUES ((SELECT [intIDTag] FROM [dbo].[Lay_Tag] WHERE [strName] = N'FriendlyURLDomains'), N'DomainRedirection', N'DomainRedirection', N'System.Int32', N'0')
INSERT INTO [dbo].[Lay_TagProperties] ([intIDTag], [strName], [strDescription], [strType], [strDefaultValue]) VALUES ((SELECT [intIDTag] FROM [dbo].[Lay_Tag] WHERE [strName] = N'FriendlyURLDomains'), N'TargetDomain', N'TargetDomain', N'System.String', N'')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (35, N'EmailCommunication', N'EmailCommunication', N'EmailCommunication', 1, 0)
INSERT INTO [dbo].[Lay_TagGroups] ([intIDISObject], [strName], [strDescription]) VALUES (SCOPE_IDENTITY(), N'EmailCommunication', N'EmailCommunication')
INSERT INTO [dbo].[Lay_Tag] ([intIDTagGroups], [strName], [strDescription]) VALUES (SCOPE_IDENTITY(), N'MailBasic', N'MailBasic')
INSERT INTO [dbo].[Lay_TagProperties] ([intIDTag], [strName], [strDescription], [strType], [strDefaultValue]) VALUES ((SELECT [intIDTag] FROM [dbo].[Lay_Tag] WHERE [strName] = N'MailBasic'), N'RecipientAddress', N'RecipientAddress', N'System.String', N'')
INSERT INTO [dbo].[Lay_TagProperties] ([intIDTag], [strName], [strDescription], [strType], [strDefaultValue]) VALUES ((SELECT [intIDTag] FROM [dbo].[Lay_Tag] WHERE [strName] = N'MailBasic'), N'SenderAddress', N'SenderAddress', N'System.String', N'')
GO

-- The lines of the orders (part 028 lists an account's orders, part 032 prints them): ordered
-- products, their components, the product data of each line and the properties the customer
-- decided; the grid of the account's orders (its ID is the hash of "AccountOrders").
CREATE TABLE [dbo].[OrderedProductBase] (
    [intIDOrderedProductBase] INT IDENTITY(1,1) PRIMARY KEY,
    [strProductNameForCust] NVARCHAR(MAX) NULL,
    [strCatalogueNumber] NVARCHAR(MAX) NULL,
    [strMeasurementUnit] NVARCHAR(MAX) NULL,
    [numPieces] FLOAT NULL,
    [numPiecePrice] FLOAT NULL,
    [numPiecePriceWithVAT] FLOAT NULL,
    [numVATRateValue] FLOAT NULL
)
GO

CREATE TABLE [dbo].[DecidedProductProperty] (
    [intIDDecidedProductProperty] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDOrderedProductBase] INT NULL,
    [strPropertyNameForCust] NVARCHAR(MAX) NULL,
    [strValueForMerch] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[OrderedProduct] (
    [intIDOrderedProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDOrder] INT NULL,
    [intIDOrderedProductBase] INT NULL
)
GO

CREATE TABLE [dbo].[ComponentOfOrderedProduct] (
    [intIDComponentOfOrderedProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDOrderedProduct] INT NULL,
    [intIDComponentGroup] INT NULL,
    [strComponentGroupNameForCust] NVARCHAR(MAX) NULL,
    [intIDOrderedProductBase] INT NULL
)
GO

INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (43895147, N'AccountOrders', N'Quaretix.ValleTra.BusinessLayer.OrderCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Order, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (43895147, N'order', 6030, 0, 0, 1, 120, 0, N'IDOrder', N'System.Int32')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (43895147, N'price', 6020, 2, 0, 1, 120, 1, N'MerchantPrice', N'System.Double')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (43895147, N'pricewithvat', 6021, 2, 0, 1, 120, 2, N'MerchantPriceWithVAT', N'System.Double')
GO

-- Data exchange (parts 009, 027, 030): when each object was last saved and last sent to the shop's
-- server; the snapshot of changed objects that an export of changes reads (prepared by the
-- sp_prepare_changeobjects_* procedures), stamps of the exchanges (SVR_GARBAGE), the search-engine feed's
-- last run, and the connectors' ValleTraID-ExternalID pairs (DataConnectorRelationDatabase; the code
-- adds its Updated column itself).

CREATE TABLE [dbo].[SVR_GARBAGE] (
    [strKey] NVARCHAR(255) NOT NULL PRIMARY KEY,
    [strValue] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[SVR_CHANGEOBJECTS] (
    [intIDISObject] INT NOT NULL,
    [datUpdated] DATETIME NULL
)
GO

CREATE TABLE [dbo].[DataConnectorRelationDatabase] (
    [RelationTable] NVARCHAR(255) NOT NULL,
    [ExternalID] NVARCHAR(255) NULL,
    [ValleTraID] NVARCHAR(255) NULL,
    [ConnectorName] NVARCHAR(255) NOT NULL
)
GO

-- Every object saved so far; gives the time the export is made.
CREATE PROCEDURE [dbo].[sp_prepare_changeobjects_client] AS
DELETE FROM [dbo].[SVR_CHANGEOBJECTS]
INSERT INTO [dbo].[SVR_CHANGEOBJECTS] ([intIDISObject], [datUpdated]) SELECT [intIDISObject], [datUpdated] FROM [dbo].[ISObject] WHERE [datUpdated] IS NOT NULL
SELECT GETDATE()
GO

-- The objects saved after @datFrom (an exchange with an accounting program).
CREATE PROCEDURE [dbo].[sp_prepare_changeobjects_client_for_es] @datFrom DATETIME AS
DELETE FROM [dbo].[SVR_CHANGEOBJECTS]
INSERT INTO [dbo].[SVR_CHANGEOBJECTS] ([intIDISObject], [datUpdated]) SELECT [intIDISObject], [datUpdated] FROM [dbo].[ISObject] WHERE [datUpdated] > @datFrom
GO

-- The objects of the nest saved since they were last sent to the server.
CREATE PROCEDURE [dbo].[sp_prepare_changeobjects_server] @strExchangeID NVARCHAR(255), @intNestID INT AS
DELETE FROM [dbo].[SVR_CHANGEOBJECTS]
INSERT INTO [dbo].[SVR_CHANGEOBJECTS] ([intIDISObject], [datUpdated]) SELECT [intIDISObject], [datUpdated] FROM [dbo].[ISObject]
WHERE [intIDNest] = @intNestID AND [datUpdated] > ISNULL([datServerUpdating], '1753-01-01')
GO

-- Whether any object was saved after the search-engine feed was last generated.
CREATE PROCEDURE [dbo].[sp_Robots_IsChangeXmlData] AS
SELECT COUNT(*) FROM [dbo].[ISObject]
WHERE [datUpdated] > ISNULL((SELECT [strValue] FROM [dbo].[SVR_GARBAGE] WHERE [strKey] = N'ROBOTS_LASTGENERATEXMLDATA'), '1753-01-01')
GO

CREATE PROCEDURE [dbo].[sp_Robots_WriteLastGenerateXmlData] @date DATETIME AS
DELETE FROM [dbo].[SVR_GARBAGE] WHERE [strKey] = N'ROBOTS_LASTGENERATEXMLDATA'
INSERT INTO [dbo].[SVR_GARBAGE] ([strKey], [strValue]) VALUES (N'ROBOTS_LASTGENERATEXMLDATA', @date)
GO

-- The catalogue (part 033, the products module, and part 003, the category tree): the product's
-- own values, its texts per language, the levels it is in, its prices per currency and price list,
-- related products and property values; the level tree (the store, departments, categorizations,
-- categories) with the names per language; the VAT rates of countries; the files and thumbnails of
-- the designer's SQL file system (files are keyed by a GUID, listed by level and sub-level ID);
-- the first letters of a level's product names; the grid of the products (the hash of
-- "ProductsCodebook").
CREATE TABLE [dbo].[ProductLangAttrs] (
    [intIDProductLangAttrs] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDLanguage] INT NULL,
    [strName] NVARCHAR(MAX) NULL,
    [strDescription] NVARCHAR(MAX) NULL,
    [strEnhancedDescription] NVARCHAR(MAX) NULL,
    [strKeywords] NVARCHAR(MAX) NULL,
    [strEnhancedName] NVARCHAR(MAX) NULL,
    [strFriendlyName] NVARCHAR(MAX) NULL,
    [strTitle] NVARCHAR(MAX) NULL,
    [strPageDescription] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[ProductInLevel] (
    [intIDProductInLevel] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDLevel] INT NULL
)
GO

CREATE TABLE [dbo].[Price] (
    [intIDPrice] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDCurrency] INT NULL,
    [intIDPriceList] INT NULL,
    [numValue] FLOAT NULL,
    [numValueWithVat] FLOAT NULL
)
GO

CREATE TABLE [dbo].[CoupledProduct] (
    [intIDCoupledProduct] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDBandedProduct] INT NULL,
    [intRelationType] INT NULL,
    [intOrdering] INT NULL
)
GO

CREATE TABLE [dbo].[ProductParameter] (
    [intIDProductParameter] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDProperty] INT NULL,
    [strDefaultValue] NVARCHAR(MAX) NULL,
    [intOrdering] INT NULL,
    [bitSelectable] BIT NULL,
    [bitMustChoose] BIT NULL,
    [intDefaultBool] INT NULL,
    [datDateFrom] DATETIME NULL,
    [datDateTo] DATETIME NULL,
    [datDefaultDate] DATETIME NULL,
    [numNumberFrom] FLOAT NULL,
    [numNumberTo] FLOAT NULL,
    [numDefaultNumber] FLOAT NULL,
    [numIntervalStep] FLOAT NULL,
    [numIntervalStepExtraCharge] FLOAT NULL,
    [intIDDefaultPropertyTextValue] INT NULL
)
GO

CREATE TABLE [dbo].[Level] (
    [intIDISObject] INT NULL,
    [intIDLevel] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDParentLevel] INT NULL,
    [intType] SMALLINT NULL,
    [intOrdering] INT NULL,
    [bitHidden] BIT NULL,
    [bitSaleForbidden] BIT NULL
)
GO

CREATE TABLE [dbo].[LevelLangAttrs] (
    [intIDLevelLangAttrs] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDLevel] INT NULL,
    [intIDLanguage] INT NULL,
    [strName] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[CountryVATRate] (
    [intIDCountryVATRate] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDCountry] INT NULL,
    [intIDVATRate] INT NULL,
    [numValue] FLOAT NULL
)
GO

CREATE TABLE [dbo].[DSG_SQLFile] (
    [strIDFile] NVARCHAR(50) NOT NULL PRIMARY KEY,
    [intLevel] INT NOT NULL,
    [intSubLevelID] INT NOT NULL,
    [strOriginalFileName] NVARCHAR(MAX) NULL,
    [strOriginalExtension] NVARCHAR(MAX) NULL,
    [strOriginalPath] NVARCHAR(MAX) NULL,
    [strFileDescription] NVARCHAR(MAX) NULL,
    [intSize] INT NULL,
    [intDataWidth] INT NULL,
    [intDataHeight] INT NULL,
    [intImageType] INT NULL,
    [binData] VARBINARY(MAX) NULL,
    [binThumbnail] VARBINARY(MAX) NULL
)
GO

INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (24, N'LEVEL')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strUniqueID], [bitBuiltIn], [bitIsDeleted]) VALUES (24, N'Store', 1, 0)
INSERT INTO [dbo].[Level] ([intIDISObject], [intType], [intOrdering]) VALUES (SCOPE_IDENTITY(), 3, 0)
GO

CREATE PROCEDURE [dbo].[DSG_SelectFirstChars_Products] @intIDAccount INT, @intIDLevel INT, @intIDLanguage INT, @intIDDefaultLanguage INT AS
SELECT DISTINCT UPPER(SUBSTRING(ISNULL((SELECT [A].[strName] FROM [dbo].[ProductLangAttrs] [A] WHERE [A].[intIDProduct] = [P].[intIDProduct] AND [A].[intIDLanguage] = @intIDLanguage), [P].[strName]), 1, 1))
FROM [dbo].[Product] [P] INNER JOIN [dbo].[ISObject] [S] ON [S].[intIDISObject] = [P].[intIDISObject]
WHERE ISNULL([S].[bitIsDeleted], 0) = 0 AND (@intIDLevel IN (SELECT [intIDLevel] FROM [dbo].[Level] WHERE [intType] = 3)
    OR [P].[intIDProduct] IN (SELECT [intIDProduct] FROM [dbo].[ProductInLevel] WHERE [intIDLevel] = @intIDLevel))
GO

INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (-2060429350, N'ProductsCodebook', N'Quaretix.ValleTra.BusinessLayer.ProductCollection, Core', N'Quaretix.ValleTra.BusinessLayer.Product, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'name', 6013, 0, 0, 1, 220, 0, NULL, N'System.String', 1)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'cataloguenumber', 7050, 0, 0, 1, 100, 1, N'CatalogueNumber', N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'endprice', 6020, 2, 0, 1, 90, 2, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'endpricewithvat', 6021, 2, 0, 1, 90, 3, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'amountinstore', 7051, 2, 0, 1, 80, 4, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'picture', 7052, 0, 0, 1, 100, 5, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'thumbnail', 7053, 0, 0, 1, 100, 6, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'addedon', 7054, 0, 0, 1, 120, 7, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'type', 6025, 0, 0, 1, 70, 8, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'kind', 7055, 0, 0, 1, 70, 9, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'action', 7056, 0, 0, 1, 50, 10, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'new', 7057, 0, 0, 1, 50, 11, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'hidden', 7058, 0, 0, 1, 50, 12, NULL, N'System.String', NULL)
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType], [bitMassReplaceDisabled]) VALUES (-2060429350, N'sale', 7059, 0, 0, 1, 50, 13, NULL, N'System.String', NULL)
GO

-- The designer's stored filters (part 016, FilterManager). The constraints a module's filters may use
-- (names of constraints of the business config that the module's collection queries offer, the data
-- type as a .NET type name, the possible values and their descriptions '|'-separated); an account's
-- filters of a module with their first level; the levels (each keeps the first level of its tree in
-- intRootID) and the conditions of each level.
CREATE TABLE [dbo].[DSG_FilterConstraint] (
    [intID] INT IDENTITY(1,1) PRIMARY KEY,
    [guidModuleID] UNIQUEIDENTIFIER NOT NULL,
    [strConstraint] NVARCHAR(255) NOT NULL,
    [strConstraintDescription] NVARCHAR(255) NULL,
    [strDataType] NVARCHAR(255) NOT NULL,
    [strPossibleValues] NVARCHAR(MAX) NULL,
    [strPossibleValuesDescription] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[DSG_Filter] (
    [intID] INT IDENTITY(1,1) PRIMARY KEY,
    [strName] NVARCHAR(255) NOT NULL,
    [intFirstLevelID] INT NOT NULL,
    [intAccountID] INT NOT NULL,
    [guidModuleID] UNIQUEIDENTIFIER NOT NULL
)
GO

CREATE TABLE [dbo].[DSG_FilterLevel] (
    [intID] INT IDENTITY(1,1) PRIMARY KEY,
    [intOperator] INT NOT NULL,
    [intParentID] INT NULL,
    [intRootID] INT NULL
)
GO

CREATE TABLE [dbo].[DSG_FilterCondition] (
    [intID] INT IDENTITY(1,1) PRIMARY KEY,
    [intLevelID] INT NOT NULL,
    [intConstraintID] INT NOT NULL,
    [intOperator] INT NOT NULL,
    [intOrder] INT NOT NULL,
    [strValue] NVARCHAR(MAX) NULL
)
GO

-- The constraints of the filter toolbars' grids: each codebook of the codebook container module has
-- an ID of its own (004 ModuleControl), the products grid the products module's ID; each grid's
-- constraints are the columns it shows, offered by its collection's named query in the business
-- config (the products grid: ProductsInLevel).
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('b4d8d13a-d6fd-4090-8ae2-cd749b483683', N'LanguageName', N'Language: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('b4d8d13a-d6fd-4090-8ae2-cd749b483683', N'LanguageIsDefault', N'Language: default', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('a08fd58e-2117-4352-9916-2cf99bf383d9', N'CountryName', N'Country: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('a08fd58e-2117-4352-9916-2cf99bf383d9', N'CountryCode', N'Country: code', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('60b6a809-e34c-454c-ba7a-2a7a4904213b', N'CurrencyName', N'Currency: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('60b6a809-e34c-454c-ba7a-2a7a4904213b', N'CurrencySymbol', N'Currency: symbol', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('60b6a809-e34c-454c-ba7a-2a7a4904213b', N'CurrencyRate', N'Currency: rate', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('60b6a809-e34c-454c-ba7a-2a7a4904213b', N'CurrencyIsDefault', N'Currency: default', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('c924da68-6079-426e-8ec9-b55ef026b8e7', N'SupplierName', N'Supplier: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('41a246a7-6dbe-4119-be35-a29e9e517b3f', N'ManufacturerName', N'Manufacturer: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('9d85bf03-ade9-45cc-94cd-00f37adb1213', N'PriceListName', N'Price list: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('9d85bf03-ade9-45cc-94cd-00f37adb1213', N'PriceListSupplier', N'Price list: supplier', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('c5903333-0622-4e6d-95d9-797e477b39e9', N'VATRateDescription', N'VAT rate: description', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('c5903333-0622-4e6d-95d9-797e477b39e9', N'VATRateValue', N'VAT rate: value', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('8326b997-b69b-4e90-8e60-e3077faa8fba', N'AccountGroupName', N'Account group: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('8326b997-b69b-4e90-8e60-e3077faa8fba', N'AccountGroupDiscount', N'Account group: discount', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('818f5fe0-c7ca-44b9-b8a3-8e3a15924b9b', N'DeliveryMethodName', N'Delivery method: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('818f5fe0-c7ca-44b9-b8a3-8e3a15924b9b', N'DeliveryMethodPrice', N'Delivery method: price', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1ca7514c-05a1-4f78-a703-34c67e5264d9', N'PropertyGroupName', N'Property group: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1ca7514c-05a1-4f78-a703-34c67e5264d9', N'PropertyGroupDescription', N'Property group: description', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('b258de52-214e-4631-8685-4b393873d41a', N'PropertyName', N'Property: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType], [strPossibleValues], [strPossibleValuesDescription]) VALUES ('b258de52-214e-4631-8685-4b393873d41a', N'PropertyType', N'Property: type', N'System.Int32', N'0|1|2|3|4|5|6|7|8|9', N'Boolean|Date|Float|Int|Money|String|DateTime|ValueList|NumericInterval|DateInterval')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('b258de52-214e-4631-8685-4b393873d41a', N'PropertyDefaultValue', N'Property: default value', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('f8d0b803-33ad-481e-807c-4fe19f35690d', N'ComponentGroupName', N'Component group: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('3e91ca72-c76f-44ea-961b-f1ad62b0e569', N'PaymentMethodName', N'Payment method: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('3e91ca72-c76f-44ea-961b-f1ad62b0e569', N'PaymentMethodEnabled', N'Payment method: enabled', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('3e91ca72-c76f-44ea-961b-f1ad62b0e569', N'PaymentMethodPrice', N'Payment method: price', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('3e91ca72-c76f-44ea-961b-f1ad62b0e569', N'PaymentMethodPriceWithVat', N'Payment method: price with VAT', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('3e91ca72-c76f-44ea-961b-f1ad62b0e569', N'PaymentMethodCurrency', N'Payment method: currency', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductNameStartsWith', N'Product: name', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductCatalogueNumber', N'Product: catalogue number', N'System.String')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductEndPrice', N'Product: price', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductEndPriceWithVat', N'Product: price with VAT', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductAmountInStore', N'Product: amount in store', N'System.Double')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductAction', N'Product: action', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductNew', N'Product: new', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'Hidden', N'Product: hidden', N'System.Boolean')
INSERT INTO [dbo].[DSG_FilterConstraint] ([guidModuleID], [strConstraint], [strConstraintDescription], [strDataType]) VALUES ('1d518f87-cd77-405d-97ee-c0621487b75a', N'ProductSale', N'Product: sale', N'System.Boolean')
GO

CREATE PROCEDURE [dbo].[DSG_Filters_GetConstraints] @guidModuleID UNIQUEIDENTIFIER AS
SELECT [intID], [strConstraint], [strConstraintDescription], [strDataType], [strPossibleValues], [strPossibleValuesDescription], [guidModuleID]
FROM [dbo].[DSG_FilterConstraint] WHERE [guidModuleID] = @guidModuleID ORDER BY [intID]
GO

CREATE PROCEDURE [dbo].[DSG_Filters_GetAllConstraints] AS
SELECT [intID], [strConstraint], [strConstraintDescription], [strDataType], [strPossibleValues], [strPossibleValuesDescription], [guidModuleID]
FROM [dbo].[DSG_FilterConstraint] ORDER BY [intID]
GO

CREATE PROCEDURE [dbo].[DSG_Filters_SelectModuleFilters] @guidModuleID UNIQUEIDENTIFIER, @intAccountID INT AS
SELECT [intID], [strName] FROM [dbo].[DSG_Filter] WHERE [guidModuleID] = @guidModuleID AND [intAccountID] = @intAccountID ORDER BY [strName]
GO

CREATE PROCEDURE [dbo].[DSG_Filters_SelectFilter] @intID INT AS
SELECT [intAccountID], [strName], [guidModuleID] FROM [dbo].[DSG_Filter] WHERE [intID] = @intID
GO

-- The filter's levels, parents before their children.
CREATE PROCEDURE [dbo].[DSG_Filters_SelectLevelsByFilterID] @intID INT AS
SELECT [L].[intID], [L].[intOperator], [L].[intParentID] FROM [dbo].[DSG_FilterLevel] [L]
INNER JOIN [dbo].[DSG_Filter] [F] ON [F].[intFirstLevelID] = [L].[intRootID] WHERE [F].[intID] = @intID ORDER BY [L].[intID]
GO

CREATE PROCEDURE [dbo].[DSG_Filters_SelectConditionsInLevel] @intLevelID INT AS
SELECT [intID], [intOperator], [intConstraintID], [strValue] FROM [dbo].[DSG_FilterCondition] WHERE [intLevelID] = @intLevelID ORDER BY [intOrder]
GO

CREATE PROCEDURE [dbo].[DSG_Filters_InsertFilter] @strName NVARCHAR(255), @intFirstLevelID INT, @intAccountID INT, @guidModuleID UNIQUEIDENTIFIER AS
INSERT INTO [dbo].[DSG_Filter] ([strName], [intFirstLevelID], [intAccountID], [guidModuleID]) VALUES (@strName, @intFirstLevelID, @intAccountID, @guidModuleID)
SELECT SCOPE_IDENTITY()
GO

CREATE PROCEDURE [dbo].[DSG_Filters_UpdateFilter] @intID INT, @strName NVARCHAR(255), @intFirstLevelID INT AS
UPDATE [dbo].[DSG_Filter] SET [strName] = @strName, [intFirstLevelID] = @intFirstLevelID WHERE [intID] = @intID
GO

CREATE PROCEDURE [dbo].[DSG_Filters_DeleteLevelsTree] @intID INT AS
DELETE FROM [dbo].[DSG_FilterCondition] WHERE [intLevelID] IN (SELECT [L].[intID] FROM [dbo].[DSG_FilterLevel] [L]
    INNER JOIN [dbo].[DSG_Filter] [F] ON [F].[intFirstLevelID] = [L].[intRootID] WHERE [F].[intID] = @intID)
DELETE FROM [dbo].[DSG_FilterLevel] WHERE [intRootID] IN (SELECT [intFirstLevelID] FROM [dbo].[DSG_Filter] WHERE [intID] = @intID)
GO

CREATE PROCEDURE [dbo].[DSG_Filters_DeleteFilter] @intID INT AS
EXEC [dbo].[DSG_Filters_DeleteLevelsTree] @intID
DELETE FROM [dbo].[DSG_Filter] WHERE [intID] = @intID
GO

-- A level under its parent (NULL: the first level of a new tree).
CREATE PROCEDURE [dbo].[DSG_Filters_InsertLevel] @intOperator INT, @intParentID INT AS
INSERT INTO [dbo].[DSG_FilterLevel] ([intOperator], [intParentID], [intRootID])
VALUES (@intOperator, @intParentID, (SELECT [intRootID] FROM [dbo].[DSG_FilterLevel] WHERE [intID] = @intParentID))
UPDATE [dbo].[DSG_FilterLevel] SET [intRootID] = [intID] WHERE [intRootID] IS NULL
SELECT SCOPE_IDENTITY()
GO

CREATE PROCEDURE [dbo].[DSG_Filters_InsertCondition] @intLevelID INT, @intConstraintID INT, @intOperator INT, @intOrder INT, @strValue NVARCHAR(MAX) AS
INSERT INTO [dbo].[DSG_FilterCondition] ([intLevelID], [intConstraintID], [intOperator], [intOrder], [strValue]) VALUES (@intLevelID, @intConstraintID, @intOperator, @intOrder, @strValue)
SELECT SCOPE_IDENTITY()
GO

-- Part 022 for the layout modules (023 layout, 024 tag properties, 013 Heureka): skins with their
-- template set and colour scheme, the skins' usage conditions per profile, the colour schemes (the
-- CSS files of a scheme per layout are DSG_SQLFile rows of level 5 whose sub-level ID is the hash
-- code of "directory/file", string.GetHashCode under Mono as the module computes it; a clone keeps
-- only its differences from the original), the image identifiers and the images of the schemes;
-- descriptions, order and use of the tag groups, tags and properties, the user texts' built-in texts
-- per language. Seeds: the template set Standard with the built-in schemes Blue and Green, the
-- built-in skin Standard (the default of the profile Default) and three image identifiers.
CREATE TABLE [dbo].[Lay_SkinUsageCondition] (
    [intIDSkinUsageCondition] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProfile] INT NULL,
    [intIDSkin] INT NULL,
    [bitIsDefault] BIT NULL
)
GO

CREATE TABLE [dbo].[Lay_Schema] (
    [intIDISObject] INT NULL,
    [intIDSchema] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDTemplateSet] INT NULL,
    [intIDOriginalSchema] INT NULL,
    [strDirectory] NVARCHAR(MAX) NULL,
    [strPossibleSchemata] NVARCHAR(MAX) NULL,
    [strLayoutIdentifiers] NVARCHAR(MAX) NULL,
    [intSelectedLayout] INT NULL,
    [strFilesPath] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[Lay_ImageIdentifier] (
    [intIDImageIdentifier] INT IDENTITY(1,1) PRIMARY KEY,
    [strDescription] NVARCHAR(MAX) NULL,
    [intPriority] INT NULL
)
GO

CREATE TABLE [dbo].[Lay_Image] (
    [intIDISObject] INT NULL,
    [intIDImage] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDImageIdentifier] INT NULL,
    [intIDSchema] INT NULL,
    [strGuid] NVARCHAR(50) NULL,
    [strPath] NVARCHAR(MAX) NULL,
    [intWidth] INT NULL,
    [intHeight] INT NULL
)
GO

-- Copies the CSS files (level 5) of one scheme file path to another (by their hash codes).
CREATE PROCEDURE [dbo].[DSG_LayoutModule_CloneSchemeFiles] @intOldID INT, @intNewID INT AS
INSERT INTO [dbo].[DSG_SQLFile] ([strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData], [binThumbnail])
SELECT NEWID(), [intLevel], @intNewID, [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData], [binThumbnail]
FROM [dbo].[DSG_SQLFile] WHERE [intLevel] = 5 AND [intSubLevelID] = @intOldID
GO

INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (60, N'SCHEMA')
INSERT INTO [dbo].[ISObjectType] ([intIDISObjectType], [strConfigName]) VALUES (61, N'IMAGE')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (30, N'Standard', N'Standard', N'Standard', 1, 0)
INSERT INTO [dbo].[Lay_TemplateSet] ([intIDISObject], [strName]) VALUES (SCOPE_IDENTITY(), N'Standard')
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (60, N'Blue', N'Blue', N'Blue', 1, 0)
INSERT INTO [dbo].[Lay_Schema] ([intIDISObject], [intIDTemplateSet], [strDirectory], [strPossibleSchemata], [strLayoutIdentifiers], [intSelectedLayout]) VALUES (SCOPE_IDENTITY(), (SELECT MAX([intIDTemplateSet]) FROM [dbo].[Lay_TemplateSet]), N'blue', N'left.css,right.css', N'Left,Right', 8)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (60, N'Green', N'Green', N'Green', 1, 0)
INSERT INTO [dbo].[Lay_Schema] ([intIDISObject], [intIDTemplateSet], [strDirectory], [strPossibleSchemata], [strLayoutIdentifiers], [intSelectedLayout]) VALUES (SCOPE_IDENTITY(), (SELECT MAX([intIDTemplateSet]) FROM [dbo].[Lay_TemplateSet]), N'green', N'left.css,right.css', N'Left,Right', 8)
INSERT INTO [dbo].[ISObject] ([intIDISObjectType], [strExternalID], [strUniqueID], [strTextID], [bitBuiltIn], [bitIsDeleted]) VALUES (31, N'Standard', N'Standard', N'Standard', 1, 0)
INSERT INTO [dbo].[Lay_Skin] ([intIDISObject], [strName], [intIDTemplateSet], [intIDDefaultTemplateSet], [intIDSchema], [intIDDefaultSchema]) VALUES (SCOPE_IDENTITY(), N'Standard', (SELECT MAX([intIDTemplateSet]) FROM [dbo].[Lay_TemplateSet]), (SELECT MAX([intIDTemplateSet]) FROM [dbo].[Lay_TemplateSet]), (SELECT MIN([intIDSchema]) FROM [dbo].[Lay_Schema]), (SELECT MIN([intIDSchema]) FROM [dbo].[Lay_Schema]))
INSERT INTO [dbo].[Lay_SkinUsageCondition] ([intIDProfile], [intIDSkin], [bitIsDefault]) VALUES ((SELECT MIN([intIDProfile]) FROM [dbo].[Lay_Profile]), (SELECT MAX([intIDSkin]) FROM [dbo].[Lay_Skin]), 1)
INSERT INTO [dbo].[Lay_ImageIdentifier] ([strDescription], [intPriority]) VALUES (N'Logo', 1)
INSERT INTO [dbo].[Lay_ImageIdentifier] ([strDescription], [intPriority]) VALUES (N'Basket button', 2)
INSERT INTO [dbo].[Lay_ImageIdentifier] ([strDescription], [intPriority]) VALUES (N'Product frame', 4)
INSERT INTO [dbo].[DSG_SQLFile] ([strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData]) VALUES (N'a53a4dd3-4e55-59e3-82a9-210522b590c1', 5, -1943851849, N'left', N'.css', N'blue', N'.css', 1085, 0, 0, 0, 0x2F2A3C3F786D6C2076657273696F6E3D22312E302220656E636F64696E673D225554462D38223F3E3C6373733E3C6C6576656C733E3C6C6576656C206E616D653D225061676522206465736372697074696F6E3D2250616765223E3C656C656D656E74733E3C656C656D656E74206E616D653D22426F6479206D617267696E22207374796C656E616D653D22626F64792220656C656D656E746E616D653D226D617267696E222064656661756C7476616C75653D2230707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224865616465722068656967687422207374796C656E616D653D22236865616465722220656C656D656E746E616D653D22686569676874222064656661756C7476616C75653D223830707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224D656E752070616464696E6722207374796C656E616D653D22236D656E752220656C656D656E746E616D653D2270616464696E67222064656661756C7476616C75653D2235707822206D6F64653D223122207374796C656E616D65636861696E3D2223666F6F746572222F3E3C656C656D656E74206E616D653D225465787420616C69676E6D656E7422207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D22746578742D616C69676E222064656661756C7476616C75653D226C65667422206D6F64653D2231222F3E3C656C656D656E74206E616D653D22436F6E74656E74206D617267696E22207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D226D617267696E2D6C656674222064656661756C7476616C75653D2231307078222F3E3C2F656C656D656E74733E3C6C6576656C733E3C6C6576656C206E616D653D2250726F6475637422206465736372697074696F6E3D2250726F64756374223E3C656C656D656E74733E3C656C656D656E74206E616D653D225469746C65206D617267696E22207374796C656E616D653D222E70726F647563742068322220656C656D656E746E616D653D226D617267696E2D746F70222064656661756C7476616C75653D223130707822206D6F64653D2231222F3E3C2F656C656D656E74733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6373733E2A2F0A626F6479207B206D617267696E3A203070783B20666F6E742D66616D696C793A205461686F6D613B207D0A23686561646572207B206865696768743A20383070783B206261636B67726F756E643A20233165346639633B207D0A236D656E75207B2070616464696E673A203570783B207D0A23666F6F746572207B2070616464696E673A203570783B207D0A23636F6E74656E74207B20746578742D616C69676E3A206C6566743B206D617267696E2D6C6566743A20313070783B207D0A2E70726F64756374206832207B206D617267696E2D746F703A20313070783B207D0A)
INSERT INTO [dbo].[DSG_SQLFile] ([strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData]) VALUES (N'51062620-6f3d-5b36-a9d8-cfa231643ea9', 5, -535796235, N'right', N'.css', N'blue', N'.css', 1085, 0, 0, 0, 0x2F2A3C3F786D6C2076657273696F6E3D22312E302220656E636F64696E673D225554462D38223F3E3C6373733E3C6C6576656C733E3C6C6576656C206E616D653D225061676522206465736372697074696F6E3D2250616765223E3C656C656D656E74733E3C656C656D656E74206E616D653D22426F6479206D617267696E22207374796C656E616D653D22626F64792220656C656D656E746E616D653D226D617267696E222064656661756C7476616C75653D2230707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224865616465722068656967687422207374796C656E616D653D22236865616465722220656C656D656E746E616D653D22686569676874222064656661756C7476616C75653D223830707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224D656E752070616464696E6722207374796C656E616D653D22236D656E752220656C656D656E746E616D653D2270616464696E67222064656661756C7476616C75653D2235707822206D6F64653D223122207374796C656E616D65636861696E3D2223666F6F746572222F3E3C656C656D656E74206E616D653D225465787420616C69676E6D656E7422207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D22746578742D616C69676E222064656661756C7476616C75653D226C65667422206D6F64653D2231222F3E3C656C656D656E74206E616D653D22436F6E74656E74206D617267696E22207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D226D617267696E2D6C656674222064656661756C7476616C75653D2231307078222F3E3C2F656C656D656E74733E3C6C6576656C733E3C6C6576656C206E616D653D2250726F6475637422206465736372697074696F6E3D2250726F64756374223E3C656C656D656E74733E3C656C656D656E74206E616D653D225469746C65206D617267696E22207374796C656E616D653D222E70726F647563742068322220656C656D656E746E616D653D226D617267696E2D746F70222064656661756C7476616C75653D223130707822206D6F64653D2231222F3E3C2F656C656D656E74733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6373733E2A2F0A626F6479207B206D617267696E3A203070783B20666F6E742D66616D696C793A205461686F6D613B207D0A23686561646572207B206865696768743A20383070783B206261636B67726F756E643A20233165346639633B207D0A236D656E75207B2070616464696E673A203570783B207D0A23666F6F746572207B2070616464696E673A203570783B207D0A23636F6E74656E74207B20746578742D616C69676E3A206C6566743B206D617267696E2D6C6566743A20313070783B207D0A2E70726F64756374206832207B206D617267696E2D746F703A20313070783B207D0A)
INSERT INTO [dbo].[DSG_SQLFile] ([strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData]) VALUES (N'f124b2bb-6fb7-5a14-8ac6-0c3b931df1d7', 5, 1882499957, N'left', N'.css', N'green', N'.css', 1085, 0, 0, 0, 0x2F2A3C3F786D6C2076657273696F6E3D22312E302220656E636F64696E673D225554462D38223F3E3C6373733E3C6C6576656C733E3C6C6576656C206E616D653D225061676522206465736372697074696F6E3D2250616765223E3C656C656D656E74733E3C656C656D656E74206E616D653D22426F6479206D617267696E22207374796C656E616D653D22626F64792220656C656D656E746E616D653D226D617267696E222064656661756C7476616C75653D2230707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224865616465722068656967687422207374796C656E616D653D22236865616465722220656C656D656E746E616D653D22686569676874222064656661756C7476616C75653D223830707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224D656E752070616464696E6722207374796C656E616D653D22236D656E752220656C656D656E746E616D653D2270616464696E67222064656661756C7476616C75653D2235707822206D6F64653D223122207374796C656E616D65636861696E3D2223666F6F746572222F3E3C656C656D656E74206E616D653D225465787420616C69676E6D656E7422207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D22746578742D616C69676E222064656661756C7476616C75653D226C65667422206D6F64653D2231222F3E3C656C656D656E74206E616D653D22436F6E74656E74206D617267696E22207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D226D617267696E2D6C656674222064656661756C7476616C75653D2231307078222F3E3C2F656C656D656E74733E3C6C6576656C733E3C6C6576656C206E616D653D2250726F6475637422206465736372697074696F6E3D2250726F64756374223E3C656C656D656E74733E3C656C656D656E74206E616D653D225469746C65206D617267696E22207374796C656E616D653D222E70726F647563742068322220656C656D656E746E616D653D226D617267696E2D746F70222064656661756C7476616C75653D223130707822206D6F64653D2231222F3E3C2F656C656D656E74733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6373733E2A2F0A626F6479207B206D617267696E3A203070783B20666F6E742D66616D696C793A205461686F6D613B207D0A23686561646572207B206865696768743A20383070783B206261636B67726F756E643A20233265386235373B207D0A236D656E75207B2070616464696E673A203570783B207D0A23666F6F746572207B2070616464696E673A203570783B207D0A23636F6E74656E74207B20746578742D616C69676E3A206C6566743B206D617267696E2D6C6566743A20313070783B207D0A2E70726F64756374206832207B206D617267696E2D746F703A20313070783B207D0A)
INSERT INTO [dbo].[DSG_SQLFile] ([strIDFile], [intLevel], [intSubLevelID], [strOriginalFileName], [strOriginalExtension], [strOriginalPath], [strFileDescription], [intSize], [intDataWidth], [intDataHeight], [intImageType], [binData]) VALUES (N'82a80dc2-f3a9-5175-ae94-dc119aae23ed', 5, -2080053245, N'right', N'.css', N'green', N'.css', 1085, 0, 0, 0, 0x2F2A3C3F786D6C2076657273696F6E3D22312E302220656E636F64696E673D225554462D38223F3E3C6373733E3C6C6576656C733E3C6C6576656C206E616D653D225061676522206465736372697074696F6E3D2250616765223E3C656C656D656E74733E3C656C656D656E74206E616D653D22426F6479206D617267696E22207374796C656E616D653D22626F64792220656C656D656E746E616D653D226D617267696E222064656661756C7476616C75653D2230707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224865616465722068656967687422207374796C656E616D653D22236865616465722220656C656D656E746E616D653D22686569676874222064656661756C7476616C75653D223830707822206D6F64653D2231222F3E3C656C656D656E74206E616D653D224D656E752070616464696E6722207374796C656E616D653D22236D656E752220656C656D656E746E616D653D2270616464696E67222064656661756C7476616C75653D2235707822206D6F64653D223122207374796C656E616D65636861696E3D2223666F6F746572222F3E3C656C656D656E74206E616D653D225465787420616C69676E6D656E7422207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D22746578742D616C69676E222064656661756C7476616C75653D226C65667422206D6F64653D2231222F3E3C656C656D656E74206E616D653D22436F6E74656E74206D617267696E22207374796C656E616D653D2223636F6E74656E742220656C656D656E746E616D653D226D617267696E2D6C656674222064656661756C7476616C75653D2231307078222F3E3C2F656C656D656E74733E3C6C6576656C733E3C6C6576656C206E616D653D2250726F6475637422206465736372697074696F6E3D2250726F64756374223E3C656C656D656E74733E3C656C656D656E74206E616D653D225469746C65206D617267696E22207374796C656E616D653D222E70726F647563742068322220656C656D656E746E616D653D226D617267696E2D746F70222064656661756C7476616C75653D223130707822206D6F64653D2231222F3E3C2F656C656D656E74733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6C6576656C3E3C2F6C6576656C733E3C2F6373733E2A2F0A626F6479207B206D617267696E3A203070783B20666F6E742D66616D696C793A205461686F6D613B207D0A23686561646572207B206865696768743A20383070783B206261636B67726F756E643A20233265386235373B207D0A236D656E75207B2070616464696E673A203570783B207D0A23666F6F746572207B2070616464696E673A203570783B207D0A23636F6E74656E74207B20746578742D616C69676E3A206C6566743B206D617267696E2D6C6566743A20313070783B207D0A2E70726F64756374206832207B206D617267696E2D746F703A20313070783B207D0A)
INSERT INTO [dbo].[DSG_Grid] ([intIDGrid], [strGridName], [strCollectionClass], [strCollectionItemClass]) VALUES (867041015, N'SkinUsageConditionCodebook', N'Quaretix.ValleTra.LayoutModule.SkinUsageConditionCollection, Core', N'Quaretix.ValleTra.LayoutModule.SkinUsageCondition, Core')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (867041015, N'skin', 6120, 0, 0, 1, 200, 0, N'Skin.TextID', N'System.String')
INSERT INTO [dbo].[DSG_GridColumns] ([intIDGrid], [strColumnName], [intColumnNameTextID], [intColumnAlignment], [bitCanSort], [bitVisible], [intWidth], [intOrder], [strPropertyFullName], [strPropertyType]) VALUES (867041015, N'isdefault', 6019, 0, 0, 1, 120, 1, N'IsDefault', N'System.Boolean')
GO

-- The product edit form (part 033) and the URL references (037): the product's codes, flags and
-- SEO texts; parameters and selectable parameters (a product's refinements of properties: own
-- values, intervals with a step and its surcharge, the text values offered) in ProductParameter;
-- the text values of properties with their texts per language; the components of the product's
-- component groups and the products a group offers; the product's price adjustments (action
-- discount, margins, discount off the recommended price), discounts and surcharges with their
-- types; the values of the shop's own fields of an object.
CREATE TABLE [dbo].[PropertyTextValue] (
    [intIDPropertyTextValue] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProperty] INT NULL,
    [bitIsDefault] BIT NULL
)
GO

CREATE TABLE [dbo].[PropertyTextValueLangAttrs] (
    [intIDPropertyTextValueLangAttrs] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDPropertyTextValue] INT NULL,
    [intIDLanguage] INT NULL,
    [strValue] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[ProductPropertyTextValueRefinement] (
    [intIDProductPropertyTextValueRefinement] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProductParameter] INT NULL,
    [intIDPropertyTextValue] INT NULL
)
GO

CREATE TABLE [dbo].[ComponentForProductCompGroup] (
    [intIDComponentForProductCompGroup] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDComponentGroupForProduct] INT NULL,
    [intIDComponentProduct] INT NULL,
    [bitIsDefault] BIT NULL,
    [bitUseGivenPrice] BIT NULL,
    [bitIncludeInWeightCalculation] BIT NULL,
    [numAmount] FLOAT NULL,
    [numPrice] FLOAT NULL,
    [numPriceWithVAT] FLOAT NULL,
    [intPriceRounding] INT NULL,
    [intComponentDiscountApplyWay] INT NULL
)
GO

CREATE TABLE [dbo].[ComponentInComponentGroup] (
    [intIDComponentInComponentGroup] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDComponentGroup] INT NULL,
    [intIDProduct] INT NULL
)
GO

CREATE TABLE [dbo].[ProductPriceAdjustment] (
    [intIDProductPriceAdjustment] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intKind] INT NULL,
    [numValue] FLOAT NULL,
    [datValidSince] DATETIME NULL,
    [datValidThru] DATETIME NULL
)
GO

CREATE TABLE [dbo].[ProductInDiscount] (
    [intIDProductInDiscount] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDProduct] INT NULL,
    [intIDDiscount] INT NULL
)
GO

CREATE TABLE [dbo].[DiscountType] (
    [intIDDiscountType] INT PRIMARY KEY,
    [strDescription] NVARCHAR(MAX) NULL
)
GO

CREATE TABLE [dbo].[OwnFieldValue] (
    [intIDOwnFieldValue] INT IDENTITY(1,1) PRIMARY KEY,
    [intIDISObject] INT NULL,
    [intIDLanguage] INT NULL,
    [strName] NVARCHAR(MAX) NULL,
    [strValue] NVARCHAR(MAX) NULL
)
GO
