/*
 * Lets a catalogue level use a standard page and edit its settings, on top of UrlReferenceControl.
 * It works on the object's first URL reference of type 1. The constructor shows that row if it
 * exists, and SetStandardPageMode finds or creates it and sets its fixed address. Both then
 * refresh the page mode, range and file list in the same order. The two settings handlers pass the
 * work to the welcome-page module through the inter-module invoker, along with localized text.
 */
using System;
using System.Text;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Modules;
using System.Windows.Forms;

namespace Quaretix.ValleTra.Designer.UrlReferences
{
    /// <summary>
    /// Control for standard pages (with configurable landing pages) - to import standard catalogue
    /// </summary>
    public class LevelUrlControl : UrlReferenceControl
    {
        private static readonly Guid WelcomePageModule = new Guid("{44F601FF-0086-4025-BF10-96305F1D8D6F}");
        /// <summary>
        /// Marks the standard-page row, so the lookups and the new row all refer to the same entry.
        /// </summary>
        private const short ReferenceTypeStandardPage = 1;
        /// <summary>
        /// Keys into the language manager for the form description and the two group titles.
        /// </summary>
        private const int DescMainPageOwn = 2611;
        private const int TitleStartPageFormZeroLevelGroupSmall = 2619;
        private const int TitleStartPageFormZeroLevelGroupBig = 2620;

        // ===============================================================================
        /// <summary>
        /// konstruktor 
        /// </summary>
        // ===============================================================================
        public LevelUrlControl(DesignerInfrastructure infrastructure, ISObjectBase isObjectBase)
            : base(infrastructure, isObjectBase)
        {
            // The level's saved standard page is shown again: its address as the page mode, its range, its files.
            URLReference row = ISObjectBase.UrlReferences.FindFirstUrlReference(ReferenceTypeStandardPage);
            if (row != null)
            {
                SetPageMode(row.URLAddress);
                SetPageRange(true);
                GetData(row.FileList, CreateIndentityRoot(row), false);
            }
        }

        protected override void SetStandardPageMode()
        {
            URLReference row = ISObjectBase.UrlReferences.FindFirstUrlReference(ReferenceTypeStandardPage);
            if (row == null)
                ISObjectBase.UrlReferences.Add(row = ISObjectBase.ISObject.AddNewUrlReference());
            // These values are written every time, so an existing row is overwritten as well as a
            // new one.
            row.LangInDependent = true;
            row.ReferenceType = ReferenceTypeStandardPage;
            row.URLAddress = "CATALOGUE";
            SetPageMode(row.URLAddress); // nemenit
            SetPageRange(true);
            GetData(row.FileList, CreateIndentityRoot(row), false);
        }

        // sets desired visible components in UrlReferenceControl
        protected override void UpdateVisibleComponents()
        {
            // Shows the own-page setting button and hides the page position field.
            btnOwnPageSettingVisible = true;
            PagePositionVisible = false;
        }

        protected override void OnOwnPageSettingClick()
        {
            infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(WelcomePageModule, "ShowTagControlForm", "Catalogue", "LevelStartPage", infrastructure.LanguageManager.GetString(DescMainPageOwn));
        }

        protected override void ShowSettingWelcomePage()
        {
            // Unlike the own-page call, this also passes two parallel arrays: page names and their
            // localized titles, paired by index.
            infrastructure.InterModuleMethodInvoker.InvokeModuleMethod(WelcomePageModule, "ShowTagControlForm", "Catalogue", "LevelStandardStartPage", infrastructure.LanguageManager.GetString(DescMainPageOwn),
                                                                        new string[] { "LevelStandardStartPage", "LevelStartPage" }, new string[] { infrastructure.LanguageManager.GetString(TitleStartPageFormZeroLevelGroupSmall), infrastructure.LanguageManager.GetString(TitleStartPageFormZeroLevelGroupBig) });
        }
    }
}
