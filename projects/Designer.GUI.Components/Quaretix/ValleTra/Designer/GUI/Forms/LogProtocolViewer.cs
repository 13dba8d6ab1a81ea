using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Quaretix.ValleTra.Designer.GUI.Forms
{
	/// <summary>
	/// Zobrazi protokol prenosu (LogProtocol.xml ve slozce logu) jako strom jeho sekci a zprav.
	/// </summary>
	public class LogProtocolViewer : UserControl
	{
		public const string LogProtocolFile = "LogProtocol.xml";

		private TreeView tree;

		public LogProtocolViewer()
		{
			tree = new TreeView();
			tree.Dock = DockStyle.Fill;
			tree.Name = "tree";
			Controls.Add(tree);
		}

		/// <summary>
		/// Nacte protokol ze slozky logu; slozka bez protokolu da prazdny strom.
		/// </summary>
		public void ShowSelectedLogFolder(string folder)
		{
			// EndUpdate runs in finally, so drawing resumes even if the XML fails to load. A load
			// error still reaches the caller, and Enabled is then not set.
			tree.BeginUpdate();
			try
			{
				tree.Nodes.Clear();
				string file = Path.Combine(folder, LogProtocolFile);
				if (File.Exists(file))
				{
					XmlDocument document = new XmlDocument();
					document.Load(file);
					AddElement(tree.Nodes, document.DocumentElement);
					tree.ExpandAll();
				}
			}
			finally
			{
				tree.EndUpdate();
			}
			Enabled = true;
		}

		private static void AddElement(TreeNodeCollection nodes, XmlElement element)
		{
			StringBuilder text = new StringBuilder(element.LocalName);
			foreach (XmlAttribute attribute in element.Attributes)
				text.AppendFormat(" {0}={1}", attribute.LocalName, attribute.Value);
			// Text is shown only when the sole child is a text node. For example, <Msg
			// level="2">Done</Msg> appears as "Msg level=2: Done".
			if (element.HasChildNodes && element.ChildNodes.Count == 1 && element.FirstChild is XmlText)
				text.Append(": ").Append(element.InnerText);

			TreeNode node = nodes.Add(text.ToString());
			foreach (XmlNode child in element.ChildNodes)
				if (child is XmlElement)
					AddElement(node.Nodes, (XmlElement)child);
		}
	}
}
