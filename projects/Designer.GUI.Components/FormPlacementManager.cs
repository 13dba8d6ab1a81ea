/*
 * Saves and restores each form's window bounds and state per account through the stored procedures
 * reached via the assigned DBEngine. Saving writes one row inside a transaction, keyed by account
 * and the hash of the form name. Loading reads that row, puts the form back into the normal state,
 * applies the stored position and, for resizable forms, the size, clamps the result to the
 * screen's working area, and then reapplies the stored state. When no row exists, the form is
 * centred and false is returned.
 */
using System;
using System.Windows.Forms;
using Quaretix.ValleTra.DatabaseLayer;

namespace Quaretix.ValleTra.Designer.GUI.Components
{
	/// <summary>
	/// Zajistuje ukladani pozice a velikosti forumularu
	/// </summary>
	public class FormPlacementManager
	{
		/// <summary>
		/// Must be assigned through DBEngine before either method is called, since both use it
		/// without a null check.
		/// </summary>
		private DBEngine dbEngine;
		
		/// <summary>
		/// Databazovy motor
		/// </summary>
		public DBEngine DBEngine
		{
			get
			{
				return dbEngine;
			}
			set
			{
				dbEngine = value;
			}
		}

		/// <summary>
		/// Ulozi pozici formularu
		/// </summary>
		/// <param name="AccountID"></param>
		/// <param name="form"></param>
		/// <returns></returns>
		public bool SaveFormPlacement(Form form,int AccountID)
		{
			dbEngine.BeginTransaction();

			try
			{
				// A maximized or minimized form reports RestoreBounds as its normal-state bounds,
				// so the stored size is the one it returns to; the state itself is saved as an
				// int.
				if (form.WindowState == FormWindowState.Normal)
					dbEngine.ExecuteNonQuery(	"DSG_FormSizeToAccount_Insert",
						AccountID,
						form.Name.GetHashCode(),
						form.Name,
						form.Location.X,
						form.Location.Y,
						form.Size.Width,
						form.Size.Height,
						(int) form.WindowState);
				else
					dbEngine.ExecuteNonQuery(	"DSG_FormSizeToAccount_Insert",
						AccountID,
						form.Name.GetHashCode(),
						form.Name,
						form.RestoreBounds.X,
						form.RestoreBounds.Y,
						form.RestoreBounds.Width,
						form.RestoreBounds.Height,
						(int) form.WindowState);

				dbEngine.CommitTransaction();
				return true;
			}
			catch 
			{
				// Any failure rolls back and returns false without rethrowing the exception.
				dbEngine.RollbackTransaction();
				return false;
			}
		}

		/// <summary>
		/// Načte pozici formularu
		/// </summary>
		/// <param name="AccountID"></param>
		/// <param name="form"></param>
		/// <returns></returns>
		public bool LoadFormPlacement(Form form,int AccountID)
		{
			using (System.Data.SqlClient.SqlDataReader reader = dbEngine.ExecuteReader("DSG_FormSizeToAccount_Get",AccountID,form.Name.GetHashCode()))
			{
				if (reader.Read())
				{
					form.SuspendLayout();
					try
					{
						// Normal first, so the stored bounds are applied to the normal window
						// before the saved state is reapplied further down.
						if (form.WindowState != FormWindowState.Normal)
							form.WindowState = FormWindowState.Normal;

						form.Location = new System.Drawing.Point(Convert.ToInt32(reader["intX"]), Convert.ToInt32(reader["intY"]));

						if (form.FormBorderStyle == FormBorderStyle.Sizable || 
							form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
						{
							int nWidthValue = Convert.ToInt32(reader["intWidth"]);
							// A zero or negative stored width leaves the form's current width
							// unchanged.
							if (nWidthValue > 0)
								form.Width = nWidthValue;

							int nHeightValue = Convert.ToInt32(reader["intHeight"]);
							if (nHeightValue > 0)
								form.Height = nHeightValue;

							//*** Korekce na max rozmery obrazovky
							Screen Monitor = Screen.FromControl(form);
							if (Monitor != null)
							{
								// Example: a stored width of 2000 on a 1920-pixel working area
								// becomes 1920; only the left and top edges are pulled back on
								// screen.
								if (form.Width > Monitor.WorkingArea.Width)
									form.Width = Monitor.WorkingArea.Width;
								if (form.Height > Monitor.WorkingArea.Height)
									form.Height = Monitor.WorkingArea.Height;

								if (form.Left < Monitor.WorkingArea.X)
									form.Left = Monitor.WorkingArea.X;
								if (form.Top < Monitor.WorkingArea.Y)
									form.Top = Monitor.WorkingArea.Y;
							}

							// Set last so a maximized form keeps the bounds just restored as its
							// normal bounds.
							form.WindowState = (FormWindowState) Convert.ToInt32(reader["intState"]);
						}
						else
						{
							// Fixed-border forms restore no size; their position is only kept on
							// screen.
							Screen Monitor = Screen.FromControl(form);
							if (Monitor != null)
							{
								if (form.Left < Monitor.WorkingArea.X)
									form.Left = Monitor.WorkingArea.X;
								if (form.Top < Monitor.WorkingArea.Y)
									form.Top = Monitor.WorkingArea.Y;
							}
						}

						return true;
					}
					catch 
					{
						// Read or conversion errors return false, and finally still resumes
						// layout.
						return false;
					}
					finally
					{
						form.ResumeLayout();
					}
				}
				else
				{
					Screen monitor = Screen.FromControl(form);

					// Example: a 1920-pixel-wide working area and an 800-pixel form give Left =
					// 560.
					form.Left = (monitor.WorkingArea.Width - form.Width) / 2;
					form.Top = (monitor.WorkingArea.Height - form.Height) / 2;
					return false;
				}
			}

		}
	}
}
