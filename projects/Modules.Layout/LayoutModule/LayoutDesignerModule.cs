using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.Modules.Actions;
using Quaretix.ValleTra.Designer.Modules.CssSettingsClientComponents;
using Quaretix.ValleTra.Designer.Modules.Menu;
using Quaretix.ValleTra.Designer.SQLFS;
using Quaretix.ValleTra.LayoutModule;

namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
    /// <summary>
    /// The layout module: its tree node shows the profiles' skins, schemes, images and CSS.
    /// </summary>
    public class LayoutDesignerModule : IDesignerModule
    {
        /// <summary>
        /// Heureka keeps its own copy of 120100 as its parent id; the two must stay equal.
        /// </summary>
        public const int TreeItemID = 120100;

        public Guid ModuleUniqueID
        {
            get { return new Guid("{4C7D2E10-5A3B-4F8E-9C21-0D6B8E023023}"); }
        }

        public string ModuleName
        {
            get { return GetType().Name; }
        }

        public DesignerModuleInstanceType InstanceType
        {
            get { return DesignerModuleInstanceType.SingleMode; }
        }

        public DesignerModuleLayoutType LayoutType
        {
            get { return DesignerModuleLayoutType.MDI; }
        }

        public UserControl ClientInstance
        {
            get { return InstanceInfo.Instance; }
        }

        public bool CanDispose
        {
            get { return true; }
        }

        public void InitInfrastructure(DesignerInfrastructure infrastructure, IDesignerModule moduleInstance, InterModuleMethodInvoker invoker)
        {
            InstanceInfo.Infrastructure = infrastructure;
            InstanceInfo.Invoker = invoker;
        }

        public void CreateMenuItems(MenuItems menuItems)
        {
        }

        public void CreateTreeItems(TreeItems treeItems)
        {
            // Parent -1 puts this node at the top level of the tree.
            treeItems.Items.Add(new TreeItemInfo(ModuleUniqueID, TreeItemID, -1, TreeItemID, InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.Layout), string.Empty, Properties.Resources.vzhled));
        }

        public void CreateToolBars(ToolBars toolBars)
        {
        }

        public bool CreatingInstance()
        {
            InstanceInfo.Instance = new ModuleControl();
            return true;
        }

        public bool Show(ScrollableControl clientArea)
        {
            // Settings are loaded each time the module is shown.
            InstanceInfo.Instance.LoadSettings();
            return true;
        }

        public bool DisposingInstance()
        {
            // Settings are saved before the control is disposed, since Instance is null
            // afterwards.
            InstanceInfo.Instance.SaveSettings();
            InstanceInfo.Instance.Dispose();
            InstanceInfo.Instance = null;
            return true;
        }

        public object InvokeMethod(string methodName, params object[] parameters)
        {
            // Every call gets null, ContentTreeNodeSelected and ActiveLanguageChanged included.
            return null;
        }
    }

    public static class InstanceInfo
    {
        /// <summary>
        /// Static, so every LayoutDesignerModule object shares one control.
        /// </summary>
        public static ModuleControl Instance;
        public static DesignerInfrastructure Infrastructure;
        public static InterModuleMethodInvoker Invoker;
    }

    /// <summary>
    /// An element (or a level of elements) of the CSS configuration: the CSS property ElementName of
    /// the rule StyleName, also set in the rules of NamesChain; Mode "1": shown in the basic view.
    /// </summary>
    public class CssXmlElement
    {
        /// <summary>
        /// All strings default to empty, never null, and NamesChain to an empty list.
        /// </summary>
        public bool IsLevel;
        public string Name = string.Empty;
        public string Description = string.Empty;
        public string StyleName = string.Empty;
        public string ElementName = string.Empty;
        public string DefaultValue = string.Empty;
        public string Mode = string.Empty;
        public List<string> NamesChain = new List<string>();
    }

    /// <summary>
    /// An editor of a CSS property, created once per property name (ElementID).
    /// </summary>
    public class CssClientComponentInstance
    {
        public string ElementID;
        public CssXmlElement XmlElement;
        public ICssSettingsClientComponent Instance;
    }

    /// <summary>
    /// An image identifier with the file of its selected image (null: no picture).
    /// </summary>
    public class ImageListBoxImageHolder
    {
        public ImageIdentifier ImageIdentifier;
        public SQLFile SqlFile;
    }

    /// <summary>
    /// The ids of the module's texts.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Text ids for LanguageManager.GetString, 6200 to 6219. They are kept clear of StringId's
        /// 6100 to 6159.
        /// </summary>
        public const int STSchemaCloneTitle = 6200, STSchemaCloneMessage = 6201, STTemplateXMLFilter = 6202, STCaptionSingleItem = 6203,
            STExportResultCaption = 6204, STExportResultSaved = 6205, STNotDefined = 6206, STCSSSkinDeleteTitle = 6207,
            STCSSIsDefaultSkinMessage = 6208, STDeleteConfirm = 6209, STMessTitle = 6210, STCSSNewSchemaPrompt = 6211,
            STStringIDNotUnique = 6212, STStringIDRequire = 6213, STCSSSkinCreateTitle = 6214, STCSSSkinCreatePrompt = 6215,
            STCSSSkinCloneDefaultName = 6216, STCSSSchemaCantBeDeletedTitle = 6217, STCSSSchemaCantBeDeletedMessage = 6218,
            STCSSSchemaNotDeletable = 6219;
    }

    internal static class StringId
    {
        /// <summary>
        /// Text ids for LanguageManager.GetString, 6100 to 6159; Layout (6100) is the tree node's
        /// caption.
        /// </summary>
        public const int Layout = 6100, GeneralProperties = 6101, Structure = 6102, Skins = 6103, SetAsDefaultSkin = 6104,
            ColorCatalog = 6105, TemplatesComplex = 6106, ColorReplacement = 6107, Images = 6108, Change = 6109, Remove = 6110,
            Width = 6111, Height = 6112, SetToDefault = 6113, SetNewSize = 6114, Show = 6115, SizeOfTheImage = 6116, Name = 6117,
            Type = 6118, Size = 6119, Path = 6120, SettableElements = 6121, TemplateStructure = 6122, LayoutProperties = 6123,
            PreviewComplex = 6124, SetDefaultComplex = 6125, ImageToSmall = 6126, SaveFile = 6127, SkinUsageCondition = 6128,
            ExportToCss = 6129, ExportCssFile = 6130, ImportCss = 6131, ImportCssFile = 6132, AvailableLanguageVersions = 6133,
            DefPricelist = 6134, DefCategory = 6135, All = 6136, NotDefaultSizeOnly = 6137, OnlyNavigation = 6138, OnlyProduct2 = 6139,
            OnlyErrors = 6140, OnlyActiveSchema = 6141, AllCssFiles = 6142, Presentation2 = 6143, CloneSkinColor = 6144,
            CloneSkin = 6145, Layouts = 6146, ColorSchemes = 6147, DeleteSkinScheme = 6148, DeleteSkin = 6149, PositionLayout = 6150,
            UnsavedDataSave = 6151, Save = 6152, DefaultValue = 6153, NoPicture = 6154, Margin = 6155, MarginTwoValues = 6156,
            BottomValue = 6157, LeftValue = 6158, RightValue = 6159;
    }
}
