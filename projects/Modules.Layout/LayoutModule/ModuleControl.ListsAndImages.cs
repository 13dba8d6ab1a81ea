/*
 * Part of a user control that owner-draws a skin list and an image list, and fills the
 * template-set and schema combo boxes for the selected skin. Each skin's Tag holds a boxed int
 * that picks its icon from ilImages; the value 2 also gets a bold, pink-backed row and disables
 * the set-default button. Changing the template set assigns it to the selected skin and rebuilds
 * the schema combo, where each schema's Tag records whether it belongs to that template set.
 * LoadImages wraps every image identifier in a holder whose SQL file is resolved through a cache
 * lookup that reloads once on a miss. The image list's DrawItem handler then hands the thumbnail
 * area to DrawImage.
 */
namespace Quaretix.ValleTra.Designer.Modules.LayoutModule
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Quaretix.ValleTra.BusinessLayer;
	using Quaretix.ValleTra.Designer.GUI.Dialogs;
	using Quaretix.ValleTra.Designer.GUI.Components;
	using Quaretix.ValleTra.Designer.Modules;
	using Quaretix.ValleTra.LayoutModule;
	using Quaretix.ValleTra.Designer.SQLFS;
	using Image = System.Drawing.Image;

	public partial class ModuleControl : UserControl
	{		
		#region overriden UI methods

		/// <summary>
		/// The skin's Tag is unboxed as an int both to index ilImages and to test for 2, so every
		/// skin in the list must carry an int Tag. The icon sits at offset (2,1) and the text
		/// starts 20 px in; for a 200 px wide row that gives a text box 180 px wide. Each GDI
		/// object is disposed in its own finally block.
		/// </summary>
		private void lbSkins_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			// An index of -1 comes with an empty or unselected paint request; the background is
			// already drawn, so the row is left blank.
			if (e.Index == -1) return;
			Skin skin = (Skin)lbSkins.Items[e.Index];
			SolidBrush drawBrush = new SolidBrush(((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? SystemColors.HighlightText : ForeColor);
			try
			{
				// The pink fill is applied only to unselected rows, so a selected row keeps the
				// highlight colour painted by DrawBackground.
				if ((int) skin.Tag == 2 && (e.State & DrawItemState.Selected) != DrawItemState.Selected)
				{
					SolidBrush highBrush = new SolidBrush(Color.FromArgb(255, 220, 220));
					try { e.Graphics.FillRectangle(highBrush, e.Bounds); } finally { if (highBrush != null) highBrush.Dispose(); }
				}
				e.Graphics.DrawImage(ilImages.Images[(int) skin.Tag], e.Bounds.X+2, e.Bounds.Y+1);
				StringFormat sf = new StringFormat();
				try
				{
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					sf.FormatFlags = StringFormatFlags.NoWrap;
					sf.Trimming = StringTrimming.EllipsisCharacter;
					// NoWrap with EllipsisCharacter keeps long skin names on one line and cuts
					// them with "..." at the right edge.
					Rectangle strRect = new Rectangle(e.Bounds.X+20, e.Bounds.Y, e.Bounds.Width-20, e.Bounds.Height);
					Font drawFont = new Font(Font, (((int)skin.Tag) == 2) ? FontStyle.Bold : FontStyle.Regular);
					try
					{
						e.Graphics.DrawString(skin.ISObject.TextID, drawFont, drawBrush, strRect, sf);
					}
					finally { if (drawFont != null) drawFont.Dispose(); }
				}
				finally { if (sf != null) sf.Dispose(); }
			}
			finally { if (drawBrush != null) drawBrush.Dispose(); }
			// The focus rectangle is drawn last so that it lies over the text and icon.
			e.DrawFocusRectangle();
		}
		#endregion

		#region Formatting ComboBoxes
		/// <summary>
		/// Enabled only when a skin is selected and its Tag is not 2; because it reads Tag, it
		/// gives a correct result only after the tags have been assigned.
		/// </summary>
		void UpdateSetDefaultUsageCondidionButton()
		{
			tsbSetDefaultSkin.Enabled = lbSkins.SelectedIndex >= 0 && (int)((Skin)lbSkins.Items[lbSkins.SelectedIndex]).Tag != 2;
		}

		#region Skin
		private void tsbSetDefaultSkin_Click(object sender, EventArgs e)
		{
			SetDefaultSkinUsageCondition();
		}
		/// <summary>
		/// Makes the selected skin the profile's default. It removes the first default usage
		/// condition, saves, adds a new default condition for the selected skin and saves again,
		/// then recomputes every skin's Tag. The wait cursor is restored in finally even if a save
		/// throws.
		/// </summary>
		private void SetDefaultSkinUsageCondition()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				InstanceInfo.Infrastructure.BusinessCore.ActiveProfile = (ISObjectBase)profiles[cbProfiles.SelectedIndex];
				InstanceInfo.Infrastructure.BusinessCore.ActiveSkin = (ISObjectBase)lbSkins.SelectedItem;
				SkinUsageConditionCollection suc = ((Profile) profiles[cbProfiles.SelectedIndex]).AllSkinUsageConditions;
				// Only the first default condition found is deleted; the loop stops at it.
				for (int i = 0; i <= suc.Count - 1; i ++)
				{
					if (suc[i].IsDefault)
					{
						((Profile) profiles[cbProfiles.SelectedIndex]).DeleteSkinUsageCondition(suc[i] as SkinUsageCondition);
						((Profile) profiles[cbProfiles.SelectedIndex]).Save(false);
						break;
					}
				}
				// PrepareForUpdate is called before any property of the new condition is set.
				SkinUsageCondition suct = layoutModule.CreateSkinUsageCondition();
				suct.PrepareForUpdate();
				suct.IsDefault = true;
				suct.Profile = (Profile) profiles[cbProfiles.SelectedIndex];
				suct.Skin = (Skin) lbSkins.SelectedItem;
				((Profile) profiles[cbProfiles.SelectedIndex]).AddNewSkinUsageCondition(suct);
				((Profile) profiles[cbProfiles.SelectedIndex]).Save();

				// wasFound becomes true if SetSkinTag returns true for at least one skin;
				// otherwise the first skin is made the default. Note that suc is the collection
				// read before the delete and add above.
				bool wasFound = false;
				for (int i = 0; i < lbSkins.Items.Count; i ++)
				{
					(lbSkins.Items[i] as Skin).Tag = null;
					if (SetSkinTag(lbSkins.Items[i] as Skin, suc)) wasFound = true;
				}
				if (!wasFound) SetFirstSkinAsDefault();
				// Repainting makes DrawItem show the new tags.
				lbSkins.Refresh();
			}
			finally { Cursor.Current = Cursors.Default; }
		}
		#endregion

		#region Listboxes fill methods
		public void DataChange()
		{
			btnSave.Enabled = true; 
		}
		/// <summary>
		/// A schema whose primary key equals the selected skin's DefaultSchema key is shown with
		/// the localized default-value text, after three spaces. With no skin selected, only the
		/// TextID is shown.
		/// </summary>
		private void cbSchemata_Format(object sender, ListControlConvertEventArgs e)
		{
			if (lbSkins.SelectedItem == null || ((Schema) e.ListItem).PrimaryKey != ((Skin) lbSkins.SelectedItem).DefaultSchema.PrimaryKey)
				e.Value = ((Schema) e.ListItem).ISObject.TextID;
			else
				e.Value = ((Schema) e.ListItem).ISObject.TextID + @"   " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DefaultValue);
		}
		/// <summary>
		/// BeginUpdate/EndUpdate suppress repaints during the refill. Choosing index 0 when any
		/// sets exist raises the combo's SelectedIndexChanged event.
		/// </summary>
		private void ShowTemplateSets()
		{
			cbTemplateSets.BeginUpdate();
			try
			{
				cbTemplateSets.Items.Clear();
				TemplateSetCollection tsc = layoutModule.GetTemplateSets();
				for (int i = 0; i <= tsc.Count - 1; i ++)
					cbTemplateSets.Items.Add(tsc[i]);
				if (cbTemplateSets.Items.Count > 0) cbTemplateSets.SelectedIndex = 0;
			}
			finally { cbTemplateSets.EndUpdate(); }
		}
		/// <summary>
		/// Works like cbSchemata_Format, but it shows the template set's Name and compares against
		/// the skin's DefaultTemplateSet.
		/// </summary>
		private void cbTemplateSets_Format(object sender, ListControlConvertEventArgs e)
		{
			if (lbSkins.SelectedItem == null || ((TemplateSet) e.ListItem).PrimaryKey != ((Skin) lbSkins.SelectedItem).DefaultTemplateSet.PrimaryKey)
				e.Value = ((TemplateSet) e.ListItem).Name;
			else
				e.Value = ((TemplateSet) e.ListItem).Name + @"   " + InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.DefaultValue);
		}

		/// <summary>
		/// The skin is changed and Save enabled only when a skin is selected and disableEvents is
		/// false. The schema list is rebuilt in every case, including while events are disabled.
		/// </summary>
		private void cbTemplateSets_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lbSkins.SelectedItem != null && !disableEvents)
			{
				((Skin) lbSkins.SelectedItem).TemplateSet = (TemplateSet) cbTemplateSets.SelectedItem;
				btnSave.Enabled = true;
			}
			ShowPrefferedSchemata();
		}

		/// <summary>
		/// Lists every schema from layoutModule. Each schema's Tag is 1 when its primary key
		/// appears in the selected template set's Schemata, otherwise 0. cbTemplateSets must have a
		/// selected item here, or the cast and the Schemata access fail.
		/// </summary>
		private void ShowPrefferedSchemata()
		{
			cbSchemata.BeginUpdate();
			try
			{
				cbSchemata.Items.Clear();
				SchemaCollection sc = layoutModule.GetSchemata();
				SchemaForTemplateSetCollection stc = ((TemplateSet) cbTemplateSets.SelectedItem).Schemata;
				for (int i = 0; i <= sc.Count - 1; i ++)
				{
					cbSchemata.Items.Add(sc[i]);
					((Schema) sc[i]).Tag = 0;
					for (int j = 0; j <= stc.Count - 1; j ++)
					{
						if (((Schema) stc[j]).PrimaryKey == ((Schema) sc[i]).PrimaryKey)
						{
							((Schema) sc[i]).Tag = 1;
							break;
						}
					}
				}
				// Falls back to the first schema only when SelectSchema returns false. If the
				// skin's schema is not in the list, nothing is selected after Clear, and
				// import/export stay disabled.
				if (!SelectSchema() && cbSchemata.Items.Count > 0) cbSchemata.SelectedIndex = 0;
				btnImportCss.Enabled = btnExportCss.Enabled = cbSchemata.SelectedIndex >= 0;
			}
			finally { cbSchemata.EndUpdate(); }
		}
		/// <summary>
		/// Returns false only when no skin is selected or the skin has no schema. Otherwise it
		/// returns true, whether or not a matching entry was found.
		/// </summary>
		private bool SelectSchema()
		{
			if (lbSkins.SelectedItem == null || ((Skin) lbSkins.SelectedItem).Schema == null) return false;
			int PK = ((Skin) lbSkins.SelectedItem).Schema.PrimaryKey;
			for (int i = 0; i <= cbSchemata.Items.Count - 1; i ++)
			{
				if (((Schema) cbSchemata.Items[i]).PrimaryKey == PK)
				{
					// Assigning the index only when it differs avoids raising SelectedIndexChanged
					// again for the same item.
					if (cbSchemata.SelectedIndex != i) cbSchemata.SelectedIndex = i;
					break;
				}
			}
			return true;
		}
		/// <summary>
		/// The selected skin's default template set gets image 5; every other set gets image 1.
		/// </summary>
		private void cbTemplateSets_NeedBitmap(object sender, int index, object listItem, ref Image image)
		{
			if (lbSkins.SelectedItem != null && ((TemplateSet) listItem).PrimaryKey == ((Skin) lbSkins.SelectedItem).DefaultTemplateSet.PrimaryKey)
				image = ilImages.Images[5];
			else
				image = ilImages.Images[1];
		}
		/// <summary>
		/// The selected skin's default schema gets image 5. Schemata of the current template set
		/// (Tag 1) get image 1, and the rest get image 0.
		/// </summary>
		private void cbSchemata_NeedBitmap(object sender, int index, object listItem, ref Image image)
		{
			if (lbSkins.SelectedItem != null && ((Schema) listItem).PrimaryKey == ((Skin) lbSkins.SelectedItem).DefaultSchema.PrimaryKey)
				image = ilImages.Images[5];
			else
			{
				if ((int)((Schema) listItem).Tag == 1)
					image = ilImages.Images[1];
				else
					image = ilImages.Images[0];
			}
		}
		#endregion
		#endregion

		#region image_section

        /// <summary>
        /// Does nothing without a selected skin. The picture tab index is mapped to a priority: tab
        /// 0 or any unlisted index gives 1, tab 1 gives 3, tab 2 gives 2, tab 3 gives 4 and tab 4
        /// gives int.MinValue. For example, the second tab (index 1) loads with priority 3.
        /// </summary>
        public void LoadImages()
		{
			if (lbSkins.SelectedItem == null) return;
			InstanceInfo.Infrastructure.BusinessCore.ActiveSkin = (ISObjectBase)lbSkins.SelectedItem;
			lbImages.BeginUpdate();
			try
			{
				lbImages.Items.Clear();
				ImageIdentifierCollection imgs = layoutModule.GetAllImageIdentifiers(); imgs.OrderByPriority = true;
				switch (tsPictureSel.SelectedIndex)
				{
					case 2: imgs.Priority = 2; break;
					case 1: imgs.Priority = 3; break;
					case 3: imgs.Priority = 4; break;
					case 4: imgs.Priority = int.MinValue; break;
					default: imgs.Priority = 1; break;
				}
				for (int i = 0; i <= imgs.Count - 1; i ++)
				{
					ImageListBoxImageHolder imgh = new ImageListBoxImageHolder();
					imgh.ImageIdentifier = imgs[i];
					// A SQL file is looked up only when the identifier has a selected image with a
					// non-empty Guid. Otherwise SqlFile stays null, and DrawImage shows the
					// no-picture state.
					try { if (imgh.ImageIdentifier.SelectedImage != null && imgh.ImageIdentifier.SelectedImage.Guid != string.Empty) imgh.SqlFile = GetSqlFileByImageID(imgh.ImageIdentifier.SelectedImage.Guid); }
					catch (Exception e) { throw e; }
					lbImages.Items.Add(imgh);
				}

				if (lbImages.Items.Count > 0) lbImages.SelectedIndex = 0;
			}
			finally { lbImages.EndUpdate(); }
		}
		/// <summary>
		/// Each row has a 22 px header: a light gradient when unselected, a highlight gradient when
		/// selected, a 16x16 icon and the bold description 23 px in. The rest of the row below the
		/// header goes to DrawImage. A one-pixel line along the row bottom separates the items.
		/// </summary>
		private void lbImages_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0) return;
			ImageListBoxImageHolder imgh = (ImageListBoxImageHolder)lbImages.Items[e.Index];
			int imgHeaderHeight = 22;
			if (e.Index >= 0 && lbImages.Items.Count > 0)
			{
				Rectangle rectHeader = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, imgHeaderHeight);
				// Skips drawing when the header is empty, since LinearGradientBrush cannot be
				// built from a zero-width or zero-height rectangle.
				if (rectHeader.Width > 0 && rectHeader.Height > 0)
				{
					if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
					{
						LinearGradientBrush hdrBrushLow = new LinearGradientBrush(rectHeader, ControlPaint.LightLight(SystemColors.ControlLight), SystemColors.ControlLightLight, 0f);
						try { e.Graphics.FillRectangle(hdrBrushLow, rectHeader); }
						finally { if (hdrBrushLow != null) hdrBrushLow.Dispose(); }
					}
					else
					{
						LinearGradientBrush hdrBrushHigh = new LinearGradientBrush(rectHeader, ControlPaint.Light(SystemColors.Highlight), SystemColors.Highlight, 0f);
						try { e.Graphics.FillRectangle(hdrBrushHigh, rectHeader); }
						finally { if (hdrBrushHigh != null) hdrBrushHigh.Dispose(); }
					}
					e.Graphics.DrawLine(SystemPens.ControlDark, new Point(e.Bounds.X, e.Bounds.Bottom - 1), new Point(e.Bounds.Right, e.Bounds.Bottom - 1));
					StringFormat sf = new StringFormat();
					try
					{
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment = StringAlignment.Center;
						sf.Trimming = StringTrimming.EllipsisCharacter;
						sf.FormatFlags = StringFormatFlags.NoWrap;
						Font fontBold = new Font(lbImages.Font, FontStyle.Bold);
						try
						{
							Rectangle rectHeaderText = new Rectangle(e.Bounds.X + 23, e.Bounds.Y, e.Bounds.Width - 10, imgHeaderHeight);
							e.Graphics.DrawImage(Properties.Resources.kostka, e.Bounds.X + 5, e.Bounds.Y + 3, 16, 16);
							e.Graphics.DrawString(imgh.ImageIdentifier.Description, fontBold, ((e.State & DrawItemState.Selected) != DrawItemState.Selected) ? SystemBrushes.ControlText : SystemBrushes.HighlightText, rectHeaderText, sf);
						}
						finally { if (fontBold != null) fontBold.Dispose(); }
					}
					finally { if (sf != null) sf.Dispose(); }

					Rectangle rectImage = new Rectangle(e.Bounds.X, e.Bounds.Y + imgHeaderHeight, e.Bounds.Width, e.Bounds.Height - imgHeaderHeight);
					// A stored thumbnail is turned into an Image for this paint only and disposed
					// afterwards; without one, DrawImage gets null.
					if (imgh.SqlFile != null && imgh.SqlFile.IsThumbnailAssigned())
					{
						Image thumb = imgh.SqlFile.GetThumbnailAsImage();
						try { DrawImage(e, imgh.SqlFile, rectImage, thumb); }
						finally { if (thumb != null) thumb.Dispose(); }
					}
					else DrawImage(e, imgh.SqlFile, rectImage, null);
				}
			}
		}
		/// <summary>
		/// Draws a 96x76 rounded frame (radius 8) with a vertical gradient, then one of three
		/// layouts. A file with data and an image gets the centred image plus name, description,
		/// optional size and path. A file with data but no image gets the text only. No file, or a
		/// file without data, gets none48 and the localized no-picture text. The text lines start
		/// THUMBNAIL_WIDTH + 30 px right of the bounds and are 20 px apart.
		/// </summary>
		private void DrawImage(DrawItemEventArgs e, SQLFile file, Rectangle bounds, Image image)
		{
			Rectangle rect = new Rectangle(bounds.X + 5, bounds.Y + 7, 96, 76);
			// The globe48 resource stands in for a missing thumbnail only when the file has data.
			if (image == null && file != null && file.DataAssigned) image = Properties.Resources.globe48;
			Pen p = new Pen(Color.Gray);
			try
			{
				LinearGradientBrush b = new LinearGradientBrush(rect, SystemColors.ControlLightLight, SystemColors.ControlLight, 90);
				try
				{
					GUI.Components.GraphicUtils.DrawRoundRectangle(e.Graphics, p, b, rect.X, rect.Y, rect.Width, rect.Height, 8);
					if (file != null && file.DataAssigned)
					{
						if (image != null)
						{
							// The image is centred in the thumbnail area, which starts at (13,15).
							// For example, an image 10 px narrower than THUMBNAIL_WIDTH starts 5
							// px right of bounds.X + 13.
							int start_x = bounds.X + 13 + (THUMBNAIL_WIDTH - image.Width) / 2, start_y = bounds.Y + 15 + (THUMBNAIL_HEIGHT - image.Height) / 2;
							e.Graphics.DrawImage(image, start_x, start_y, image.Width, image.Height);
							StringFormat sf = new StringFormat(StringFormatFlags.NoWrap); sf.Trimming = StringTrimming.EllipsisCharacter;
							rect = new Rectangle(bounds.X + THUMBNAIL_WIDTH + 30, bounds.Y + 7, bounds.Width - THUMBNAIL_WIDTH - 40, 30);
							Font df = new Font(this.Font, FontStyle.Bold);
							SolidBrush dr = new SolidBrush(((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? SystemColors.HighlightText : SystemColors.ControlText);
							e.Graphics.DrawString(file.OriginalFileName, df, dr, rect, sf);
							rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							e.Graphics.DrawString(file.FileDescription, Font, dr, rect, sf);
							rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							// The size line is written, and the next line moved down, only when
							// both dimensions are positive. strSizeFormat receives width, height
							// and the size string as arguments 0, 1 and 2.
							if (file.DataWidth > 0 && file.DataHeight > 0)
							{
								e.Graphics.DrawString(string.Format(strSizeFormat, file.DataWidth, file.DataHeight, file.GetFileSizeString()), Font, dr, rect, sf);
								rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							}
							e.Graphics.DrawString(file.OriginalPath, Font, dr, rect, sf);
							df.Dispose(); dr.Dispose();
							image.Dispose();
						}
						else
						{
							StringFormat sf = new StringFormat(StringFormatFlags.NoWrap); sf.Trimming = StringTrimming.EllipsisCharacter;
							rect = new Rectangle(bounds.X + THUMBNAIL_WIDTH + 30, bounds.Y + 7, bounds.Width - THUMBNAIL_WIDTH - 40, 30);
							Font df = new Font(this.Font, FontStyle.Bold);
							SolidBrush dr = new SolidBrush(((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? SystemColors.HighlightText : SystemColors.ControlText);
							e.Graphics.DrawString(file.OriginalFileName, df, dr, rect, sf);
							rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							e.Graphics.DrawString(file.FileDescription, Font, dr, rect, sf);
							rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							if (file.DataWidth > 0 && file.DataHeight > 0)
							{
								e.Graphics.DrawString(string.Format(strSizeFormat, file.DataWidth, file.DataHeight, file.GetFileSizeString()), Font, dr, rect, sf);
								rect = new Rectangle(rect.X, rect.Y + 20, rect.Width, rect.Height);
							}
							df.Dispose(); dr.Dispose();
						}
					}
					else
					{
						// This branch covers both a null file and a file with no data assigned.
						image = Properties.Resources.none48;
						int start_x = bounds.X + 13 + (THUMBNAIL_WIDTH - image.Width) / 2, start_y = bounds.Y + 15 + (THUMBNAIL_HEIGHT - image.Height) / 2;
						e.Graphics.DrawImage(image, start_x, start_y, image.Width, image.Height);
						StringFormat sf = new StringFormat(StringFormatFlags.NoWrap); sf.Trimming = StringTrimming.EllipsisCharacter;
						rect = new Rectangle(bounds.X + THUMBNAIL_WIDTH + 30, bounds.Y + 7, bounds.Width - THUMBNAIL_WIDTH - 40, 30);
						Font df = new Font(this.Font, FontStyle.Bold);
						SolidBrush dr = new SolidBrush(((e.State & DrawItemState.Selected) == DrawItemState.Selected) ? SystemColors.HighlightText : SystemColors.ControlText);
						e.Graphics.DrawString(InstanceInfo.Infrastructure.LanguageManager.GetString(StringId.NoPicture), df, dr, rect, sf);
						df.Dispose(); dr.Dispose();
						image.Dispose();
					}
				}
				finally { if (b != null) b.Dispose(); }
			}
			finally { if (p != null) p.Dispose(); }
		}
		/// <summary>
		/// Loads the images, then looks up the file. On a miss it clears imagesLoaded, calls
		/// LoadImagesFromDatabase again and retries once. The result can still be null if the
		/// second lookup also fails.
		/// </summary>
		private SQLFile GetSqlFileByImageID(string imageID)
		{
			LoadImagesFromDatabase();
			SQLFile file = sqlFileSystem.GetFileByID(imageID);
			if (file == null)
			{
				imagesLoaded = false;
				LoadImagesFromDatabase();
				file = sqlFileSystem.GetFileByID(imageID);
			}
			return file;
		}

		/// <summary>
		/// Both panels are invalidated so they repaint at their new sizes after the splitter moves.
		/// </summary>
		private void splitter2_SplitterMoved(object sender, SplitterEventArgs e)
		{
			pnlImageContainer.Invalidate(); spImageSplitter.Invalidate();
		}
		/// <summary>
		/// Linear search by IDImageIdentifier that skips null entries. It returns the first
		/// matching index, or -1 when there is none.
		/// </summary>
		private int FindImageIdentifier(Quaretix.ValleTra.LayoutModule.ImageIdentifier img)
		{
			for (int i = 0; i < lbImages.Items.Count; i ++)
			{
				ImageListBoxImageHolder imgh = (ImageListBoxImageHolder) lbImages.Items[i];
				if (imgh != null)
					if (imgh.ImageIdentifier.IDImageIdentifier == img.IDImageIdentifier)
						return i;
			}
			return -1;
		}
		#endregion
	}
}
