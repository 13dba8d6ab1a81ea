using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Tests;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Misc.Configuration;

namespace Designer.Tests
{
    /// <summary>
    /// The designer started in the test over a copy of the installed layout.
    /// </summary>
    internal static class Host
    {
        /// <summary>
        /// The controls under the parent, at every depth.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                yield return control;
                foreach (Control child in All(control))
                    yield return child;
            }
        }

        /// <summary>
        /// The nodes, at every depth.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in Flatten(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// The login of Config/config.xml (admin / admin).
        /// </summary>
        public static void AddAdmin(BusinessCore core)
        {
            if (core.DBEngineMod.ExecuteScalar(CommandType.Text, "SELECT [intIDAccount] FROM [Account] WHERE [strUsername] = N'admin'") == null)
            {
                Account admin = new Account(core);
                admin.Username = "admin";
                admin.Password = "admin";
                admin.Save();
            }
        }

        /// <summary>
        /// An installed layout whose config points at the test's database; its Modules folder holds
        /// the given module files.
        /// </summary>
        public static string Layout(SqlServerFixture server, params string[] modules)
        {
            string dist = Path.Combine(SqlServerFixture.RepoRoot(), "dist");
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string folder in new[] { "Bin", "Languages", "serverconfig", "Config" })
            {
                Directory.CreateDirectory(Path.Combine(root, folder));
                foreach (string file in Directory.GetFiles(Path.Combine(dist, folder)))
                    File.Copy(file, Path.Combine(root, folder, Path.GetFileName(file)));
            }
            Directory.CreateDirectory(Path.Combine(root, "Modules"));
            foreach (string module in modules)
                File.Copy(Path.Combine(dist, "Modules", module), Path.Combine(root, "Modules", module));
            ConfigManager config = new ConfigManager();
            config.LoadConfig(Path.Combine(root, "Config", "config.xml"));
            config.WriteValue("Shop.DatabaseLayer.ConnectionString.0", "CS", server.ConnectionString);
            config.SaveConfig(Path.Combine(root, "Config", "config.xml"));
            return root;
        }

        public static MainForm Start(string root)
        {
            MainForm form = Program.CreateMainForm(root);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Chooses the item of the main window's tool strip choice (languageChoice, currencyChoice).
        /// </summary>
        public static void Choose(MainForm form, string choice, string item)
        {
            ToolStripComboBox box = All(form).OfType<ToolStrip>().SelectMany(s => s.Items.OfType<ToolStripComboBox>()).Single(c => c.Name == choice);
            box.SelectedIndex = box.Items.IndexOf(item);
            Application.DoEvents();
        }

        /// <summary>Once a visible window of type T is open, lets the user act on it.</summary>
        public static Timer User<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Once the window of the type name is open, lets the user act on it.
        /// </summary>
        public static Timer User(string typeName, Action<Form> act)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && (f.GetType().Name == typeName || Host.All(f).OfType<FilterConstructor>().Any()));
                if (form == null) return;
                timer.Stop();
                act(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Drops the field (by its constraint name) or the operator on the block, as the designer's drag
        /// and drop does.
        /// </summary>
        public static void Drop(FilterConstructor constructor, object dragged, Control block)
        {
            if (dragged is string)
                dragged = Host.All(constructor).OfType<ListBox>().SelectMany(l => l.Items.OfType<Quaretix.ValleTra.Designer.Constraint>()).Single(c => c.ConstraintName == (string)dragged);
            typeof(FilterConstructor).GetField("draggedObject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(constructor, dragged);
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(block, new object[] { new DragEventArgs(null, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
        }

        /// <summary>
        /// The block of the filter (root) or the innermost level block.
        /// </summary>
        public static Control Block(FilterConstructor constructor, bool root)
        {
            return Host.All(constructor).OfType<FilterVisualiserSelectConditionNode>().Last(n => root ? n.Tag is Filter : n.Tag is FilterLevel);
        }

        public static void PressOK(Form dialog)
        {
            Host.All(dialog).OfType<Button>().Single(b => b.Text == "#6005").PerformClick();
        }

        /// <summary>
        /// A new filter with one condition on the field, saved from the codebook's filter toolbar.
        /// </summary>
        public static void AddFilter(ToolStrip filterToolBar, string name, string field, EnumSearchOperator op, object value)
        {
            using (User("", dialog =>
            {
                FilterConstructor constructor = All(dialog).OfType<FilterConstructor>().Single();
                Drop(constructor, field, Block(constructor, true));
                SelectCondition condition = constructor.Filter.Levels.Single().SelectConditions.Single();
                condition.SearchOperator = op;
                condition.Value = value;
                constructor.Filter.Name = name;
                PressOK(dialog);
            }))
                filterToolBar.Items["tsbAddFilter"].PerformClick();
        }
    }
}
