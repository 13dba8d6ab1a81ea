using System.Collections.Generic;
using System.Windows.Forms;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;

namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    /// <summary>
    /// The transfer records of an exchange, one row each: the table, the name, the shop's and the
    /// external ID, the state and the message.
    /// </summary>
    public class TransferRecordsViewForm : Form
    {
        public TransferRecordsViewForm(List<TransferRecord> records)
        {
            ListView list = new ListView();
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            foreach (string column in new[] { "Table", "Name", "ValleTraID", "ExternalID", "TransferState", "Message" })
                list.Columns.Add(column, 120);
            foreach (TransferRecord record in records)
                list.Items.Add(new ListViewItem(new[] { record.Table, record.Name, record.ValleTraID, record.ExternalID, StateName(record.TransferState), record.Message }));
            Controls.Add(list);
            ClientSize = new System.Drawing.Size(720, 360);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The state by the name the log (LogProtocol.xml) writes: the first member declared with its
        /// value, not an alias of it (Ok, Fatal, ...).
        /// </summary>
        private static string StateName(States state)
        {
            foreach (System.Reflection.FieldInfo field in typeof(States).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                if (state.Equals(field.GetValue(null)))
                    return field.Name;
            return state.ToString();
        }
    }
}
