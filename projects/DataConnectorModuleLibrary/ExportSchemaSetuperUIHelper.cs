/*
 * Connects an export schema's transfer rules to a drop-down tree view. FillDropDownTreeView loads
 * the stored rule values into the rules object, then builds pattern nodes that mirror the rule
 * hierarchy, each node tagged with its rule. When the user picks a value, the handler writes the
 * parsed rule back into that TransferPropertyRule. Choosing None greys the node and pushes the
 * value to its children. Any other choice is pushed up to a parent that is unset or set to None.
 * SaveSchema writes the same edited object back to the database.
 */
using System;
using System.Text;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig.Schemes;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.Properties;
using System.Drawing;
using Quaretix.ValleTra.DataExchange.DataConnectors.UIMappingHelper;


namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    public class ExportSchemaSetuperUIHelper
    {
        /// <summary>
        /// These strings are compared with the text of the rule values and serve as image keys, so
        /// they must match the UseableRules member names (parsing ignores case).
        /// </summary>
        public const string AlwaysValue = "Always";

        public const string NoneValue = "None";

        public const string OnlyNewValue = "OnlyNew";

        public const string OnlyUpdateValue = "OnlyUpdate";

        private LanguageManager languageManager;

        private DataConnectorManager connectorManager;

        public ExportSchemaSetuperUIHelper(LanguageManager languageManager, DataConnectorManager connectorManager)
        {
            this.languageManager = languageManager;
            this.connectorManager = connectorManager;
        }

        /// <summary>
        /// Values are loaded from the database first, because the pattern nodes take each rule's
        /// current Rule as their starting value.
        /// </summary>
        public void FillDropDownTreeView(DropDownTreeView treeView, ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            connectorManager.ExportSchemaSetuper.LoadSchemaValuesFromDb(objectOfTransferPropertyRules);

            treeView.ImageList = new ImageList();
            treeView.ImageList.Images.Add(AlwaysValue, Resources.Always);
            treeView.ImageList.Images.Add(NoneValue, Resources.None);
            treeView.ImageList.Images.Add(OnlyNewValue, Resources.OnlyNew);

            treeView.ValueChanged += new EventHandler<ValueChangedEventArgs>(treeView_ValueChanged);
            treeView.CreateTreeNodes(GetPatternNode(objectOfTransferPropertyRules));
        }

        public void SaveSchema(ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            connectorManager.ExportSchemaSetuper.SaveSchemaValuesToDb(objectOfTransferPropertyRules);
        }

        /// <summary>
        /// The root stands for the whole object and is hidden, so only its property rules appear as
        /// visible nodes, built recursively.
        /// </summary>
        private DropDownTreeViewPatternNode GetPatternNode(ObjectOfTransferPropertyRules objectOfTransferPropertyRules)
        {
            DropDownTreeViewPatternNode patternNode = new DropDownTreeViewPatternNode();
            patternNode.Tag = objectOfTransferPropertyRules;
            patternNode.Visible = false;

            foreach (TransferPropertyRule propertyRule in objectOfTransferPropertyRules.Properties)
            {
                patternNode.Items.Add(GetPatternNode(propertyRule));
            }
            return patternNode;
        }

        private DropDownTreeViewPatternNode GetPatternNode(TransferPropertyRule transferPropertyRule)
        {
            DropDownTreeViewPatternNode patternNode = new DropDownTreeViewPatternNode();
            patternNode.Tag = transferPropertyRule;


            // Always and OnlyNew get localized captions, and OnlyUpdate is shown by its raw name.
            // Any other value, including None, gets caption 3905.
            foreach (object ur in TransferPropertyRule.GetAvailableRules(transferPropertyRule.AvailableRules))
            {

                string itStr = ur.ToString();
                ItemObject item = new ItemObject(ur);
                if (itStr == ExportSchemaSetuperUIHelper.AlwaysValue)
                    item.Text = languageManager.GetString(3903);
                else if (itStr == ExportSchemaSetuperUIHelper.OnlyNewValue)
                    item.Text = languageManager.GetString(3904);
                else if (itStr == ExportSchemaSetuperUIHelper.OnlyUpdateValue)
                    item.Text = ExportSchemaSetuperUIHelper.OnlyUpdateValue;
                else
                    item.Text = languageManager.GetString(3905);
                patternNode.AvailableValues.Add(item);
            }

            // A numeric Name is treated as a language string id. If parsing or lookup throws, the
            // node shows the PropertyID instead.
            try
            {
                patternNode.DisplayText = languageManager.GetString(Int32.Parse(transferPropertyRule.Name));
            }
            catch
            {
                patternNode.DisplayText = transferPropertyRule.PropertyID;
            }
            patternNode.SetValue = new ItemObject(transferPropertyRule.Rule);
            patternNode.Visible = true;

            foreach (TransferPropertyRule propertyRule in transferPropertyRule.Properties)
            {
                patternNode.Items.Add(GetPatternNode(propertyRule));
            }
            return patternNode;
        }



        /// <summary>
        /// A selection whose Item is null counts as Always. The chosen text is parsed
        /// case-insensitively into UseableRules and stored on the rule held in the pattern node's
        /// Tag.
        /// </summary>
        void treeView_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ItemObject value = (ItemObject)e.NewValue;
                string rule = value.Item != null ? value.Item.ToString() : ExportSchemaSetuperUIHelper.AlwaysValue;

                ((TransferPropertyRule)e.DropDownTreeNode.PatternNode.Tag).Rule =
                    (UseableRules)Enum.Parse(typeof(UseableRules), rule, true);

                // None greys the node and gives each direct child node the same value.
                if (rule == ExportSchemaSetuperUIHelper.NoneValue)
                {
                    e.DropDownTreeNode.ForeColor = Color.Gray;
                    foreach (DropDownTreeNode node in e.DropDownTreeNode.Nodes)
                    {
                        ((DropDownTreeView)sender).SetupNodeValue(node, e.NewValue);
                    }
                }
                else
                {
                    e.DropDownTreeNode.ForeColor = Color.Black;
                    DropDownTreeNode parentNode = e.DropDownTreeNode.Parent as DropDownTreeNode;
                    // A value other than None also sets a parent that has no value, or whose value
                    // is None, to the chosen value.
                    if (parentNode != null && (parentNode.PatternNode.SetValue == null || ((ItemObject)parentNode.PatternNode.SetValue).Item.ToString() == ExportSchemaSetuperUIHelper.NoneValue))
                        ((DropDownTreeView)sender).SetupNodeValue(parentNode, e.NewValue);
                }

                // The rule text doubles as the image key registered in FillDropDownTreeView.
                e.DropDownTreeNode.ImageKey = rule;
                e.DropDownTreeNode.SelectedImageKey = rule;
            }
        }
    }
}
