/*
 * A user control that reports how a data exchange run ended. The host sets LogFolder and
 * ProtocolPath, then calls UpdateGuiData. That method copies the protocol into the log folder and
 * reads LogProtocol.xml from it. It fills the flow panel with a summary line per transfer table
 * and with link labels for records in problem states and for error messages, then sets the
 * headline from the result code. Clicking those links opens a records dialog or a message box, and
 * all visible text comes from the language manager of the designer infrastructure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quaretix.ValleTra.DataConnectors;
using Quaretix.ValleTra.DataConnectors.DataExchangeLayer;
using Quaretix.ValleTra.DataConnectors.Log;


namespace Quaretix.ValleTra.Designer.Modules.DataConnectorModuleLibrary
{
    public partial class ActionResult : UserControl
    {
        /// <summary>
        /// Folder that holds the run's logs; UpdateGuiData reads LogProtocol.xml from it, and the
        /// log-folder link opens it.
        /// </summary>
        string _logFolder;
        string _protocolPath;

        DesignerInfrastructure designerInfrastructure;
        
        /// <summary>
        /// The headline label is cleared so its designer placeholder stays hidden until
        /// UpdateGuiData picks a text.
        /// </summary>
        public ActionResult(DesignerInfrastructure designerInfrastructure)
        {
            InitializeComponent();
            this.designerInfrastructure = designerInfrastructure;
            
            lblDataExchangeResult.Text = String.Empty;
        }

        public string LogFolder
        {
            get
            {
                return _logFolder;
            }
            set
            {
                _logFolder = value;
            }
        }
        
        public string ProtocolPath
        {
            get
            {
                return this._protocolPath;
            }
            set
            {
                this._protocolPath = value;
            }
        }
        
        /// <summary>
        /// Set LogFolder and ProtocolPath before calling. If the log folder is missing, the folder
        /// link is disabled and only the headline is set. Any exception inside the try block ends
        /// the detail list where it occurred, without a message, but the headline is still chosen
        /// afterwards.
        /// </summary>
        public void UpdateGuiData(int result, Exception error)
        {
            if(Directory.Exists(LogFolder))
            {
                try
                {
                    // The copy overwrites an existing Protocol.xml in the RowData subfolder. If it
                    // fails, for example because that subfolder does not exist, control jumps to
                    // the catch block and no details are added.
                    File.Copy(ProtocolPath,
                              Path.Combine(Path.Combine(LogFolder, BackupFolder.RowData.ToString()), "Protocol.xml"),
                              true);

                    string logPath = Path.Combine(LogFolder, "LogProtocol.xml");
                    if (File.Exists(logPath))
                    {
                        Quaretix.ValleTra.DataConnectors.Log.File.LogProtocol logProtocol = LogManager.Load(logPath);

                        // A DataNotFound header overrides the caller's code, so the headline shows
                        // the text for -1 whatever result was passed in.
                        if (logProtocol.Header.ResultState == States.DataNotFound)
                            result = -1;


                        foreach (Quaretix.ValleTra.DataConnectors.Log.File.TransferRecordTable trTable in logProtocol.Header.TransferRecordTables)
                        {
                            // Successful records are the total minus failures: Count 10 and
                            // Unsuccess 3 give "7/10".
                            int tryCount = trTable.Count - trTable.Unsuccess;
                            string tableCaption = trTable.TableName.ToLower().Trim();
                            // Names are compared lower-cased and trimmed; a table not matched here
                            // is shown under that lower-cased name.
                            if (tableCaption == "products") tableCaption = designerInfrastructure.LanguageManager.GetString(1224);
                            else if (tableCaption == "customers") tableCaption = designerInfrastructure.LanguageManager.GetString(1225);
                            else if (tableCaption == "orders") tableCaption = designerInfrastructure.LanguageManager.GetString(1226);

                            Label lblInfo = new Label();
                            lblInfo.Text = string.Format("{0} {1} : {2}/{3} ", logProtocol.Header.Action, tableCaption, tryCount, trTable.Count);
                            lblInfo.Width = flpInfos.Width;
                            flpInfos.Controls.Add(lblInfo);

                            // Each call adds a link only when at least one record in the table has
                            // that state.
                            CreateTransferRecordsLabel(trTable.TransferRecords, States.DataNotFound, 3930);
                            CreateTransferRecordsLabel(trTable.TransferRecords, States.Ignored, 3931);
                            CreateTransferRecordsLabel(trTable.TransferRecords, States.Validation, 3932);

                        }                        

                        // Data provider errors come first, then one link per transform section,
                        // named after the file name of its target data file.
                        CreateErrorLabels(logProtocol.DataProviderSection, designerInfrastructure.LanguageManager.GetString(3935));

                        foreach (Quaretix.ValleTra.DataConnectors.Log.File.TransformSection transformSection in logProtocol.TransformSection)
                        {
                            CreateErrorLabels(transformSection, string.Format(designerInfrastructure.LanguageManager.GetString(3936), Path.GetFileName(transformSection.TargetDataFile)));

                        }


                    }
                }
                catch
                {
                }
            }
            else
            {
                lbtShowLogFolder.Enabled = false;
            }
            

            // Codes not listed here leave the headline empty, because the constructor cleared it.
            switch (result)
            {
                case -1:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3852);
                    break;
                case 1:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3850);
                    break;
                case 3:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3851);
                    break;
                case 2:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3853);
                    break;
                case 5:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3854);
                    break;
                case 4:
                    lblDataExchangeResult.Text = designerInfrastructure.LanguageManager.GetString(3855);
                    break;
            }

            // A non-null error is shown in full unless the result is 1.
            if (result != 1 && error != null)
                MessageBox.Show(error.ToString());
        }

        /// <summary>
        /// Adds one link for the records that have the given state; the filtered list is captured
        /// by the click handler. The clickable part starts two characters after the first hyphen of
        /// the localized text. If there is no hyphen, IndexOf gives -1 and the link starts at the
        /// second character.
        /// </summary>
        private void CreateTransferRecordsLabel(List<TransferRecord> transferRecords, States transferState, int languageCode)
        {
            List<TransferRecord> result = transferRecords.FindAll(delegate(TransferRecord tr) { return tr.TransferState == transferState; });

            if (result.Count > 0)
            {
                LinkLabel linkLabel = new LinkLabel();
                linkLabel.Text = designerInfrastructure.LanguageManager.GetString(languageCode);
                linkLabel.LinkArea = new LinkArea(linkLabel.Text.IndexOf('-') + 2, linkLabel.Text.Length);
                linkLabel.Width = flpInfos.Width;
                linkLabel.LinkClicked += delegate { new TransferRecordsViewForm(result) { Text = designerInfrastructure.LanguageManager.GetString(3893) }.ShowDialog(); };

                flpInfos.Controls.Add(linkLabel);
            }
        }

       
        /// <summary>
        /// Adds one link when the section has error messages. The list is stored in the label's
        /// Tag, and the click handler reads it back from the sender. Each message becomes a line
        /// "Error : Text", and the link starts two characters after the last hyphen.
        /// </summary>
        private void CreateErrorLabels(Quaretix.ValleTra.DataConnectors.Log.File.MessageSection messageSection, string labelText)
        {
            List<Quaretix.ValleTra.DataConnectors.Log.File.Message> messages = messageSection.GetMessagesByType(MessageType.Error);
            
            if (messages.Count > 0)
            {
                LinkLabel linkLabel = new LinkLabel();
                linkLabel.Tag = messages;
                linkLabel.Text = labelText;
                linkLabel.Width = flpInfos.Width;
                linkLabel.LinkArea = new LinkArea(linkLabel.Text.LastIndexOf("-") + 2, 100);
                linkLabel.LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e)
                {
                    StringBuilder errorString = new StringBuilder();

                    foreach (Quaretix.ValleTra.DataConnectors.Log.File.Message message in (List<Quaretix.ValleTra.DataConnectors.Log.File.Message>)((LinkLabel)sender).Tag)
                    {
                        errorString.AppendLine(string.Format("{0} : {1}", message.Error, message.Text));
                    }
                    MessageBox.Show(errorString.ToString());  
                };

                flpInfos.Controls.Add(linkLabel);
            }
        }

        /// <summary>
        /// Expects the sender's Tag to hold a TransferRecordTable, and lists every record whose
        /// state is not DataProcessed.
        /// </summary>
        private void lblExport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            List<TransferRecord> result = ((Quaretix.ValleTra.DataConnectors.Log.File.TransferRecordTable)((LinkLabel)sender).Tag).TransferRecords.FindAll(delegate(TransferRecord tr) { return tr.TransferState != States.DataProcessed; });

            new TransferRecordsViewForm(result) { Text = designerInfrastructure.LanguageManager.GetString(0) }.ShowDialog();
        }

        public void ShowException(Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The folder path itself is passed as the process to start.
            Process.Start(new ProcessStartInfo(LogFolder));
        }

    }
}
