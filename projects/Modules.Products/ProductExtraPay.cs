/*
 * Shows a grid with one row for each discount type whose ID is above 100, where the user ticks a
 * row and picks one of that type's discounts for the current product. UpdateGui builds the rows,
 * keeping each DiscountType in the Tag of the column 1 cell and filling that row's combo cell with
 * the matching discounts. UpdateGuiData runs whenever ActualProduct is set and ticks rows and
 * selects combo values from the product's ProductInDiscounts. UpdateObject writes the grid back
 * into that collection. EventsDisabled is raised while code fills the grid, so OnDataChanged
 * reacts only to user edits, and every handler and public method logs exceptions instead of
 * rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.GUI.Components;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.PropertiesSettings;

using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules
{
	/// <summary>
	/// Subzáložka pro editaci příplatků.
	/// </summary>
	public class ProductExtraPay : UserControl
	{
		#region DESIGNER

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			 if( disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.ExtraPaySwitch = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ExtraPayLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ExtraPayValue = new System.Windows.Forms.DataGridViewComboBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ExtraPaySwitch,
            this.ExtraPayLevel,
            this.ExtraPayValue});
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.MultiSelect = false;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.RowHeadersVisible = false;
			this.dataGrid.Size = new System.Drawing.Size(334, 151);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGrid_CellBeginEdit);
			this.dataGrid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGrid_CellValueNeeded);
			this.dataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGrid_CellFormatting);
			this.dataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEndEdit);
			this.dataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellValueChanged);
			this.dataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellContentClick);
			// 
			// ExtraPaySwitch
			// 
			this.ExtraPaySwitch.HeaderText = "";
			this.ExtraPaySwitch.MinimumWidth = 20;
			this.ExtraPaySwitch.Name = "ExtraPaySwitch";
			this.ExtraPaySwitch.Width = 20;
			// 
			// ExtraPayLevel
			// 
			this.ExtraPayLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.ExtraPayLevel.HeaderText = "Typ příplatku";
			this.ExtraPayLevel.Name = "ExtraPayLevel";
			this.ExtraPayLevel.ReadOnly = true;
			this.ExtraPayLevel.Width = 96;
			// 
			// ExtraPayValue
			// 
			this.ExtraPayValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ExtraPayValue.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
			this.ExtraPayValue.HeaderText = "Příplatek";
			this.ExtraPayValue.MaxDropDownItems = 100;
			this.ExtraPayValue.Name = "ExtraPayValue";
			this.ExtraPayValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.ExtraPayValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			// 
			// ProductExtraPay
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGrid);
			this.Name = "ProductExtraPay";
			this.Size = new System.Drawing.Size(334, 151);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dataGrid;
		private System.Windows.Forms.DataGridViewCheckBoxColumn ExtraPaySwitch;
		private System.Windows.Forms.DataGridViewTextBoxColumn ExtraPayLevel;
		private System.Windows.Forms.DataGridViewComboBoxColumn ExtraPayValue;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Supplies BusinessCore for loading discount types and discounts and for constructing new
		/// ProductInDiscount objects, while language strings are read from
		/// InstanceInfo.Infrastructure instead.
		/// </summary>
		private DesignerInfrastructure Infrastructure = null;
		/// <summary>
		/// Indikace zablokování událostí při prohlížení dat.
		/// </summary>
		private bool EventsDisabled = false;

		/// <summary>
		/// Konstruktor objektu <see cref="ProductExtraPay"/>.
		/// </summary>
		public ProductExtraPay(DesignerInfrastructure infrastructure)
		{
			try
			{
				InitializeComponent();
				this.Infrastructure = infrastructure;
				// Rows are built here, so the grid already holds its discount type rows before
				// ActualProduct is first assigned; any exception in this block is logged, not
				// rethrown.
				UpdateGui();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
		}

		#region Handlery události

		/// <summary>
		/// Nastavení zobrazovaných hodnot buněk.
		/// </summary>
		private void dataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			#region Error handling
			try
			{
			#endregion
				if (e.RowIndex > -1)
				{
					#region Podle indexu sloupce
					switch (e.ColumnIndex)
					{
						case 0: //E ExtraPaySwitch
							break;
						case 1: //E ExtraPayLevel
							// Column 1 cells carry no value of their own; the shown text is the
							// Description of the DiscountType that UpdateGui stored in the cell
							// Tag.
							if (dataGrid[1, e.RowIndex].Tag is DiscountType)
								e.Value = (dataGrid[1, e.RowIndex].Tag as DiscountType).Description;
							break;
						case 2:
							break;
					}
					#endregion
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion
		}

		/// <summary>
		/// Oznámení o změně.
		/// </summary>
		private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			#region Error handling
			try
			{
			#endregion
				// Fires for every cell change, including the values CellEndEdit sets itself, but
				// not while UpdateGui or UpdateGuiData fill the grid.
				if (OnDataChanged != null && !EventsDisabled)
					OnDataChanged(this, EventArgs.Empty);
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion
		}

		/// <summary>
		/// Formátování textu.
		/// </summary>
		private void dataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			#region Error handling
			try
			{
			#endregion
				if (e.RowIndex > -1)
				{
					#region Podle indexu sloupce
					switch (e.ColumnIndex)
					{
						case 0: //E ExtraPaySwitch
							break;
						case 1: //E ExtraPayLevel
							// Same substitution as in CellValueNeeded, so the type description is
							// what gets painted in the read-only column.
							if (dataGrid[1, e.RowIndex].Tag is DiscountType)
								e.Value = (dataGrid[1, e.RowIndex].Tag as DiscountType).Description;
							break;
						case 2:
							break;
					}
					#endregion
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion
		}

		/// <summary>
		/// Oznámení o změně.
		/// </summary>
		private void dataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			#region Error handling
			try
			{
			#endregion
				// The syncing of tick and combo below runs only when something is subscribed to
				// OnDataChanged and no fill is in progress.
				if (OnDataChanged != null && !EventsDisabled)
				{
					OnDataChanged(this, EventArgs.Empty);
				
					#region Změna zaškrtnutí (sloupec 0)
					// Ticking a row selects its first discount: for a combo holding [X, Y] the
					// cell value becomes X.IDDiscount, and with an empty combo the tick is
					// reverted. Unticking clears the combo value, and each of these assignments
					// raises CellValueChanged again.
					if (e.ColumnIndex == 0 && e.RowIndex > -1)
					{
						//při zaškrtnutí se vybere první příplatek v comboboxu
						if (dataGrid[e.ColumnIndex, e.RowIndex].Value != null && (bool)dataGrid[e.ColumnIndex, e.RowIndex].Value)
						{
							if ((dataGrid[2, e.RowIndex] as DataGridViewComboBoxCell).Items.Count > 0)
							{
								dataGrid[2, e.RowIndex].Value = ((dataGrid[2, e.RowIndex] as DataGridViewComboBoxCell).Items[0] as Discount).IDDiscount;
							}
							else dataGrid[e.ColumnIndex, e.RowIndex].Value = false;	// -> žádný příplatek neexistuje, zaškrtnutí se zruší
						}
						//při odškrtnutí se výběr příplatku zruší
						else
						{
							dataGrid[2, e.RowIndex].Value = null;
						}
					}
					#endregion

					#region Změna výběru příplatku (sloupec 2)
					// Choosing a discount ticks the row if it is not ticked yet, so a selected
					// discount never sits in an unticked row.
					if (e.ColumnIndex == 2 && e.RowIndex > -1)
					{
						//při výběru příplatku se řádek zaškrtne
						if(dataGrid[2, e.RowIndex].Value != null)
						{
							if(dataGrid[0, e.RowIndex].Value == null || !(bool)dataGrid[0, e.RowIndex].Value)
							dataGrid[0, e.RowIndex].Value = true;
						}
					}
					#endregion
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion
		}

		private void dataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Aktualizace GUI na základě nového jazyka.
		/// </summary>
		public void UpdateGui()
		{
			// Suppresses OnDataChanged while rows are rebuilt; the flag is reset in the finally
			// block even if loading fails.
			EventsDisabled = true;
			#region Error handling
			try
			{
			#endregion
				ExtraPayLevel.HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(2479);
				ExtraPayValue.HeaderText = InstanceInfo.Infrastructure.LanguageManager.GetString(2480);
				//nastavení prvků  do comboBoxu 
				DiscountCollection discounts = null;
				DiscountTypeCollection discountTypes = (DiscountTypeCollection)Infrastructure.BusinessCore.PriceModule.DiscountTypes.GetView();

				//vysprázdnění datagridu
				dataGrid.Rows.Clear();
				//řádek se přidá pro každý typ příplatku s ID větším než 100
				for (int i = 0; i < discountTypes.Count; i++)
				{
					// Only types with ID above 100 get a row; UpdateGuiData and UpdateObject apply
					// the same threshold to Discount.DiscountType, so rows and product entries
					// line up.
					if (discountTypes[i].IDDiscountType > 100)
					{
						//přidání řádku
						int lineNumber = dataGrid.Rows.Add();
						// The row is later matched to product discounts through the IDDiscountType
						// of this Tag.
						dataGrid[1, lineNumber].Tag = discountTypes[i]; //typ příplatku do tagu
						//načtení příplatků z business vrstvy
						discounts = (DiscountCollection)Infrastructure.BusinessCore.GetDiscounts().GetView();
						//filtrování podle typu příplatku
						discounts.DiscountType = (EnumDiscountType)discountTypes[i].IDDiscountType;

						(dataGrid.Rows[lineNumber].Cells[2] as DataGridViewComboBoxCell).DisplayMember = "FormatedValue";
						(dataGrid.Rows[lineNumber].Cells[2] as DataGridViewComboBoxCell).ValueMember = "IDDiscount";
						
						// Items are Discount objects shown through FormatedValue, while the cell
						// value is their IDDiscount, so code elsewhere sets and reads IDs, not
						// objects.
						for (int j = 0; j < discounts.Count; j++)
						{
							(dataGrid.Rows[lineNumber].Cells[2] as DataGridViewComboBoxCell).Items.Add(discounts[j]);
						}

						// A type with no discounts gets a read-only row, so it can be neither
						// ticked nor given a selection.
						if (discounts.Count == 0)
							dataGrid.Rows[lineNumber].ReadOnly = true;
					}
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
				#endregion
			finally
			{
				EventsDisabled = false;
			}
		}

		/// <summary>
		/// Aktualizace dat v GUI na základě aktuálního produktu.
		/// </summary>
		public void UpdateGuiData()
		{
			// Blocks OnDataChanged so that loading a product is not reported as a user change.
			EventsDisabled = true;
			#region Error handling
			try
			{
			#endregion
				// Zrušení zaškrtnutí a výběru ve všech řádcích
				for (int i = 0; i < dataGrid.Rows.Count; i++)
				{
					// Every row is cleared first so ticks and selections of the previously shown
					// product do not carry over.
					dataGrid[0, i].Value = false;
					dataGrid[2, i].Value = null;
				}

				//Zpracují se jen příplatky, jejichž typ je větší než 100
				for (int i = 0; i < ActualProduct.ProductInDiscounts.Count; i++)
				{
					// Product discounts with type 100 or below have no row and are skipped.
					if (ActualProduct.ProductInDiscounts[i].Discount.DiscountType > 100)
					{
						//hledá se řádek podle typu příplatku v tagu
						for (int j = 0; j < dataGrid.Rows.Count; j++)
						{
							// A match ticks the row and selects the product's discount if its ID
							// is among the combo items; otherwise the row stays ticked with an
							// empty combo. With several product discounts of one type, the last
							// one processed wins.
							if ((dataGrid[1, j].Tag as DiscountType).IDDiscountType == ActualProduct.ProductInDiscounts[i].Discount.DiscountType)
							{
								dataGrid[0, j].Value = true;
								//výběr příplatku v comboboxu
								DataGridViewComboBoxCell cell = dataGrid.Rows[j].Cells[2] as DataGridViewComboBoxCell;
								for (int k = 0; k < cell.Items.Count; k++)
								{
									if ((cell.Items[k] as Discount).IDDiscount == ActualProduct.ProductInDiscounts[i].IDDiscount)
									{
										cell.Value = (cell.Items[k] as Discount).IDDiscount;
										break;
									}

								}
							}
						}
					}
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			finally
#endregion
		{
				EventsDisabled = false;
			}
		}

		#region Pomocné funkce

		/// <summary>
		/// Hledá daný příplatek.
		/// </summary>
		public Discount FindDiscount(int IDDiscount, DataGridViewComboBoxCell cell)
		{
			#region Error handling
			try
			{
				#endregion
				// Linear search by IDDiscount over the combo items; the result is null when the ID
				// is absent or when an exception was logged.
				for (int i = 0; i < cell.Items.Count; i++)
				{
					if ((cell.Items[i] as Discount).IDDiscount == IDDiscount)
						return cell.Items[i] as Discount;
				}
				#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion
			return null;
		}

		/// <summary>
		/// Aktualizace objektů.
		/// </summary>
		public void UpdateObject()
		{
			#region Error handling
			try
			{
			#endregion
				// Starts from the product's current discounts of type above 100; every entry still
				// in this list after the row loop is removed from the product. Example: the
				// product holds A (type 101) and B (type 102), row 101 is ticked with C chosen and
				// row 102 is unticked. C is not in the list, so a new ProductInDiscount for C is
				// added; A and B stay in the list and are removed, leaving only C.
				List<ProductInDiscount> list = new List<ProductInDiscount>();

				//seznam stávajících příplatků produktu s typem větším než 100
				for (int i = 0; i < ActualProduct.ProductInDiscounts.Count; i++)
				{
					if (ActualProduct.ProductInDiscounts[i].Discount.DiscountType > 100)
						list.Add(ActualProduct.ProductInDiscounts[i]);
				}

				//procházení řádků
				for (int i = 0; i < dataGrid.Rows.Count; i++)
				{
					//pokud je řádek zaškrtnutý
					if (dataGrid[0, i].Value != null && (bool)dataGrid[0, i].Value)
					{
						//bez vybraného příplatku zůstanou příplatky tohoto typu beze změny
						if (dataGrid[2, i].Value == null)
						{
							// A ticked row without a chosen discount keeps all existing discounts
							// of its type by taking them off the removal list.
							int rowType = (dataGrid[1, i].Tag as DiscountType).IDDiscountType;
							list.RemoveAll(delegate(ProductInDiscount p) { return p.Discount.DiscountType == rowType; });
							continue;
						}
						//nalezení vybraného příplatku
						Discount discount = FindDiscount((int)dataGrid[2, i].Value, (dataGrid[2, i] as DataGridViewComboBoxCell));
						//hledání v seznamu
						int position = -1;
						// A discount already on the product is taken off the list so it is kept;
						// otherwise a new link is created and added to the product.
						for (int j = 0; j < list.Count; j++)
						{
							if (list[j].IDDiscount == discount.IDDiscount)
							{
								position = j;
								break;
							}
						}
						//pokud příplatek u produktu není, přidá se
						if (position == -1)
						{
							ProductInDiscount productInDiscount = new ProductInDiscount(Infrastructure.BusinessCore, ActualProduct, discount, true);
							ActualProduct.ProductInDiscounts.Add(productInDiscount);
						}
						else
						{
							list.RemoveAt(position);
						}
					}
				}

				//odebrání příplatků, které zůstaly v seznamu
				for (int i = 0; i < list.Count; i++)
				{
					// Each leftover entry is located by IDDiscount in the product's collection and
					// removed at that index; entries no longer present are skipped.
					int position = -1;
					//pozice příplatku v produktu
					for (int j = 0; j < ActualProduct.ProductInDiscounts.Count; j++)
					{
						if (ActualProduct.ProductInDiscounts[j].IDDiscount == list[i].IDDiscount)
						{
							position = j;
							break;
						}
					}
					//pokud je pozice nalezena, příplatek se z produktu odebere
					if (position > -1)
						ActualProduct.ProductInDiscounts.Remove(position);
				}
			#region Error handling
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, InstanceInfo.Infrastructure);
			}
			#endregion

		}

		#endregion

		#region Properties

		/// <summary>
		/// Aktuální produkt.
		/// </summary>
		public Product ActualProduct
		{
			get { return _ActualProduct; }
			set
			{
				// Setting the product immediately reloads ticks and selections through
				// UpdateGuiData.
				_ActualProduct = value;
				UpdateGuiData();
			}
		}
		private Product _ActualProduct = null;

		#endregion

		/// <summary>
		/// Raised on cell value changes and after cell edits while EventsDisabled is false; the
		/// tick and combo syncing in CellEndEdit also runs only when this has a subscriber.
		/// </summary>
		public System.EventHandler OnDataChanged;
		private void dataGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs pCancelEvent)
		{ }
	}
}
