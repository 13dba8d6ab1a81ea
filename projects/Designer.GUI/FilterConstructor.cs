/*
 * Implements a drag-and-drop editor for a Filter model. A Filter holds FilterLevels, and each
 * level has a logical operator, a list of SelectConditions and nested child levels. The user drags
 * operator values or Constraint fields from two owner-drawn list boxes, or drags existing blocks,
 * onto blocks in the schema panel. Drop and delete handlers change the model and then call
 * CreateFilterSchema, which rebuilds every block from it; each block keeps its model object in
 * Tag, and handlers reach the owning level through Parent.Tag. Clicking a block sets its Selected
 * flag, and ShowSelectedSettings finds that block by a recursive search and shows one of three
 * settings editors, whose events write back into the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Properties;
using Quaretix.ValleTra.Designer.SettingControls;

namespace Quaretix.ValleTra.Designer {
	/// <summary>
	/// A user control that edits one Filter in place; read the result through the Filter property.
	/// </summary>
	public class FilterConstructor : UserControl {
		#region Controls

		private Panel panel1;
		private Panel panel2;
		private Panel panel3;
		private Panel panel4;
		private DoubleBufferedPanel pnlFilterSchema;
		
		private Splitter splitter2;
		private Panel panel5;
		private Panel panel9;
		private Panel panel10;
		private Panel pnlSettings;
		private AVThinPanel tpFilterSchema;
		private AVThinPanel tpConstraint;
		private Panel panel6;
		private Panel panel12;
		private DoubleBufferedListBox lbFields;
		private AVThinPanel tpFields;
		private Splitter splitter3;
		private DoubleBufferedListBox lbOperators;
		private AVThinPanel tpOperator;
		private Splitter splitter1;
		private ImageList ilImages;
		private Panel pnlSettingsContainer;

		#endregion

		#region Implementation
		private System.ComponentModel.IContainer components = null;
		private DesignerInfrastructure infrastructure;
		private Guid moduleID;
		private FilterManager filterManager;
		private Filter filter;
		/// <summary>
		/// Seven background colours that GetNextSchemaColor hands out in turn, so nested blocks can
		/// be told apart.
		/// </summary>
		private Color[] filterSchemaColors = { Color.FromArgb(255, 230, 230), Color.FromArgb(255, 242, 230), Color.FromArgb(255, 255, 230), Color.FromArgb(230, 255, 230), Color.FromArgb(230, 255, 255), Color.FromArgb(230, 240, 255), Color.FromArgb(255, 230, 255) };
		/// <summary>
		/// Index of the colour handed out last; -1 makes the next call return the first entry.
		/// </summary>
		private int lastAccessedColor = -1;
		/// <summary>
		/// Counter behind GetNextID; it only goes down, so the IDs it issues never repeat while
		/// this control lives.
		/// </summary>
		private int lastAccessedID = 0;
		/// <summary>
		/// Set while lbOperators is running DoDragDrop, so another MouseDown cannot start a second
		/// drag; cleared on MouseUp and by every drop handler.
		/// </summary>
		private bool operatorsListBoxDragging = false;
		private bool fieldsListBoxDragging = false;
		/// <summary>
		/// The item being dragged: an EnumLogicalOperator or Constraint from a list, or a block
		/// control from the schema; the DragOver and DragDrop handlers branch on its runtime type.
		/// </summary>
		private Object draggedObject;

		/// <summary>
		/// Created on first use by ShowSelectedSettings and then reused; at most one of the three
		/// is visible.
		/// </summary>
		FilterSettingsControl filterSettingsControl;
		FilterLevelSettingsControl filterLevelSettingsControl;
		ConditionSettingsControl conditionSettingsControl;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterConstructor));
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel9 = new System.Windows.Forms.Panel();
			this.panel10 = new System.Windows.Forms.Panel();
			this.pnlSettings = new System.Windows.Forms.Panel();
			this.pnlSettingsContainer = new System.Windows.Forms.Panel();
			this.tpConstraint = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.pnlFilterSchema = new Quaretix.ValleTra.Designer.GUI.Components.DoubleBufferedPanel();
			this.tpFilterSchema = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel12 = new System.Windows.Forms.Panel();
			this.lbFields = new Quaretix.ValleTra.Designer.GUI.Components.DoubleBufferedListBox();
			this.tpFields = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panel6 = new System.Windows.Forms.Panel();
			this.lbOperators = new Quaretix.ValleTra.Designer.GUI.Components.DoubleBufferedListBox();
			this.tpOperator = new Quaretix.ValleTra.Designer.GUI.Components.AVThinPanel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.ilImages = new System.Windows.Forms.ImageList(this.components);
			this.panel1.SuspendLayout();
			this.panel9.SuspendLayout();
			this.panel10.SuspendLayout();
			this.pnlSettings.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel12.SuspendLayout();
			this.panel6.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel9);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 372);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(632, 79);
			this.panel1.TabIndex = 0;
			// 
			// panel9
			// 
			this.panel9.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel9.Controls.Add(this.panel10);
			this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel9.Location = new System.Drawing.Point(0, 0);
			this.panel9.Name = "panel9";
			this.panel9.Padding = new System.Windows.Forms.Padding(1);
			this.panel9.Size = new System.Drawing.Size(632, 79);
			this.panel9.TabIndex = 1;
			// 
			// panel10
			// 
			this.panel10.BackColor = System.Drawing.SystemColors.Window;
			this.panel10.Controls.Add(this.pnlSettings);
			this.panel10.Controls.Add(this.tpConstraint);
			this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel10.Location = new System.Drawing.Point(1, 1);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(630, 77);
			this.panel10.TabIndex = 0;
			// 
			// pnlSettings
			// 
			this.pnlSettings.Controls.Add(this.pnlSettingsContainer);
			this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSettings.Location = new System.Drawing.Point(0, 19);
			this.pnlSettings.Name = "pnlSettings";
			this.pnlSettings.Padding = new System.Windows.Forms.Padding(15);
			this.pnlSettings.Size = new System.Drawing.Size(630, 58);
			this.pnlSettings.TabIndex = 2;
			this.pnlSettings.Resize += new System.EventHandler(this.pnlSettings_Resize);
			this.pnlSettings.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSettings_Paint);
			// 
			// pnlSettingsContainer
			// 
			this.pnlSettingsContainer.BackColor = System.Drawing.Color.Transparent;
			this.pnlSettingsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSettingsContainer.Location = new System.Drawing.Point(15, 15);
			this.pnlSettingsContainer.Name = "pnlSettingsContainer";
			this.pnlSettingsContainer.Size = new System.Drawing.Size(600, 28);
			this.pnlSettingsContainer.TabIndex = 0;
			// 
			// tpConstraint
			// 
			this.tpConstraint.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.tpConstraint.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.tpConstraint.Dock = System.Windows.Forms.DockStyle.Top;
			this.tpConstraint.DrawBottomLine = true;
			this.tpConstraint.DrawGradient = true;
			this.tpConstraint.DrawLeftLine = false;
			this.tpConstraint.DrawRightLine = false;
			this.tpConstraint.DrawTopLine = false;
			this.tpConstraint.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpConstraint.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpConstraint.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpConstraint.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
			this.tpConstraint.GradientAngle = 90F;
			this.tpConstraint.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
			this.tpConstraint.Image = null;
			this.tpConstraint.ImageXPos = 4;
			this.tpConstraint.ImageYPos = 3;
			this.tpConstraint.Location = new System.Drawing.Point(0, 0);
			this.tpConstraint.Name = "tpConstraint";
			this.tpConstraint.Size = new System.Drawing.Size(630, 19);
			this.tpConstraint.TabIndex = 1;
			this.tpConstraint.Text = " Omezujici podminka";
			this.tpConstraint.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.splitter2);
			this.panel2.Controls.Add(this.panel5);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(632, 369);
			this.panel2.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(1);
			this.panel3.Size = new System.Drawing.Size(439, 369);
			this.panel3.TabIndex = 0;
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.Window;
			this.panel4.Controls.Add(this.pnlFilterSchema);
			this.panel4.Controls.Add(this.tpFilterSchema);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(1, 1);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(437, 367);
			this.panel4.TabIndex = 0;
			// 
			// pnlFilterSchema
			// 
			this.pnlFilterSchema.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFilterSchema.Location = new System.Drawing.Point(0, 19);
			this.pnlFilterSchema.Name = "pnlFilterSchema";
			this.pnlFilterSchema.Padding = new System.Windows.Forms.Padding(10);
			this.pnlFilterSchema.Size = new System.Drawing.Size(437, 348);
			this.pnlFilterSchema.TabIndex = 2;
			// 
			// tpFilterSchema
			// 
			this.tpFilterSchema.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.tpFilterSchema.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.tpFilterSchema.Dock = System.Windows.Forms.DockStyle.Top;
			this.tpFilterSchema.DrawBottomLine = true;
			this.tpFilterSchema.DrawGradient = true;
			this.tpFilterSchema.DrawLeftLine = false;
			this.tpFilterSchema.DrawRightLine = false;
			this.tpFilterSchema.DrawTopLine = false;
			this.tpFilterSchema.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFilterSchema.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFilterSchema.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFilterSchema.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
			this.tpFilterSchema.GradientAngle = 90F;
			this.tpFilterSchema.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
			this.tpFilterSchema.Image = null;
			this.tpFilterSchema.ImageXPos = 4;
			this.tpFilterSchema.ImageYPos = 3;
			this.tpFilterSchema.Location = new System.Drawing.Point(0, 0);
			this.tpFilterSchema.Name = "tpFilterSchema";
			this.tpFilterSchema.Size = new System.Drawing.Size(437, 19);
			this.tpFilterSchema.TabIndex = 1;
			this.tpFilterSchema.Text = " Blokove schema filtru";
			this.tpFilterSchema.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// splitter2
			// 
			this.splitter2.BackColor = System.Drawing.SystemColors.Window;
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter2.Location = new System.Drawing.Point(439, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 369);
			this.splitter2.TabIndex = 1;
			this.splitter2.TabStop = false;
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.SystemColors.Control;
			this.panel5.Controls.Add(this.panel12);
			this.panel5.Controls.Add(this.splitter3);
			this.panel5.Controls.Add(this.panel6);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Location = new System.Drawing.Point(442, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(190, 369);
			this.panel5.TabIndex = 2;
			// 
			// panel12
			// 
			this.panel12.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel12.Controls.Add(this.lbFields);
			this.panel12.Controls.Add(this.tpFields);
			this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel12.Location = new System.Drawing.Point(0, 0);
			this.panel12.Name = "panel12";
			this.panel12.Padding = new System.Windows.Forms.Padding(1);
			this.panel12.Size = new System.Drawing.Size(190, 199);
			this.panel12.TabIndex = 1;
			// 
			// lbFields
			// 
			this.lbFields.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbFields.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbFields.FormattingEnabled = true;
			this.lbFields.IntegralHeight = false;
			this.lbFields.ItemHeight = 40;
			this.lbFields.Location = new System.Drawing.Point(1, 20);
			this.lbFields.Name = "lbFields";
			this.lbFields.Size = new System.Drawing.Size(188, 178);
			this.lbFields.TabIndex = 7;
			this.lbFields.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbFields_DrawItem);
			this.lbFields.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbFields_MouseUp);
			this.lbFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbFields_MouseDown);
			// 
			// tpFields
			// 
			this.tpFields.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.tpFields.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.tpFields.Dock = System.Windows.Forms.DockStyle.Top;
			this.tpFields.DrawBottomLine = true;
			this.tpFields.DrawGradient = true;
			this.tpFields.DrawLeftLine = false;
			this.tpFields.DrawRightLine = false;
			this.tpFields.DrawTopLine = false;
			this.tpFields.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFields.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFields.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpFields.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
			this.tpFields.GradientAngle = 90F;
			this.tpFields.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
			this.tpFields.Image = null;
			this.tpFields.ImageXPos = 4;
			this.tpFields.ImageYPos = 3;
			this.tpFields.Location = new System.Drawing.Point(1, 1);
			this.tpFields.Name = "tpFields";
			this.tpFields.Size = new System.Drawing.Size(188, 19);
			this.tpFields.TabIndex = 6;
			this.tpFields.Text = " Dostupna pole pro filtr";
			this.tpFields.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// splitter3
			// 
			this.splitter3.BackColor = System.Drawing.SystemColors.Window;
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter3.Location = new System.Drawing.Point(0, 199);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(190, 3);
			this.splitter3.TabIndex = 2;
			this.splitter3.TabStop = false;
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel6.Controls.Add(this.lbOperators);
			this.panel6.Controls.Add(this.tpOperator);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel6.Location = new System.Drawing.Point(0, 202);
			this.panel6.Name = "panel6";
			this.panel6.Padding = new System.Windows.Forms.Padding(1);
			this.panel6.Size = new System.Drawing.Size(190, 167);
			this.panel6.TabIndex = 0;
			// 
			// lbOperators
			// 
			this.lbOperators.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbOperators.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbOperators.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbOperators.FormattingEnabled = true;
			this.lbOperators.IntegralHeight = false;
			this.lbOperators.ItemHeight = 40;
			this.lbOperators.Location = new System.Drawing.Point(1, 20);
			this.lbOperators.Name = "lbOperators";
			this.lbOperators.Size = new System.Drawing.Size(188, 146);
			this.lbOperators.TabIndex = 12;
			this.lbOperators.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbOperators_DrawItem);
			this.lbOperators.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbOperators_MouseUp);
			this.lbOperators.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbOperators_MouseDown);
			// 
			// tpOperator
			// 
			this.tpOperator.ColorGradientEnd = System.Drawing.SystemColors.ControlLight;
			this.tpOperator.ColorGradientStart = System.Drawing.SystemColors.ControlLightLight;
			this.tpOperator.Dock = System.Windows.Forms.DockStyle.Top;
			this.tpOperator.DrawBottomLine = true;
			this.tpOperator.DrawGradient = true;
			this.tpOperator.DrawLeftLine = false;
			this.tpOperator.DrawRightLine = false;
			this.tpOperator.DrawTopLine = false;
			this.tpOperator.FrameBottomColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpOperator.FrameLeftColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpOperator.FrameRightColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tpOperator.FrameTopColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
			this.tpOperator.GradientAngle = 90F;
			this.tpOperator.HorizontalStringAlignment = System.Drawing.StringAlignment.Near;
			this.tpOperator.Image = null;
			this.tpOperator.ImageXPos = 4;
			this.tpOperator.ImageYPos = 3;
			this.tpOperator.Location = new System.Drawing.Point(1, 1);
			this.tpOperator.Name = "tpOperator";
			this.tpOperator.Size = new System.Drawing.Size(188, 19);
			this.tpOperator.TabIndex = 11;
			this.tpOperator.Text = " Operatory";
			this.tpOperator.VerticalStringAlignment = System.Drawing.StringAlignment.Center;
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Window;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 369);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(632, 3);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// ilImages
			// 
			this.ilImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImages.ImageStream")));
			this.ilImages.TransparentColor = System.Drawing.Color.Transparent;
			this.ilImages.Images.SetKeyName(0, "_filter.png");
			this.ilImages.Images.SetKeyName(1, "_filter_root.png");
			this.ilImages.Images.SetKeyName(2, "_filter_condition.png");
			// 
			// FilterConstructor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.Name = "FilterConstructor";
			this.Size = new System.Drawing.Size(632, 451);
			this.panel1.ResumeLayout(false);
			this.panel9.ResumeLayout(false);
			this.panel10.ResumeLayout(false);
			this.pnlSettings.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel12.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// The order of calls matters here: the lists are filled, the schema is built, and only
		/// then is pnlFilterSchema.Controls[0] (the root block) guaranteed to exist for the first
		/// selection.
		/// </summary>
		public FilterConstructor(DesignerInfrastructure infrastructure, Guid moduleID, Filter filter) {
			InitializeComponent();
			this.infrastructure = infrastructure;
			this.moduleID = moduleID;
			this.filter = filter;
			filterManager = new FilterManager(infrastructure);
			// With no filter given, a new one is created for the current account and this module
			// and named with a localized string.
			if (this.filter == null) {
				this.filter = new Filter();
				this.filter.AccountID = infrastructure.BusinessCore.UserSession.IDAccount;
				this.filter.ModuleID = moduleID;
				this.filter.Name = infrastructure.LanguageManager.GetString(1750);
			}
			UpdateGUI();
			ShowConstraints();
			CreateFilterSchema();
			// Selects the root block through the normal click path, so the filter-name editor is
			// shown at start.
			filter_Click(pnlFilterSchema.Controls[0], EventArgs.Empty);
		}

		/// <summary>
		/// Returns the same instance passed to the constructor, or the one created there; all edits
		/// are made directly on it.
		/// </summary>
		public Filter Filter {
			get {
				return filter;
			}
		}

		#endregion

		/// <summary>
		/// Fills the field list with the Constraint objects themselves, so drawing and dragging use
		/// the model objects and not text; EndUpdate in finally re-enables redraw even if AddRange
		/// throws.
		/// </summary>
		private void ShowConstraints() {
			List<Constraint> constraints = filterManager.GetConstraints(moduleID);
			lbFields.BeginUpdate();
			try {
				lbFields.Items.Clear();
				lbFields.Items.AddRange(constraints.ToArray());
			} finally {
				lbFields.EndUpdate();
			}
		}

		/// <summary>
		/// Sets the localized panel headers and lists the four logical operators as enum values;
		/// ThemeForm runs last so it sees the finished controls.
		/// </summary>
		private void UpdateGUI() {
			tpFilterSchema.Text = " " + infrastructure.LanguageManager.GetString(1733);
			tpOperator.Text = " " + infrastructure.LanguageManager.GetString(1735);
			tpFields.Text = " " + infrastructure.LanguageManager.GetString(1734);
			tpConstraint.Text = " " + infrastructure.LanguageManager.GetString(1736);

			lbOperators.BeginUpdate();
			try {
				lbOperators.Items.Clear();
				lbOperators.Items.Add(EnumLogicalOperator.AND);
				lbOperators.Items.Add(EnumLogicalOperator.NAND);
				lbOperators.Items.Add(EnumLogicalOperator.OR);
				lbOperators.Items.Add(EnumLogicalOperator.NOR);
			} finally {
				lbOperators.EndUpdate();
			}
			ThemeColorManager.ThemeForm(this);
		}

		/// <summary>
		/// Maps a search operator to its localized label; any value without its own case gets the
		/// same label as ISEQUAL.
		/// </summary>
		public string GetSearchOperatorFriendlyName(EnumSearchOperator actualOperator) {
			switch (actualOperator) {
				case EnumSearchOperator.ISEQUAL:
					return infrastructure.LanguageManager.GetString(1751);
				case EnumSearchOperator.HIGHEREQUAL:
					return infrastructure.LanguageManager.GetString(1752);
				case EnumSearchOperator.HIGHER:
					return infrastructure.LanguageManager.GetString(1753);
				case EnumSearchOperator.LESS:
					return infrastructure.LanguageManager.GetString(1754);
				case EnumSearchOperator.LESSEQUAL:
					return infrastructure.LanguageManager.GetString(1755);
				case EnumSearchOperator.LIKE:
					return infrastructure.LanguageManager.GetString(1756);
				case EnumSearchOperator.NONEQUAL:
					return infrastructure.LanguageManager.GetString(1757);
				default:
					return infrastructure.LanguageManager.GetString(1751);
			}
		}

		/// <summary>
		/// Short localized name of a logical operator; values without their own case fall back to
		/// the AND name.
		/// </summary>
		public string GetLogicalOperatorFriendlyName(EnumLogicalOperator actualOperator) {
			switch (actualOperator) {
				case EnumLogicalOperator.AND:
					return infrastructure.LanguageManager.GetString(1737);
				case EnumLogicalOperator.NAND:
					return infrastructure.LanguageManager.GetString(1739);
				case EnumLogicalOperator.OR:
					return infrastructure.LanguageManager.GetString(1741);
				case EnumLogicalOperator.NOR:
					return infrastructure.LanguageManager.GetString(1743);
				default:
					return infrastructure.LanguageManager.GetString(1737);
			}
		}

		/// <summary>
		/// Longer localized description of a logical operator, with the same AND fallback.
		/// </summary>
		public string GetLogicalOperatorDescription(EnumLogicalOperator actualOperator) {
			switch (actualOperator) {
				case EnumLogicalOperator.AND:
					return infrastructure.LanguageManager.GetString(1738);
				case EnumLogicalOperator.NAND:
					return infrastructure.LanguageManager.GetString(1740);
				case EnumLogicalOperator.OR:
					return infrastructure.LanguageManager.GetString(1742);
				case EnumLogicalOperator.NOR:
					return infrastructure.LanguageManager.GetString(1744);
				default:
					return infrastructure.LanguageManager.GetString(1738);
			}
		}

		/// <summary>
		/// Icon for each logical operator; unmatched values get the AND icon.
		/// </summary>
		public Image GetLogicalOperatorImage(EnumLogicalOperator actualOperator) {
			switch (actualOperator) {
				case EnumLogicalOperator.AND:
					return Resources.btn_and;
				case EnumLogicalOperator.NAND:
					return Resources.btn_nand;
				case EnumLogicalOperator.OR:
					return Resources.btn_or;
				case EnumLogicalOperator.NOR:
					return Resources.btn_nor;
				default:
					return Resources.btn_and;
			}
		}

		/// <summary>
		/// Draws each 40-pixel operator row: a 32x32 icon at (4,4), a bold one-line title in the
		/// 16-pixel band starting at y+4, and the description from y+20 down. Text starts at x+40
		/// and is 48 pixels narrower than the row, so a 188-pixel row leaves 140 pixels for text.
		/// </summary>
		private void lbOperators_DrawItem(object sender, DrawItemEventArgs e) {
			e.DrawBackground();
			// The background is cleared even when there is no item (index -1); after that there is
			// nothing to draw.
			if (e.Index == -1) return;
			EnumLogicalOperator actOperator = (EnumLogicalOperator)lbOperators.Items[e.Index];
			string title = GetLogicalOperatorFriendlyName(actOperator);
			string description = GetLogicalOperatorDescription(actOperator);
			e.Graphics.DrawImage(GetLogicalOperatorImage(actOperator), e.Bounds.X + 4, e.Bounds.Y + 4, 32, 32);
			Rectangle titleBounds = new Rectangle(e.Bounds.X + 40, e.Bounds.Y + 4, e.Bounds.Width - 48, 16);
			Rectangle descriptionBounds = new Rectangle(e.Bounds.X + 40, e.Bounds.Y + 20, e.Bounds.Width - 48, e.Bounds.Height - 20);
			Brush drawingBrush;
			// Selected rows use the highlight text colour so the text stays readable on the
			// highlight background.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				drawingBrush = SystemBrushes.HighlightText;
			} else {
				drawingBrush = SystemBrushes.ControlText;
			}
			using (Font titleFont = new Font(Font, FontStyle.Bold)) {
				using (StringFormat drawTitleFormat = new StringFormat()) {
					drawTitleFormat.Alignment = StringAlignment.Near;
					// Far alignment pushes the title to the bottom of its 16-pixel band, just
					// above the description.
					drawTitleFormat.LineAlignment = StringAlignment.Far;
					drawTitleFormat.FormatFlags = StringFormatFlags.NoWrap;
					drawTitleFormat.Trimming = StringTrimming.EllipsisCharacter;
					e.Graphics.DrawString(title, titleFont, drawingBrush, titleBounds, drawTitleFormat);
					// The same format object is reused for the description with top alignment;
					// NoWrap and ellipsis trimming still apply, so a long description is cut off.
					drawTitleFormat.LineAlignment = StringAlignment.Near;
					e.Graphics.DrawString(description, Font, drawingBrush, descriptionBounds, drawTitleFormat);
				}
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Same layout as the operator rows, but here the bold top line is the constraint's
		/// description and the second line is a localized label for its data type.
		/// </summary>
		private void lbFields_DrawItem(object sender, DrawItemEventArgs e) {
			e.DrawBackground();
			if (e.Index == -1) return;
			Constraint actConstraint = (Constraint)lbFields.Items[e.Index];
			// Type name as a fallback for any data type not matched below.
			string title = actConstraint.DataType.ToString();
			// Strings get one of two labels, depending on whether the constraint offers a fixed
			// list of possible values.
			if (actConstraint.DataType == typeof(string)) {
				if (actConstraint.PossibleValues.Count == 0)
					title = infrastructure.LanguageManager.GetString(1745);
				else
					title = infrastructure.LanguageManager.GetString(1765);
			} else if ((actConstraint.DataType == typeof(short)) || (actConstraint.DataType == typeof(int)) || (actConstraint.DataType == typeof(long))) {
				title = infrastructure.LanguageManager.GetString(1746);
			} else if ((actConstraint.DataType == typeof(float)) || (actConstraint.DataType == typeof(double))) {
				title = infrastructure.LanguageManager.GetString(1747);
			} else if (actConstraint.DataType == typeof(bool)) {
				title = infrastructure.LanguageManager.GetString(1748);
			} else if (actConstraint.DataType == typeof(DateTime)) {
				title = infrastructure.LanguageManager.GetString(1749);
			}
				e.Graphics.DrawImage(Resources.btn_constraint, e.Bounds.X + 4, e.Bounds.Y + 4, 32, 32);
			Rectangle titleBounds = new Rectangle(e.Bounds.X + 40, e.Bounds.Y + 4, e.Bounds.Width - 48, 16);
			Rectangle descriptionBounds = new Rectangle(e.Bounds.X + 40, e.Bounds.Y + 20, e.Bounds.Width - 48, e.Bounds.Height - 20);
			Brush drawingBrush;
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
				drawingBrush = SystemBrushes.HighlightText;
			} else {
				drawingBrush = SystemBrushes.ControlText;
			}
			using (Font titleFont = new Font(Font, FontStyle.Bold)) {
				using (StringFormat drawTitleFormat = new StringFormat()) {
					drawTitleFormat.Alignment = StringAlignment.Near;
					drawTitleFormat.LineAlignment = StringAlignment.Far;
					drawTitleFormat.FormatFlags = StringFormatFlags.NoWrap;
					drawTitleFormat.Trimming = StringTrimming.EllipsisCharacter;
					e.Graphics.DrawString(actConstraint.ConstraintDescription, titleFont, drawingBrush, titleBounds, drawTitleFormat);
					drawTitleFormat.LineAlignment = StringAlignment.Near;
					e.Graphics.DrawString(title, Font, drawingBrush, descriptionBounds, drawTitleFormat);
				}
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Returns the next palette colour and wraps after the last one: with seven entries, index
		/// 6 is followed by 0.
		/// </summary>
		private Color GetNextSchemaColor() {
			lastAccessedColor++;
			if (lastAccessedColor > filterSchemaColors.Length - 1) lastAccessedColor = 0;
			return filterSchemaColors[lastAccessedColor];
		}

		/// <summary>
		/// Rebuilds the whole schema from the model. The root block shows the filter name and
		/// carries the Filter in Tag. It has no delete button and is wired to the filter_*
		/// handlers, which accept only new items from the lists.
		/// </summary>
		private void CreateFilterSchema() {
			// Resetting the palette means a rebuild of an unchanged model gives every block the
			// same colour as before.
			lastAccessedColor = -1;
			FilterVisualiserSelectConditionNode rootControl = new FilterVisualiserSelectConditionNode();
			rootControl.OperatorSymbol = filter.Name;
			rootControl.Tag = filter;
			rootControl.ButtonVisible = false;
			rootControl.ImageList = ilImages;
			rootControl.ImageIndex = 0;
			rootControl.BackgroundColor = GetNextSchemaColor();
			rootControl.Click += filter_Click;
			rootControl.DragDrop += filter_DragDrop;
			rootControl.DragOver += filter_DragOver;
			rootControl.BeginDrag += filter_BeginDrag;
			// The child blocks are built inside the new root before it replaces the old tree in
			// the panel.
			CreateLevelsAndConditions(filter.Levels, rootControl);
			rootControl.Dock = DockStyle.Fill;
			pnlFilterSchema.Controls.Clear();
			pnlFilterSchema.Controls.Add(rootControl);
			// Rebuilt blocks are new controls, so the settings panel is refreshed from whatever
			// the new tree reports as selected.
			ShowSelectedSettings();
		}

    /// <summary>
    /// Recursively adds one node block per level under parentNode, then that level's condition
    /// blocks, and then its child levels nested inside the node block.
    /// </summary>
    private void CreateLevelsAndConditions(List<FilterLevel> levels, FilterVisualiserSelectConditionNode parentNode) {
			for (int levelIndex = 0; levelIndex <= levels.Count - 1; levelIndex++) {
				FilterLevel actualLevel = levels[levelIndex];
        #region Constructing logical operator node
        FilterVisualiserSelectConditionNode rootControl = new FilterVisualiserSelectConditionNode();
				rootControl.FriendlyName = GetLogicalOperatorDescription(actualLevel.LogicalOperator);
				rootControl.OperatorSymbol = GetLogicalOperatorFriendlyName(actualLevel.LogicalOperator);
				rootControl.Tag = actualLevel;
				rootControl.ButtonVisible = true;
				rootControl.ImageList = ilImages;
				rootControl.ImageIndex = 1;
				rootControl.BackgroundColor = GetNextSchemaColor();
				rootControl.ButtonClick += rootNode_ButtonClick;
        rootControl.Click += rootNode_Click;
				rootControl.DragDrop += rootNode_DragDrop;
				rootControl.DragOver += rootNode_DragOver;
				rootControl.BeginDrag += rootNode_BeginDrag;
				// WinForms docks children from the back of the z-order forward. BringToFront puts
				// each new level at the front, so earlier levels stack at the top and the last
				// level, docked with Fill, takes the remaining space.
				parentNode.Controls.Add(rootControl);
				if (levelIndex == levels.Count - 1)
          rootControl.Dock = DockStyle.Fill;
				else
					rootControl.Dock = DockStyle.Top;
				rootControl.BringToFront();
        #endregion

        #region Constructing controls for conditions
        if (actualLevel.SelectConditions.Count > 0)
          for (int conditionIndex = actualLevel.SelectConditions.Count - 1; conditionIndex >= 0; conditionIndex--) {
            SelectCondition actualCondition = actualLevel.SelectConditions[conditionIndex];
            FilterVisualiserSelectCondition conditionControl = new FilterVisualiserSelectCondition();
            conditionControl.Tag = actualCondition;
            conditionControl.ImageList = ilImages;
            conditionControl.ImageIndex = 2;
            conditionControl.FriendlyName = actualCondition.Constraint.ConstraintDescription;
            // A string or int value with a list of possible values shows the description at the
            // same index; for example, values [5, 7] with descriptions ["A", "B"] and value 7 show
            // "B". A bool shows one of two localized strings, and anything else shows ToString(),
            // or empty text for null.
            if ((actualCondition.Value != null) && ((actualCondition.Value.GetType() == typeof(string) || actualCondition.Value.GetType() == typeof(int)) && (actualCondition.Constraint.PossibleValues.Count > 0)))
              conditionControl.OperatorValue = actualCondition.Constraint.PossibleValuesDescription[actualCondition.Constraint.PossibleValues.IndexOf(actualCondition.Value)];
            else if (actualCondition.Value != null && actualCondition.Value.GetType() == typeof(bool))
              conditionControl.OperatorValue = ((bool)actualCondition.Value) ? infrastructure.LanguageManager.GetString(1762) : infrastructure.LanguageManager.GetString(1763);
            else
              conditionControl.OperatorValue = (actualCondition.Value == null) ? string.Empty : actualCondition.Value.ToString();
            conditionControl.OperatorSymbol = GetSearchOperatorFriendlyName(actualCondition.SearchOperator);
            rootControl.Controls.Add(conditionControl);
            conditionControl.Dock = DockStyle.Top;
            conditionControl.ButtonClick += conditionControl_ButtonClick;
            conditionControl.Click += conditionControl_Click;
            conditionControl.DragDrop += conditionControl_DragDrop;
            conditionControl.BeginDrag += conditionControl_BeginDrag;
            conditionControl.DragOver += conditionControl_DragOver;
          }
        #endregion

        // Child levels are nested inside this level's node block and get their own node blocks and
        // colours.
        if (actualLevel.ChildLevels.Count > 0) {
					CreateLevelsAndConditions(actualLevel.ChildLevels, rootControl);
				}
			}
		}

		/// <summary>
		/// A block reports its own drag start, so the drop handler can move its Tag model between
		/// levels.
		/// </summary>
		private void conditionControl_BeginDrag(object sender, EventArgs e) {
			draggedObject = sender;
		}

		private void rootNode_BeginDrag(object sender, EventArgs e) {
			draggedObject = sender;
		}

		private void filter_BeginDrag(object sender, EventArgs e) {
			draggedObject = sender;
		}

		/// <summary>
		/// A condition block refuses a drop of itself or of any block that contains it. Anything
		/// else is accepted and then handled against its parent level.
		/// </summary>
		private void conditionControl_DragOver(object sender, DragEventArgs e) {
			bool insideDragged = false;
			for (Control parent = ((Control)sender).Parent; parent != null; parent = parent.Parent)
				if (parent == draggedObject) insideDragged = true;
			if (sender == draggedObject || insideDragged || (pnlFilterSchema.Controls.Count > 0 && sender == pnlFilterSchema.Controls[0]))
				e.Effect = DragDropEffects.None;
			else
				e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// New operators and fields may always be dropped on a level. A dragged level block is
		/// refused on itself, on the root block and on any block inside it, because a level cannot
		/// move into its own subtree. For a dragged condition block, Effect is not set here.
		/// </summary>
		private void rootNode_DragOver(object sender, DragEventArgs e) {
			if (draggedObject is EnumLogicalOperator || draggedObject is Constraint) {
				e.Effect = DragDropEffects.Move;
			} else if (draggedObject is FilterVisualiserSelectConditionNode) {//Presouvame logicky operator
        bool draggSourceIsParentNODE = false;
        if(sender == draggedObject || (pnlFilterSchema.Controls.Count > 0 && pnlFilterSchema.Controls[0] == sender))
            draggSourceIsParentNODE = true;
        else
        {
          Control parent = ((Control) sender).Parent;
          draggSourceIsParentNODE = false;
          while (parent != null)
          {
            if (parent == draggedObject)
            {
              draggSourceIsParentNODE = true;
              break;
            }
            parent = parent.Parent;
          }
        }
			  if(draggSourceIsParentNODE)// Pokud je cil nasi, nebo naseho potomka, nelze nas tam presunout.
					e.Effect = DragDropEffects.None;
				else
					e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// The root block accepts only new items from the lists, not moved blocks.
		/// </summary>
		private void filter_DragOver(object sender, DragEventArgs e) {
			if (draggedObject is EnumLogicalOperator || draggedObject is Constraint)
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// A new operator becomes the first top-level level, or else a child of the first top-level
		/// level. A new field goes into the first top-level level, which is created with AND if
		/// there is none yet.
		/// </summary>
		private void filter_DragDrop(object sender, DragEventArgs e) {
			// Clearing both flags lets the next MouseDown on either list start a new drag.
			operatorsListBoxDragging = false;
			fieldsListBoxDragging = false;
			if (draggedObject is EnumLogicalOperator) {
				FilterLevel level = new FilterLevel();
				level.ID = GetNextID();
				level.LogicalOperator = (EnumLogicalOperator)draggedObject;
				if (filter.Levels.Count == 0)
					filter.Levels.Add(level);
				else
					filter.Levels[0].ChildLevels.Add(level);
			} else if (draggedObject is Constraint) {
				FilterLevel level;
				if (filter.Levels.Count == 0) {
					level = new FilterLevel();
					level.ID = GetNextID();
					level.LogicalOperator = EnumLogicalOperator.AND;
					filter.Levels.Add(level);
				} else
					level = filter.Levels[0];

				SelectCondition condition = new SelectCondition();
				condition.ID = GetNextID();
				// New conditions compare with ISEQUAL, except string fields, which use LIKE; the
				// starting value comes from GetConditionDefaultValue.
				condition.SearchOperator = EnumSearchOperator.ISEQUAL;
				condition.Constraint = (Constraint)draggedObject;
				if (condition.Constraint.DataType == typeof(string)) {
					condition.SearchOperator = EnumSearchOperator.LIKE;
				}
				condition.Value = GetConditionDefaultValue(condition.Constraint);
				level.SelectConditions.Add(condition);
			}
			CreateFilterSchema();
		}

		/// <summary>
		/// A drop on a condition block acts on the level that owns that condition (its parent
		/// block's Tag); new or moved items are appended at the end of that level's lists.
		/// </summary>
		private void conditionControl_DragDrop(object sender, DragEventArgs e) {
			operatorsListBoxDragging = false;
			fieldsListBoxDragging = false;
			if (draggedObject is EnumLogicalOperator) {
				FilterLevel subLevel = new FilterLevel();
				subLevel.ID = GetNextID();
				subLevel.LogicalOperator = (EnumLogicalOperator)draggedObject;
				FilterLevel parentLevel = (FilterLevel)((Control)sender).Parent.Tag;
				parentLevel.ChildLevels.Add(subLevel);
			} else if (draggedObject is Constraint) {
				SelectCondition subCondition = new SelectCondition();
				subCondition.ID = GetNextID();
				subCondition.SearchOperator = EnumSearchOperator.ISEQUAL;
				subCondition.Constraint = (Constraint)draggedObject;
				if (subCondition.Constraint.DataType == typeof(string)) {
					subCondition.SearchOperator = EnumSearchOperator.LIKE;
				}
				subCondition.Value = GetConditionDefaultValue(subCondition.Constraint);
				FilterLevel parentLevel = (FilterLevel)((Control)sender).Parent.Tag;
				parentLevel.SelectConditions.Add(subCondition);
			} else if (draggedObject is FilterVisualiserSelectConditionNode) {
				FilterLevel toLevel = (FilterLevel)((Control)sender).Parent.Tag;
				FilterLevel fromLevel = (FilterLevel)((Control)draggedObject).Parent.Tag;
				// A moved level is taken out of the child list of the level that held it and
				// appended to the target level, so it is never in two places.
				fromLevel.ChildLevels.Remove((FilterLevel)((Control)draggedObject).Tag);
				toLevel.ChildLevels.Add((FilterLevel)((Control)draggedObject).Tag);
			} else if (draggedObject is FilterVisualiserSelectCondition) {
				FilterLevel toLevel = (FilterLevel)((Control)sender).Parent.Tag;
				FilterLevel fromLevel = (FilterLevel)((Control)draggedObject).Parent.Tag;
				fromLevel.SelectConditions.Remove((SelectCondition)((Control)draggedObject).Tag);
				toLevel.SelectConditions.Add((SelectCondition)((Control)draggedObject).Tag);
			}
			CreateFilterSchema();
		}

		/// <summary>
		/// Unlike a drop on a condition, a drop on a level block acts on that block's own level
		/// (its Tag), not on the parent's.
		/// </summary>
		private void rootNode_DragDrop(object sender, DragEventArgs e) {
			operatorsListBoxDragging = false;
			fieldsListBoxDragging = false;
			if (draggedObject is EnumLogicalOperator) {
				FilterLevel subLevel = new FilterLevel();
				subLevel.ID = GetNextID();
				subLevel.LogicalOperator = (EnumLogicalOperator)draggedObject;
				((FilterLevel)((Control)sender).Tag).ChildLevels.Add(subLevel);
			} else if (draggedObject is Constraint) {
				SelectCondition subCondition = new SelectCondition();
				subCondition.ID = GetNextID();
				subCondition.SearchOperator = EnumSearchOperator.ISEQUAL;
				subCondition.Constraint = (Constraint)draggedObject;
				if (subCondition.Constraint.DataType == typeof(string)) {
					subCondition.SearchOperator = EnumSearchOperator.LIKE;
				}
				((FilterLevel)((Control)sender).Tag).SelectConditions.Add(subCondition);
				subCondition.Value = GetConditionDefaultValue(subCondition.Constraint);
			} else if (draggedObject is FilterVisualiserSelectConditionNode) {
				FilterLevel toLevel = (FilterLevel)((Control)sender).Tag;
				FilterLevel fromLevel = (FilterLevel)((Control)draggedObject).Parent.Tag;
				fromLevel.ChildLevels.Remove((FilterLevel)((Control)draggedObject).Tag);
				toLevel.ChildLevels.Add((FilterLevel)((Control)draggedObject).Tag);
			} else if (draggedObject is FilterVisualiserSelectCondition) {
				FilterLevel toLevel = (FilterLevel)((Control)sender).Tag;
				FilterLevel fromLevel = (FilterLevel)((Control)draggedObject).Parent.Tag;
				fromLevel.SelectConditions.Remove((SelectCondition)((Control)draggedObject).Tag);
				toLevel.SelectConditions.Add((SelectCondition)((Control)draggedObject).Tag);
			}
			CreateFilterSchema();
		}

		/// <summary>
		/// Deletes a level from the list that holds it: filter.Levels when the parent block is the
		/// root, otherwise the parent level's ChildLevels. The search runs by ID from the end and
		/// stops at the first match; the wait cursor is reset in finally even if the rebuild
		/// throws.
		/// </summary>
		private void rootNode_ButtonClick(object sender, EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			try {
				FilterLevel searchingLevel = (FilterLevel)((FilterVisualiserSelectConditionNode)sender).Tag;
				List<FilterLevel> levelList;
				if (((FilterVisualiserSelectConditionNode)sender).Parent.Tag is Filter)
					levelList = filter.Levels;
				else
					levelList = ((FilterLevel)((FilterVisualiserSelectConditionNode)sender).Parent.Tag).ChildLevels;
				for (int i = levelList.Count - 1; i >= 0; i--) {
					if (levelList[i].ID == searchingLevel.ID) {
						levelList.RemoveAt(i);
						break;
					}
				}
				CreateFilterSchema();
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Deletes a condition from its owning level by ID, removing only the first match found
		/// from the end, and then rebuilds.
		/// </summary>
		private void conditionControl_ButtonClick(object sender, EventArgs e) {
			Cursor.Current = Cursors.WaitCursor;
			try {
				FilterLevel parentLevel = (FilterLevel)((FilterVisualiserSelectCondition)sender).Parent.Tag;
				int id = ((SelectCondition)((FilterVisualiserSelectCondition)sender).Tag).ID;
				for (int i = parentLevel.SelectConditions.Count - 1; i >= 0; i--) {
					if (parentLevel.SelectConditions[i].ID == id) {
						parentLevel.SelectConditions.RemoveAt(i);
						break;
					}
				}
				CreateFilterSchema();
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Refreshes the settings panel from the Selected flags found in the tree.
		/// </summary>
		public void OnSelectObjectInSchema(object selectedObject) {
			ShowSelectedSettings();
		}

		/// <summary>
		/// All three click handlers do the same thing: clear every Selected flag in the schema,
		/// mark only the clicked block, and refresh the settings, so at most one block is selected.
		/// </summary>
		private void filter_Click(object sender, EventArgs e) {
			ClearSelectionInSchema();
			if (sender is FilterVisualiserSelectCondition) {
				((FilterVisualiserSelectCondition)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			} else if (sender is FilterVisualiserSelectConditionNode) {
				((FilterVisualiserSelectConditionNode)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			}
		}

		private void rootNode_Click(object sender, EventArgs e) {
			ClearSelectionInSchema();
			if (sender is FilterVisualiserSelectCondition) {
				((FilterVisualiserSelectCondition)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			} else if (sender is FilterVisualiserSelectConditionNode) {
				((FilterVisualiserSelectConditionNode)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			}
		}

		private void conditionControl_Click(object sender, EventArgs e) {
			ClearSelectionInSchema();
			if (sender is FilterVisualiserSelectCondition) {
				((FilterVisualiserSelectCondition)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			} else if (sender is FilterVisualiserSelectConditionNode) {
				((FilterVisualiserSelectConditionNode)sender).Selected = true;
				OnSelectObjectInSchema(sender);
			}
		}

		private void ClearSelectionInSchema() {
			ClearCollection(pnlFilterSchema.Controls);
		}

		/// <summary>
		/// Walks the control tree depth first and clears the Selected flag on every condition and
		/// level block, however deeply nested.
		/// </summary>
		private void ClearCollection(Control.ControlCollection collection) {
			for (int i = 0; i <= collection.Count - 1; i++) {
				if (collection[i] is FilterVisualiserSelectCondition)
					((FilterVisualiserSelectCondition)collection[i]).Selected = false;
					else if (collection[i] is FilterVisualiserSelectConditionNode)
					((FilterVisualiserSelectConditionNode)collection[i]).Selected = false;
				if (collection[i].Controls.Count > 0)
					ClearCollection(collection[i].Controls);
			}
		}

		/// <summary>
		/// Starts a drag with the selected operator value; DoDragDrop does not return until the
		/// drag ends, and the flag stops a nested MouseDown from starting another drag in the
		/// meantime.
		/// </summary>
		private void lbOperators_MouseDown(object sender, MouseEventArgs e) {
			if (lbOperators.SelectedItem == null) return;
			if (!operatorsListBoxDragging) {
				operatorsListBoxDragging = true;
				draggedObject = lbOperators.SelectedItem;
				lbOperators.DoDragDrop(draggedObject, DragDropEffects.Move);
			}
		}

		private void lbOperators_MouseUp(object sender, MouseEventArgs e) {
			operatorsListBoxDragging = false;
		}

		/// <summary>
		/// Issues temporary IDs -1, -2, -3 and so on to new levels and conditions; the delete
		/// handlers match items by these IDs.
		/// </summary>
		private int GetNextID() {
			lastAccessedID--;
			return lastAccessedID;
		}

		/// <summary>
		/// Same drag start as the operator list, but the dragged object is the Constraint.
		/// </summary>
		private void lbFields_MouseDown(object sender, MouseEventArgs e) {
			if (lbFields.SelectedItem == null) return;
			if (!fieldsListBoxDragging) {
				fieldsListBoxDragging = true;
				draggedObject = lbFields.SelectedItem;
				lbFields.DoDragDrop(draggedObject, DragDropEffects.Move);
			}
		}

		private void lbFields_MouseUp(object sender, MouseEventArgs e) {
			fieldsListBoxDragging = false;
		}

		/// <summary>
		/// Picks the editor for the selected block: a node tagged with the Filter gets the name
		/// editor, a node tagged with a FilterLevel gets the operator editor, and a condition block
		/// gets the condition editor. Each editor is created and wired once, loaded with the
		/// current values, and the other two are hidden; with nothing selected the whole container
		/// is hidden.
		/// </summary>
		private void ShowSelectedSettings() {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) {
				pnlSettingsContainer.Visible = false;
				return;
			}
			if (selectedControl is FilterVisualiserSelectConditionNode) {
				if (selectedControl.Tag is Filter) {
					if (filterSettingsControl == null) {
						filterSettingsControl = new FilterSettingsControl(infrastructure);
						filterSettingsControl.Dock = DockStyle.Fill;
						filterSettingsControl.OnFilterNameChanged += this.filterSettingsControl_OnFilterNameChanged;
						filterSettingsControl.OnClearFilter += this.filterSettingsControl_OnClearFilter;
						pnlSettingsContainer.Controls.Add(filterSettingsControl);
					}
					filterSettingsControl.FilterName = ((Filter)selectedControl.Tag).Name;
					if (filterLevelSettingsControl != null)
						filterLevelSettingsControl.Visible = false;
					if (conditionSettingsControl != null)
            conditionSettingsControl.Visible = false;
					filterSettingsControl.Visible = true;
				} else if (selectedControl.Tag is FilterLevel) {
					if (filterLevelSettingsControl == null) {
						filterLevelSettingsControl = new FilterLevelSettingsControl(infrastructure);
						filterLevelSettingsControl.Dock = DockStyle.Fill;
						filterLevelSettingsControl.OnOperatorChanged += this.filterLevelSettingsControl_OnOperatorChanged;
						filterLevelSettingsControl.OnDeleteOperator += this.filterLevelSettingsControl_OnDeleteOperator;
						pnlSettingsContainer.Controls.Add(filterLevelSettingsControl);
					}
					filterLevelSettingsControl.SelectedOperator = ((FilterLevel)selectedControl.Tag).LogicalOperator;
					if (filterSettingsControl != null)
						filterSettingsControl.Visible = false;
          if (conditionSettingsControl != null)
            conditionSettingsControl.Visible = false;
          filterLevelSettingsControl.Visible = true;
				}
			} else {
				if (conditionSettingsControl == null) {
					conditionSettingsControl = new ConditionSettingsControl(infrastructure);
					conditionSettingsControl.Dock = DockStyle.Fill;
					conditionSettingsControl.OnDataChanged += this.conditionSettingsControl_OnDataChanged;
					conditionSettingsControl.OnConditionDelete += this.conditionSettingsControl_OnConditionDelete;
					pnlSettingsContainer.Controls.Add(conditionSettingsControl);
				}
        // The editor receives the SelectCondition object itself, the same object the schema block
        // keeps in Tag.
        conditionSettingsControl.SelectCondition = (SelectCondition)selectedControl.Tag;
				if (filterSettingsControl != null)
					filterSettingsControl.Visible = false;
				if (filterLevelSettingsControl != null)
					filterLevelSettingsControl.Visible = false;
				conditionSettingsControl.Visible = true;
			}
			pnlSettingsContainer.Visible = true;
		}

		/// <summary>
		/// Removes the selected condition from the level of its parent block and rebuilds; other
		/// kinds of selection are ignored.
		/// </summary>
		private void conditionSettingsControl_OnConditionDelete(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) return;
			if ((selectedControl is FilterVisualiserSelectCondition) && (selectedControl.Tag is SelectCondition)) {
				FilterLevel parentLevel = (FilterLevel)selectedControl.Parent.Tag;
				parentLevel.SelectConditions.Remove((SelectCondition)selectedControl.Tag);
				CreateFilterSchema();
			}
		}

    /// <summary>
    /// Updates the selected condition block's labels in place, without a rebuild, so the selection
    /// and the editor are kept. Possible-value descriptions are used only for string values here; a
    /// null value leaves the old value label as it was.
    /// </summary>
    private void conditionSettingsControl_OnDataChanged(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) return;
			if ((selectedControl is FilterVisualiserSelectCondition) && (selectedControl.Tag is SelectCondition)) {
				((FilterVisualiserSelectCondition)selectedControl).FriendlyName = conditionSettingsControl.SelectCondition.Constraint.ConstraintDescription;
				SelectCondition condition = (SelectCondition)selectedControl.Tag;
				if (conditionSettingsControl.SelectCondition.Value != null) {
					if ((condition.Value != null && condition.Value.GetType() == typeof(string)) && (condition.Constraint.PossibleValues.Count > 0))
						((FilterVisualiserSelectCondition)selectedControl).OperatorValue = condition.Constraint.PossibleValuesDescription[condition.Constraint.PossibleValues.IndexOf(condition.Value)];
					else if (conditionSettingsControl.SelectCondition.Value.GetType() == typeof(bool))
						((FilterVisualiserSelectCondition)selectedControl).OperatorValue = ((bool)conditionSettingsControl.SelectCondition.Value) ? infrastructure.LanguageManager.GetString(1762) : infrastructure.LanguageManager.GetString(1763);
					else
						((FilterVisualiserSelectCondition)selectedControl).OperatorValue = conditionSettingsControl.SelectCondition.Value.ToString();
				}
				((FilterVisualiserSelectCondition)selectedControl).OperatorSymbol = GetSearchOperatorFriendlyName(conditionSettingsControl.SelectCondition.SearchOperator);
			}
		}

		/// <summary>
		/// A nested level is removed from its parent level. When the parent is the root Filter,
		/// every top-level level is cleared, not only the selected one.
		/// </summary>
		private void filterLevelSettingsControl_OnDeleteOperator(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) return;
			if ((selectedControl is FilterVisualiserSelectConditionNode) && (selectedControl.Tag is FilterLevel)) {
				if (selectedControl.Parent.Tag is FilterLevel) {
					FilterLevel parentLevel = (FilterLevel)selectedControl.Tag;
					((FilterLevel)((FilterVisualiserSelectConditionNode)selectedControl).Parent.Tag).ChildLevels.Remove(parentLevel);
				} else
					((Filter)selectedControl.Parent.Tag).Levels.Clear();
				CreateFilterSchema();
			}
		}

		/// <summary>
		/// Removes every level from the filter when the root block is selected, then rebuilds an
		/// empty schema.
		/// </summary>
		private void filterSettingsControl_OnClearFilter(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) return;
			if ((selectedControl is FilterVisualiserSelectConditionNode) && (selectedControl.Tag is Filter)) {
				((Filter)selectedControl.Tag).Levels.Clear();
				CreateFilterSchema();
			}
		}

    /// <summary>
    /// Writes the new operator into the level and relabels the block in place, keeping the
    /// selection and the editor.
    /// </summary>
    private void filterLevelSettingsControl_OnOperatorChanged(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) return;
			if ((selectedControl is FilterVisualiserSelectConditionNode) && (selectedControl.Tag is FilterLevel)) {
				((FilterLevel)selectedControl.Tag).LogicalOperator = filterLevelSettingsControl.SelectedOperator;
				((FilterVisualiserSelectConditionNode)selectedControl).FriendlyName = GetLogicalOperatorDescription(filterLevelSettingsControl.SelectedOperator);
				((FilterVisualiserSelectConditionNode)selectedControl).OperatorSymbol = GetLogicalOperatorFriendlyName(filterLevelSettingsControl.SelectedOperator);
			}
		}

		/// <summary>
		/// Copies the edited name into the Filter and into the root block's label.
		/// </summary>
		private void filterSettingsControl_OnFilterNameChanged(object sender, EventArgs e) {
			Control selectedControl = GetSelectedControl();
			if (selectedControl == null || !(selectedControl is FilterVisualiserSelectCondition || selectedControl is FilterVisualiserSelectConditionNode)) {
				pnlSettingsContainer.Visible = false;
				return;
			}
			if ((selectedControl is FilterVisualiserSelectConditionNode) && (selectedControl.Tag is Filter)) {
				((Filter)selectedControl.Tag).Name = filterSettingsControl.FilterName;
				((FilterVisualiserSelectConditionNode)selectedControl).OperatorSymbol = filterSettingsControl.FilterName;
			}
		}

		private Control GetSelectedControl() {
			return GetSelectedControlInCollection(pnlFilterSchema.Controls);
		}

		/// <summary>
		/// Depth-first search in control order; returns the first block whose Selected flag is set,
		/// or null when none is set.
		/// </summary>
		private Control GetSelectedControlInCollection(Control.ControlCollection collection) {
			foreach (Control actualControl in collection) {
				if (actualControl is FilterVisualiserSelectCondition) {
					if (((FilterVisualiserSelectCondition)actualControl).Selected)
						return actualControl;
				}
				if (actualControl is FilterVisualiserSelectConditionNode) {
					if (((FilterVisualiserSelectConditionNode)actualControl).Selected)
						return actualControl;
				}
				if (actualControl.Controls.Count > 0) {
					Control subControl = GetSelectedControlInCollection(actualControl.Controls);
					if (subControl != null) return subControl;
				}
			}
			return null;
		}

		private void pnlSettings_Paint(object sender, PaintEventArgs e) {
			// An angle of 90 degrees runs the gradient from top to bottom across the whole client
			// area.
			using (LinearGradientBrush brush = new LinearGradientBrush(pnlSettings.ClientRectangle, SystemColors.ControlLightLight, SystemColors.ControlLight, 90)) {
				e.Graphics.FillRectangle(brush, pnlSettings.ClientRectangle);
			}
		}

		/// <summary>
		/// Invalidating on resize repaints the gradient across the whole new area instead of only
		/// the newly exposed strip.
		/// </summary>
		private void pnlSettings_Resize(object sender, EventArgs e) {
			pnlSettings.Invalidate();
		}

		/// <summary>
		/// Starting value for a new condition: for string, the first possible value or an empty
		/// string; for int, the first possible value or 0; for double, 0.0; for bool, false; for
		/// DateTime, the current time; for any other type (short, long and float included), null.
		/// </summary>
		public object GetConditionDefaultValue(Constraint constraint) {
			if (constraint.DataType == typeof(string)) {
				if (constraint.PossibleValues.Count == 0) {
					return string.Empty;
				} else
					return constraint.PossibleValues[0];
			} else if (constraint.DataType == typeof(int)) {
				if (constraint.PossibleValues.Count == 0)
					return System.Convert.ToInt32(0);
				else
					return constraint.PossibleValues[0];
			} else if (constraint.DataType == typeof(double)) {
				return System.Convert.ToDouble(0);
			} else if (constraint.DataType == typeof(bool)) {
				return false;
			} else if (constraint.DataType == typeof(DateTime)) {
				return DateTime.Now;
			} else
				return null;
		}
	}
}
