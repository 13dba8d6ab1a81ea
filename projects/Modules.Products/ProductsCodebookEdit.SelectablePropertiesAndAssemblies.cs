/*
 * Edits a product's selectable properties and its component groups (assemblies) through list
 * boxes, and writes every change back into ActualItemObject. Each list shows its collection in an
 * order set by a comparer, and a parallel index list (SelParameterIndexes, assemblyIndexes) maps
 * each list row back to its position in the underlying collection. Handlers that change data call
 * DataChanged and then rebuild the affected list, which in turn refreshes the detail panel for the
 * selected row. The disableAssemblyEvents flag keeps the component check list from feeding edits
 * back into the model while it is being rebuilt. Each handler logs its exceptions through
 * ProtocolSender and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;
using Quaretix.ValleTra.Designer.GUI.Dialogs;
using Quaretix.ValleTra.Designer.Modules;
using Quaretix.ValleTra.Designer.Modules.Properties;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.Designer.Modules
{
	public partial class ProductsCodebookEdit : System.Windows.Forms.UserControl, Quaretix.ValleTra.Designer.Codebooks.IMasterEditControl
	{
		#region === Selectable properties ===

		/// <summary>
		/// Rebuilds the selectable-property list. It first fills SelParameterIndexes with
		/// 0..Count-1 and sorts those indexes with the comparer, so the product's own collection is
		/// never reordered. For example, if the comparer ranks collection item 2 first,
		/// SelParameterIndexes[0] is 2 and row 0 shows SelectableProps[2].
		/// </summary>
		private void ShowProductSelectableParameters()
		{
			lbSelectableParameters.BeginUpdate();
			try
			{
				lbSelectableParameters.Items.Clear();
				SelParameterIndexes.Clear();

				//indexy vybarvenych parametru, aby byly serazeny
				for (int i = 0; i < ActualItemObject.SelectableProps.Count; i++)
					SelParameterIndexes.Add(i);

				// The comparer needs ActualProduct set before Sort, because it is given only
				// indexes and must look the items up in that product.
				ProductSelectableParameterComparer comparer = new ProductSelectableParameterComparer();
				comparer.ActualProduct = ActualItemObject;
				SelParameterIndexes.Sort(comparer);

				//naplnim listbox serazenymi parametry
				for (int i = 0; i < ActualItemObject.SelectableProps.Count; i++)
					lbSelectableParameters.Items.Add(ActualItemObject.SelectableProps[SelParameterIndexes[i]]);

				// Selecting the first row leaves the detail panel showing something; an empty list
				// keeps no selection.
				if (lbSelectableParameters.Items.Count > 0)
					lbSelectableParameters.SelectedIndex = 0;
			}
			catch (Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
			finally
			{
				lbSelectableParameters.EndUpdate();
			}
			// This call runs outside the try so the panel is also refreshed for an empty list,
			// where setting no selection raises no change event to do it.
			ShowSelectedProductSelectableProperty();
		}

		/// <summary>
		/// Fills the right-hand detail panel for the selected property. With no selection it hides
		/// every settings panel and disables delete. Otherwise it shows the name, unit and
		/// description, and reveals only the settings panel whose property type matches.
		/// </summary>
		private void ShowSelectedProductSelectableProperty()
		{
			try
			{
				if (lbSelectableParameters.SelectedItem == null)
				{
					btnDeleteProperty.Enabled = false;

					for (int i = 0; i < selectablePropertySettings.Count; i++)
						selectablePropertySettings[i].Visible = false;

					//nezobrazim ani jmeno vlastnosti
					lblPropertyName.Text = string.Empty;

					lblPropertyInfo.Visible = false;
					pnlPropertyInfo.Visible = false;
					chbMustChoose.Visible = false;
					return;
				}

				lblPropertyInfo.Visible = true;
				chbMustChoose.Visible = true;

				ProductPropertyRefinement actProp = (ProductPropertyRefinement)lbSelectableParameters.SelectedItem;
				//ulozim si do prav. panelu jmeno atributu
				try
				{
					// Any exception from the language-attribute lookup, such as a missing
					// attribute for the current language, falls back to the property's TextID.
					lblPropertyName.Text = actProp.Property.SelectedLangAttrs.Name;
				}
				catch
				{
					lblPropertyName.Text = actProp.Property.ISObject.TextID;
				}

				//rozlisim, jestli jednotka je prazdna a pokud ano, ukazu informacni text
				if (actProp.Property.Unit == string.Empty)
				{
					// An empty unit is replaced by a localized placeholder in grey text, so it
					// cannot be mistaken for a real unit.
					leMeasurementUnit2.Text = infrastructure.LanguageManager.GetString(73);
					leMeasurementUnit2.ForeColor = SystemColors.GrayText;
				}
				else
				{
					leMeasurementUnit2.Text = actProp.Property.Unit;
					leMeasurementUnit2.ForeColor = SystemColors.ControlText;
				}

				//rozlisim, jestli je pole s popisem prazdne, pokud ano, ukazu informacni text
				if ((actProp.Property.SelectedLangAttrs != null) && (actProp.Property.SelectedLangAttrs.Description != string.Empty))
				{
					leDesc2.Text = actProp.Property.SelectedLangAttrs.Description;
					leDesc2.ForeColor = SystemColors.ControlText;
					// Vertical scroll bars are shown only for real descriptions; the one-line
					// placeholder gets none.
					leDesc2.ScrollBars = ScrollBars.Vertical;
				}
				else
				{
					leDesc2.Text = infrastructure.LanguageManager.GetString(73);
					leDesc2.ForeColor = SystemColors.GrayText;
					leDesc2.ScrollBars = ScrollBars.None;
				}

				pnlPropertyInfo.Visible = true;
				chbMustChoose.Checked = actProp.MustChoose;
				btnDeleteProperty.Enabled = true;

				//zobrazim jen takove parametry, ktere odpovidaji vybranemu parametru
				for (int i = 0; i < selectablePropertySettings.Count; i++)
				{
					// Each settings panel declares the property type it edits. CodebookEdit is
					// assigned before ShowData so the panel can reach this editor while it loads
					// its data.
					if ((int)((IProductSelectablePropertyInterface)selectablePropertySettings[i]).PropertyType == ActualObjectSelectableProperty.Property.Type)
					{
						//pokud vybrany objekt je zobrazitelny panel, pak vykreslim obsah
						((IProductSelectablePropertyInterface)selectablePropertySettings[i]).CodebookEdit = this;
						((IProductSelectablePropertyInterface)selectablePropertySettings[i]).ShowData();
						selectablePropertySettings[i].BackColor = System.Drawing.Color.Transparent;
						selectablePropertySettings[i].Visible = true;
					}
					else
						selectablePropertySettings[i].Visible = false;
				}
			}
			catch(System.Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
		}

		/// <summary>
		/// Runs whenever the list selection moves, including the moves caused by rebuilding the
		/// list.
		/// </summary>
		private void lbSelectableParameters_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				ShowSelectedProductSelectableProperty();
			}
			catch(Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Removes the selected property from the product by its Property, marks the data as
		/// changed and rebuilds the list, which then selects the first remaining row.
		/// </summary>
		private void btnDeleteProperty_Click(object sender, System.EventArgs e)
		{
			try
			{
				//jsou data pro zpracovani?
				if (lbSelectableParameters.SelectedItem == null)
					return;
				ActualItemObject.RemoveSelectableProperty(((ProductPropertyRefinement)lbSelectableParameters.SelectedItem).Property);
				DataChanged();
				ShowProductSelectableParameters();
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Opens the property codebook for selection and adds each chosen property as a selectable
		/// property of the product.
		/// </summary>
		private void btnAddProperty_Click(object sender, System.EventArgs e)
		{
			try
			{
				List<BaseBusinessObject> selProps = CodebookHelper.ShowCodebookForSelection(true,
					new PropertiesCodebook(), infrastructure, null);
				//jsou nejake polozky pro zpracovani?
				if (selProps.Count > 0)
				{
					Cursor.Current = Cursors.WaitCursor;
					//pro kazdou vybranou vlastnost zkusim pridat novy produktovy parametr, osetrim pokus o znovu pridani parametru
					for (int i = 0; i < selProps.Count; i++)
					{
						try
						{
							//pokud se jedna o parametr u nehoz je povoldno vice hodnot, pak
							//hned na zacatku k nemu pridam vsehny jeho vlastnosti 
							ProductPropertyRefinement rfnmt = ActualItemObject.AddNewSelectableProperty((Property)selProps[i]);
							if (rfnmt.Property.Type == 7)
							{
								for (int j = 0; j < rfnmt.Property.PropertyTextValues.Count; j++)
								{
									rfnmt.AddProductPropertyTextValueRefinement(rfnmt.Property.PropertyTextValues[j]);
								}
							}
						}
						catch (EPropertyRefinementExists)
						{
							// A property the product already has raises EPropertyRefinementExists.
							// That property gets a warning naming its TextID, and the loop moves
							// on to the next one.
							Property actualProperty = (Property)selProps[i];
							StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(867), string.Format
								(infrastructure.LanguageManager.GetString(866), actualProperty.ISObject.TextID),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}

					DataChanged();
					ShowProductSelectableParameters();
				}
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
			finally
			{
				// The cursor is reset here, so it returns to normal even when nothing was selected
				// or an error was logged.
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		#region === Assemblies ===

		/// <summary>
		/// Every splitter movement writes all six panel sizes into the module's SQL configuration
		/// section, not only the size of the splitter that moved.
		/// </summary>
		private void SplittersMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			try
			{
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "SelectablePropertiesVerticalSplitter", pnlSelectableProps.Width);
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "SelectablePropertiesHorizontalSplitter", pnlPropertyInfo.Height);
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "PropertiesVerticalSplitter", pnlParams.Width);
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "PropertiesHorizontalSplitter", pnlParamInfo.Height);
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "AssemblyHorizontalSplitter", pnlAssProps.Height);
				infrastructure.SQLConfig.WriteValue(InstanceInfo.GetSQLConfigModuleSectionName(), "AssemblyVerticalSplitter", pnlAss.Width);
			}
			catch (Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		/// <summary>
		/// Rebuilds the assembly list in comparer order through assemblyIndexes, just as the
		/// property list uses SelParameterIndexes. The optional argument picks the row to select:
		/// ShowProductAssemblies() selects row 0, and ShowProductAssemblies(2) selects row 2.
		/// </summary>
		private void ShowProductAssemblies(params int[] newSelectedIndex)
		{
			lbAssemblies.BeginUpdate();
			try
			{
				lbAssemblies.Items.Clear();
				assemblyIndexes.Clear();

				//prvne si budu pamatovat serazene indexy produktu, protoze u produktu nemuzu menit searazeni
				//- treba kdybych produkt chtel zobrazit podle asortiomentu
				//kvuli abecednimu serazeni chci, aby byla zobrazena podle je abecedy
				for (int i = 0; i < ActualItemObject.ComponentGroupForProducts.Count; i++)
					assemblyIndexes.Add(i);
				ProductAssembliesComparer comparer = new ProductAssembliesComparer();
				comparer.ActualProduct = ActualItemObject;
				assemblyIndexes.Sort(comparer);

				//naplnim listbox serazenymi asemblays
				for (int i = 0; i < ActualItemObject.ComponentGroupForProducts.Count; i++)
					lbAssemblies.Items.Add(ActualItemObject.ComponentGroupForProducts[assemblyIndexes[i]].ComponentGroup);

				//vyberu prvni polozku, pokud existuje
				if (lbAssemblies.Items.Count > 0)
				{
					if (newSelectedIndex.Length == 0)
						lbAssemblies.SelectedIndex = 0;
					else
						lbAssemblies.SelectedIndex = newSelectedIndex[0];
				}

				// Button states depend on both the item count and the selection, so they are
				// recomputed after each rebuild.
				UpdateAssButtonsState();
			}
			catch (Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
			finally
			{
				lbAssemblies.EndUpdate();
			}
		}

		/// <summary>
		/// Shows the selected component group: its name, the checked list of the group's products,
		/// its default amount and its choice settings. The flag set here makes nested calls and
		/// lbProducts_ItemCheck return at once while the product list is being refilled.
		/// </summary>
		private void ShowActualAssemblyInfo()
		{
			if (disableAssemblyEvents)
				return;

			disableAssemblyEvents = true;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				if (lbAssemblies.SelectedItem == null)
				{
					lblAssemblyInfo.Visible = false;
					lblAssemblyName.Text = string.Empty;
				}
				else
				{
					lblAssemblyInfo.Visible = true;
					//zobrazim jmeno skupiny komponent
					if (((ComponentGroup)lbAssemblies.SelectedItem).LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()) != null)
						lblAssemblyName.Text = ((ComponentGroup)lbAssemblies.SelectedItem).LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Name;
					else
						lblAssemblyName.Text = ((ComponentGroup)lbAssemblies.SelectedItem).ISObject.TextID;

					// Row positions in lbAssemblies are translated into collection positions
					// through assemblyIndexes.
					ComponentGroupForProduct actCompGrpProd = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];

					//naplnim komponenty
					lbProducts.BeginUpdate();

					try
					{
						lbProducts.Items.Clear();

						String productName = string.Empty;
						bool isOn = false;

						int maxWidth = 0;
						int curWidth = 0;

						// Text is measured on the list's own window handle so the widths match its
						// font; the Graphics object is disposed in the finally below.
						Graphics graph = Graphics.FromHwnd(lbProducts.Handle);
						try
						{
							//poku uz mam nejaky produkt prirazeny, musim si zapamatovat nejdelsi sirku
							//protoze pri pridani polozke se musi tak vymaluje bez scrollbaru
							for (int i = 0; i < actCompGrpProd.ComponentGroup.ComponentInComponentGroups.Count; i++)
							{

								if (((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.ComponentInComponentGroups[i]).Product.ProductBase.GetLangAttrs(tbLangAttrs.GetSelectedLanguageID()) != null)
									productName = ((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.ComponentInComponentGroups[i]).Product.ProductBase.GetLangAttrs(tbLangAttrs.GetSelectedLanguageID()).Name;
								else
									productName = ((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.ComponentInComponentGroups[i]).Product.ISObject.TextID;

								// A product is checked when its primary key appears among the
								// group's ComponentForProductCompGroups for this product.
								isOn = false;
								for (int j = 0; j < actCompGrpProd.ComponentForProductCompGroups.Count; j++)
								{
									if (((ComponentForProductCompGroup)actCompGrpProd.ComponentForProductCompGroups[j]).Product.PrimaryKey ==
										((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.ComponentInComponentGroups[i]).Product.PrimaryKey)
									{
										isOn = true;
										break;
									}
								}
								lbProducts.Items.Add(string.Format("{0}\t{1}", ((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.
									ComponentInComponentGroups[i]).Product.CatalogueNumber, productName), isOn);
								// Only the catalogue number is measured. The widest value is cast
								// to int and kept in lbProducts.Tag, and Tag is not touched when
								// the group has no components.
								curWidth = (int)graph.MeasureString(((ComponentInComponentGroup)actCompGrpProd.ComponentGroup.ComponentInComponentGroups[i]).Product.CatalogueNumber,
									lbProducts.Font).Width;
								if (curWidth > maxWidth)
								{
									maxWidth = curWidth;
									lbProducts.Tag = maxWidth;
								}
							}
						}
						finally
						{
							if (graph != null)
								graph.Dispose();
						}
					}
					finally
					{
						lbProducts.EndUpdate();
					}

					//zvyraznim default komponentu
					lbProducts.HighlightedItem = GetDefaultComponentGroupIndex();

					//nastavim deafult mnozstvi
					if ((actCompGrpProd.DefaultAmount == int.MinValue) || (actCompGrpProd.DefaultAmount <= 0))
						actCompGrpProd.DefaultAmount = 1;
					leDefaultAmount.Value =actCompGrpProd.DefaultAmount;
					//dostupne nastaveni pro 1 komponentu ve skupine
					if (ActualItemObject.Type == 1)//hodnota OneComponentGroupProduct
					{
						pnlAssProps.Visible = false;
						cbCanChooseDifferentAmountThanDefault.Enabled = false;
						cbCanChooseDifferentAmountThanDefault.Checked = false;

						cbCanChooseMoreParts.Enabled = false;
						cbCanChooseMoreParts.Checked = false;

						chbRequired.Enabled = false;
						chbRequired.Checked = false;

						cbChoosingType.Enabled = false;
						// The combo box index and ChoosingMethod use the same numbering, so the
						// value is cast directly into SelectedIndex.
						cbChoosingType.SelectedIndex = (int) actCompGrpProd.ChoosingMethod;
					}
					else
					{
						//nastavim dostupna nastaveni
						pnlAssProps.Visible = true;

						chbRequired.Enabled = true;
						cbCanChooseMoreParts.Enabled = true;
						cbCanChooseDifferentAmountThanDefault.Enabled = true;
						cbChoosingType.Enabled = true;

						//nastavim cbCanChooseDifferentAmountThanDefault na
						cbCanChooseDifferentAmountThanDefault.Checked = actCompGrpProd.CanChooseDifferentAmountThanDefault;

						//nastavim cbCanChooseMoreParts
						cbCanChooseMoreParts.Checked = actCompGrpProd.CanChooseMoreParts;

						//nastavim chbRequired
						chbRequired.Checked = !actCompGrpProd.Required;

						//nastavim cbChoosingType
						cbChoosingType.SelectedIndex =  (int)actCompGrpProd.ChoosingMethod;
					}

					ShowProductInfo();
				}
				UpdateAssButtonsState();
			}
			catch (Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			// The flag is cleared only after the catch, which swallows every exception, so it is
			// always reset.
			disableAssemblyEvents = false;

			//pripadne vyberu prvni produkt
			if ((lbProducts.Items.Count > 0) && (lbProducts.SelectedIndex < 0))
				lbProducts.SelectedIndex = 0;
		}

		/// <summary>
		/// Owner-draws one assembly row: a 16x16 icon at the left edge, then the localized name
		/// starting 20 px in. For example, a row 200 px wide gets a 180 px text rectangle, trimmed
		/// with an ellipsis and never wrapped.
		/// </summary>
		private void lbAssemblies_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			SolidBrush brushOfText = null;
			StringFormat strFormat = null;
			string assemblyName;
			try
			{
				e.DrawBackground();
				// For an empty list the handler is called with index -1; only the background is
				// painted.
				if (e.Index == ListBox.NoMatches)
					//V polozce je -1 v zadny radek neni zadano
					return;

				e.Graphics.DrawImage(Properties.Resources.kostka, e.Bounds.X, e.Bounds.Y, 16, 16);
				assemblyName = string.Empty;
				try
				{
					// If the name lookup throws (for instance, no attribute for the selected
					// language), the group's TextID is drawn instead.
					assemblyName = (((ListBox)sender).Items[e.Index] as ComponentGroup).LanguageDependant.GetLangAttr(tbLangAttrs.GetSelectedLanguage()).Name;
				}
				catch
				{
					assemblyName = ((ComponentGroup)((ListBox)sender).Items[e.Index]).ISObject.TextID;
				}

				strFormat = new StringFormat();
				strFormat.Trimming = StringTrimming.EllipsisCharacter;
				strFormat.LineAlignment = StringAlignment.Center;
				strFormat.Alignment = StringAlignment.Near;//na zacatek radku
				strFormat.FormatFlags = StringFormatFlags.NoWrap;
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					//Pokud je polozka vybrana, pak ji vypisju barvou. HighlightText(Barva pisma pri zvolenem radku v seznamu pole pro vyber
					brushOfText = new SolidBrush(SystemColors.HighlightText);
				else
					//Jinak ji vypisju normalni barvou. ColItemText
					brushOfText = new SolidBrush(SystemColors.ControlText);

				e.Graphics.DrawString(
					//Text,kterej budu vypisovat
					assemblyName,
					//fonr lisboxu
					((ListBox)sender).Font,
					//Barva pozadi
					brushOfText,
					//Kam to dam...rectangle
					new RectangleF(e.Bounds.X + 20,
					e.Bounds.Y,
					e.Bounds.Width - 20,
					e.Bounds.Height),
					strFormat);
			}
			catch (System.Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
			finally
			{
				// The brush and the format are created per row and disposed here even when drawing
				// fails.
				if (brushOfText != null)
					brushOfText.Dispose();
				if (strFormat != null)
					strFormat.Dispose();
			}
		}

		/// <summary>
		/// Adds the component groups picked in the codebook to the product and renumbers every
		/// group's GroupOrdering in steps of TAB_OWNFILES.
		/// </summary>
		private void btnAddAssembly_Click(object sender, System.EventArgs e)
		{
			List<BaseBusinessObject> selAss;
			int i;
			ComponentGroupForProduct componentGroupForProduct;
			Exception ex;
			try
			{
				selAss = CodebookHelper.ShowCodebookForSelection(
					true, new ComponentGroupsCodebook(), infrastructure, null);
				//jsou nejake polozky pro zpracovani?
				if (selAss.Count > 0)
				{
					Cursor.Current = Cursors.WaitCursor;
					try
					{
						for (i = 0; i < selAss.Count; i++)
						{
							componentGroupForProduct = ActualItemObject.AddComponentGroup((ComponentGroup)selAss[i]);
							//nastavim jeho GroupOrder na nejvyssi cislo
							//nebo mu nastavim hodnotu 0, pokud je v tabulce pouze 1 skupina
							componentGroupForProduct.GroupOrdering = ActualItemObject.ComponentGroupForProducts.Count * TAB_OWNFILES;
							//pridam pro tuto skupinu index
							assemblyIndexes.Add(ActualItemObject.ComponentGroupForProducts.Count - 1);
						}

						// Renumbers by display position. For example, with assemblyIndexes [1,0]
						// and one new group, the list becomes [1,0,2] and collection items 1, 0
						// and 2 receive 0, TAB_OWNFILES and 2*TAB_OWNFILES.
						for (i = 0; i < ActualItemObject.ComponentGroupForProducts.Count; i++)
						{
							ActualItemObject.ComponentGroupForProducts[assemblyIndexes[i]].GroupOrdering = i * TAB_OWNFILES;
						}
						DataChanged();
						ShowProductAssemblies();
					}
					catch (Exception innerException)
					{
						ex = innerException;
						ProtocolSender.Instance.LogException(ex, infrastructure);
					}
					finally
					{
						Cursor.Current = Cursors.Default;
					}
				}
			}
			catch (Exception outerException)
			{
				ex = outerException;
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		private void lbAssemblies_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowActualAssemblyInfo();
		}

		/// <summary>
		/// Turns a check-state change in the product list into adding or removing a component in
		/// the selected group. Nothing happens while disableAssemblyEvents is set by a rebuild.
		/// </summary>
		private void lbProducts_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			ComponentGroupForProduct actualComponentGroupForProduct;
			ComponentForProductCompGroup actualComponentForProductCompGroup;
			int componentProductkey;
			int oldProductKeyIndex;
			int i;
			if (disableAssemblyEvents)
				return;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				actualComponentGroupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];

				//zgruji podle stavu checkboxu prirazeni nebo odebrani produktu
				if (e.NewValue == CheckState.Checked)
				{
					//pridani parents componentu do skupiny, hned je muzu pridat k produktu
					//pokud se i meni produkt, pak pred prirazenim komponenty musim pomazat dosavadni seznam pripouste i komponent

					if (ActualItemObject.Type == 2) //tzn. produkt je no mult comp group product
					{
						// For product type 2, several components may stay checked, so the new one
						// is simply added.
						actualComponentGroupForProduct.AddNewComponent(((ComponentInComponentGroupCollection)actualComponentGroupForProduct.ComponentGroup.
							ComponentInComponentGroups)[e.Index].Product);
					}
					else
					{
						// For other product types the group holds a single component. The previous
						// ones are cleared, the new one becomes the default, and the list is
						// redrawn so that only it stays checked.
						actualComponentGroupForProduct.ComponentForProductCompGroups.ClearItems();
						actualComponentGroupForProduct.AddNewComponent(((ComponentInComponentGroupCollection)actualComponentGroupForProduct.ComponentGroup.
							ComponentInComponentGroups)[e.Index].Product);

						SetDefaultProduct(e.Index);
						ShowActualAssemblyInfo();
					}
				}
				else
				{
					//najit, jestli je polozka vybrana jako ComponentForProductCompGroup, pokud ano odebrat
					actualComponentForProductCompGroup = GetComponentForProductCompGroup(e.Index);
					// The default component cannot be unchecked: after the warning, setting
					// NewValue back to Checked cancels the change.
					if ((actualComponentForProductCompGroup != null) && (actualComponentForProductCompGroup.IsDefault))
					{
						StandardHTMLDialog.Show(infrastructure.LanguageManager.GetString(920), InstanceInfo.Infrastructure.LanguageManager.
							GetString(919), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						e.NewValue = CheckState.Checked;
					}
					else
					{
						//najdu index produktu k odebrani
						componentProductkey = ((ComponentInComponentGroup)actualComponentGroupForProduct.ComponentGroup.ComponentInComponentGroups[e.Index]).Product.PrimaryKey;
						// The matching assignment is found by the product's primary key, because
						// positions in the group and in the assignment list differ.
						oldProductKeyIndex = -1;
						for (i = 0; i < actualComponentGroupForProduct.ComponentForProductCompGroups.Count; i++)
						{
							if (((ComponentForProductCompGroup)actualComponentGroupForProduct.ComponentForProductCompGroups[i]).Product.PrimaryKey == componentProductkey)
							{
								oldProductKeyIndex = i;
								break;
							}
						}

						//odeberu prirazeni
						if (oldProductKeyIndex >= 0)
							actualComponentGroupForProduct.ComponentForProductCompGroups.Remove(oldProductKeyIndex);
					}

					DataChanged();//Data se zmenila
					ShowProductInfo();
				}
			}
			catch (System.Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			//lbproduct musi byt sekectIndexem tam ² kam je zmena zvrala
			lbProducts.SelectedIndex = e.Index;
			lbProducts_SelectedIndexChanged(sender, e);
		}

		private void btnAssUp_Click(object sender, System.EventArgs e)
		{
			MoveSelectedAssemblyUp();
		}

		private void btnAssDown_Click(object sender, System.EventArgs e)
		{
			MoveSelectedAssemblyDown();
		}

		/// <summary>
		/// Swaps GroupOrdering with the group shown one row above, then rebuilds the list and
		/// selects the row at the neighbour's position. It relies on btnAssUp being disabled on row
		/// 0; otherwise index -1 throws and the error is logged.
		/// </summary>
		private void MoveSelectedAssemblyUp()
		{
			try
			{
				//upravim jejich pole groupOrdering, (tim se mi vyhodi indexy) a provedu refresh
				int tempGroupOrdering = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]].GroupOrdering;
				ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]].GroupOrdering  =
					ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex - 1]].GroupOrdering;
				ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex - 1]].GroupOrdering = tempGroupOrdering;

				DataChanged();
				ShowProductAssemblies(lbAssemblies.SelectedIndex - 1);
			}
			catch (System.Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
		}

		/// <summary>
		/// Mirror of MoveSelectedAssemblyUp that swaps with the row below; it relies on btnAssDown
		/// being disabled on the last row.
		/// </summary>
		private void MoveSelectedAssemblyDown()
		{
			try
			{
				//upravim jejich pole groupOrdering, (tim se mi vyhodi indexy) a provedu refresh
				int tempGroupOrdering = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]].GroupOrdering;
				ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]].GroupOrdering =
					ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex + 1]].GroupOrdering;
				ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex + 1]].GroupOrdering = tempGroupOrdering;

				DataChanged();
				ShowProductAssemblies(lbAssemblies.SelectedIndex + 1);
			}
			catch (System.Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
		}

		/// <summary>
		/// Enables delete when a row is selected, up from row 1 onward and down up to the
		/// second-to-last row. For example, with three rows and row 2 selected, up is enabled and
		/// down is disabled (2 &lt;= 1 is false).
		/// </summary>
		private void UpdateAssButtonsState()
		{
			try
			{
				btnDeleteAssembly.Enabled = (lbAssemblies.Items.Count > 0) && (lbAssemblies.SelectedIndex >= 0);
				btnAssUp.Enabled = (lbAssemblies.Items.Count > 1) && (lbAssemblies.SelectedIndex >= 1);
				btnAssDown.Enabled = (lbAssemblies.Items.Count > 1) && (lbAssemblies.SelectedIndex <= lbAssemblies.Items.Count - 2);

				// The group settings area is visible only when a group is selected.
				pnlAssArea.Visible = btnDeleteAssembly.Enabled;
			}
			catch (System.Exception e)
			{
				ProtocolSender.Instance.LogException(e, infrastructure);
			}
		}

		/// <summary>
		/// Stores the combo box index directly as the selected group's ChoosingMethod, using the
		/// same numbering that ShowActualAssemblyInfo reads back.
		/// </summary>
		private void cbChoosingType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				//ulozim zmenu
				ComponentGroupForProduct actualComponentGroupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
				actualComponentGroupForProduct.ChoosingMethod = (short)cbChoosingType.SelectedIndex;
				DataChanged();
			}
			catch (System.Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}

		//nastavi default amount
		private void leDefaultAmount_OnValueChanged(object sender, System.EventArgs e)
		{
			try
			{
				//kontrola default amount na minimum
				if ((leDefaultAmount.Value == int.MinValue) || (leDefaultAmount.Value <= 0))
					leDefaultAmount.Value = 1;
				//ulozim zmenu
				ComponentGroupForProduct actualComponentGroupForProduct = ActualItemObject.ComponentGroupForProducts[assemblyIndexes[lbAssemblies.SelectedIndex]];
				actualComponentGroupForProduct.DefaultAmount = leDefaultAmount.Value;
				DataChanged();
			}
			catch (System.Exception ex)
			{
				ProtocolSender.Instance.LogException(ex, infrastructure);
			}
		}
		#endregion
	}
}
