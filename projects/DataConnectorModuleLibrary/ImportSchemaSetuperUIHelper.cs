/*
 * Loads a schema with its stored database values into a drop-down tree, lets the user pick a
 * transfer rule for each node, and writes the result back. FillDropDownTreeView builds pattern
 * nodes recursively from the item tree and keeps the root item by path. Each node's Tag points at
 * its own SchemaSetuperItem, so treeView_ValueChanged changes those items directly. SaveSchema
 * then passes the edited root to SaveSchemaValuesToDb, so FillDropDownTreeView must have run for
 * that path first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quaretix.ValleTra.DataExchange.DataConnectors;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig.Schemes;
using Quaretix.ValleTra.Designer.Languages;
using Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary.Properties;
using System.Drawing;
using Quaretix.ValleTra.DataExchange.DataConnectors.UIMappingHelper;

namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    /// <summary>
    /// Keeps one SchemaSetuperItem per schema path between FillDropDownTreeView and SaveSchema; the
    /// tree edits those same objects through node tags.
    /// </summary>
    public class ImportSchemaSetuperUIHelper
    {
        /// <summary>
        /// These three rule strings serve as ImageList keys and are also compared with the ToString
        /// of available values and of node values, so they must match what SchemaSetuperItem
        /// supplies.
        /// </summary>
        public const string AlwaysValue = "Always";

        public const string NoneValue = "None";

        public const string OnlyNewValue = "OnlyNew";

        /// <summary>
        /// Only FillDropDownTreeView fills this, and SaveSchema reads it. The stored items are the
        /// same objects the tree nodes' tags point at.
        /// </summary>
        private Dictionary<string, SchemaSetuperItem> importScheme = new Dictionary<string, SchemaSetuperItem>();

        private LanguageManager languageManager;

        private DataConnectorManager connectorManager;

        public ImportSchemaSetuperUIHelper(LanguageManager languageManager, DataConnectorManager connectorManager)
        {
            this.languageManager = languageManager;
            this.connectorManager = connectorManager;
        }

        public void FillDropDownTreeView(DropDownTreeView treeView, string schemaPath)
        {
            SchemaSetuperItem schemaSetuperItem = connectorManager.SchemaSetuper.GeSchemaWithDBValues(schemaPath);
            // Add throws if the same path is filled twice on one helper.
            importScheme.Add(schemaPath, schemaSetuperItem);
            // A new ImageList replaces any list the tree already had, so the three keys added
            // below are the only images it holds.
            treeView.ImageList = new ImageList();
            treeView.ImageList.Images.Add(AlwaysValue, Resources.Always);
            treeView.ImageList.Images.Add(NoneValue, Resources.None);
            treeView.ImageList.Images.Add(OnlyNewValue, Resources.OnlyNew);

            treeView.ValueChanged += new EventHandler<ValueChangedEventArgs>(treeView_ValueChanged);
            treeView.CreateTreeNodes(GetPatternNode(schemaSetuperItem));
        }

        public void SaveSchema(string schemaPath)
        {
            // A path never filled throws KeyNotFoundException here.
            SchemaSetuperItem schemaSetuperItem = importScheme[schemaPath];
            connectorManager.SchemaSetuper.SaveSchemaValuesToDb(schemaPath, schemaSetuperItem);
        }

        /// <summary>
        /// Builds the nodes depth first, one pattern node per schema item, so the pattern tree has
        /// the same shape as the schema tree.
        /// </summary>
        private DropDownTreeViewPatternNode GetPatternNode(SchemaSetuperItem schemaSetuperItem)
        {
            DropDownTreeViewPatternNode patternNode = new DropDownTreeViewPatternNode();
            // The Tag is the link the change handler uses to write the chosen rule back into this
            // item.
            patternNode.Tag = schemaSetuperItem;

            foreach (object o in schemaSetuperItem.AvailableValues)
            {
                string itStr = o.ToString();
                ItemObject item = new ItemObject(o);
                // Texts come from the raw value. Always and OnlyNew get their own texts, and every
                // other value, None included, gets text 3905.
                if (itStr == ImportSchemaSetuperUIHelper.AlwaysValue)
                    item.Text = languageManager.GetString(3903);
                else if (itStr == ImportSchemaSetuperUIHelper.OnlyNewValue)
                    item.Text = languageManager.GetString(3904);
                else
                    item.Text = languageManager.GetString(3905);

                patternNode.AvailableValues.Add(item);
            }

            patternNode.DisplayText = schemaSetuperItem.DisplayText;
            // SetValue wraps DisplayValue, the same rule string that the change handler later
            // writes back.
            patternNode.SetValue = new ItemObject(schemaSetuperItem.DisplayValue);
            // The item with path "import" is always hidden; others follow their Visible flag.
            patternNode.Visible = schemaSetuperItem.Path != "import" && schemaSetuperItem.Visible;
            
            foreach (SchemaSetuperItem item in schemaSetuperItem.Items)
            {
                patternNode.Items.Add(GetPatternNode(item));
            }
            return patternNode;
        }

        void treeView_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                ItemObject value = (ItemObject)e.NewValue;
                // An ItemObject whose Item is null is treated as Always.
                string rule = value.Item != null ? value.Item.ToString() : ImportSchemaSetuperUIHelper.AlwaysValue;

                ((SchemaSetuperItem)e.DropDownTreeNode.PatternNode.Tag).DisplayValue = rule;
                // None greys the node and pushes the same value to each direct child.
                if (rule == ImportSchemaSetuperUIHelper.NoneValue)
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
                    // Picking a transferring value under a parent that is unset or None lifts the
                    // parent to the same value.
                    DropDownTreeNode parentNode = e.DropDownTreeNode.Parent as DropDownTreeNode;
                    // Convert.ToString of a null Item gives an empty string, so such a parent is
                    // not treated as None. For example, with the parent set to None, a child set
                    // to OnlyNew moves the parent to OnlyNew as well.
                    if (parentNode != null && (parentNode.PatternNode.SetValue == null || Convert.ToString(((ItemObject)parentNode.PatternNode.SetValue).Item) == ImportSchemaSetuperUIHelper.NoneValue))
                        ((DropDownTreeView)sender).SetupNodeValue(parentNode, e.NewValue);
                }

                // The rule name is the image key, matching the keys added to the ImageList.
                e.DropDownTreeNode.ImageKey = rule;
                e.DropDownTreeNode.SelectedImageKey = rule;
            }
        }
    }
}
