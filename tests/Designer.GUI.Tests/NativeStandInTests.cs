using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quaretix.ValleTra.Designer.GUI.Components;
using Xunit;

namespace Designer.GUI.Tests
{
    /// <summary>
    /// Part 018's controls on the native stand-ins stubs/gdi32 and stubs/zihtmledit (dllmap of Designer.GUI.Components.dll.config).
    /// </summary>
    public class NativeStandInTests
    {
        [Fact]
        public void LeftLabelEndsBeforeThePickerByTheTextsWidth()
        {
            using (Form form = new Form())
            {
                AVLabeledDateTimePicker picker = new AVLabeledDateTimePicker();
                form.Controls.Add(picker);
                // Left is set before LabelPosition, since the label is placed relative to the
                // picker's left edge.
                picker.Left = 300;
                picker.LabelPosition = LabelPosition.Left;
                int[] widths = new int[2];
                string[] texts = { "Od:", "Datum poslední změny:" };
                for (int i = 0; i < 2; i++)
                {
                    picker.LabelText = texts[i];
                    using (Graphics g = picker.CreateGraphics())
                        widths[i] = (int)Math.Ceiling(g.MeasureString(texts[i], picker.LabelFont, PointF.Empty, StringFormat.GenericTypographic).Width);
                    // The label ends LabelSpacing pixels before the picker. Example: a picker at
                    // 300 with text 40 wide and spacing 5 gives a label at 255.
                    Assert.Equal(300 - widths[i] - picker.LabelSpacing, picker.Label.Left);
                }
                // Requires the measurement to follow the text. A constant width would still pass
                // the equality above.
                Assert.True(widths[1] > widths[0] * 3);
            }
        }

        [Fact]
        public void EditThroughTheEditorReloadsTheTextFromItsFile()
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                box.Text = "  Dobrý den &amp; vítejte ";
                TextEditToolBar toolBar = new TextEditToolBar();
                toolBar.TextBox = box;
                form.Controls.Add(box);
                form.Controls.Add(toolBar);
                // The edit button runs the editor round trip synchronously; the assertion right
                // after depends on that.
                toolBar.Controls.OfType<ToolStrip>().Single().Items["btnEdit"].PerformClick();
                // Plain text comes back trimmed and with &amp; decoded to &.
                Assert.Equal("Dobrý den & vítejte", box.Text);
            }
        }

        [Fact]
        public void EditThroughTheEditorKeepsTheBodyOfHtmlText()
        {
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                box.Text = "Dobrý <b>den</b>";
                TextEditToolBar toolBar = new TextEditToolBar();
                toolBar.TextBox = box;
                form.Controls.Add(box);
                form.Controls.Add(toolBar);
                toolBar.Controls.OfType<ToolStrip>().Single().Items["btnEdit"].PerformClick();
                // Text that already has markup keeps its tags and is not escaped.
                Assert.Equal("Dobrý <b>den</b>", box.Text);
            }
        }
    }
}
