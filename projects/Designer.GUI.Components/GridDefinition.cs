/*
 * Saves and restores a grid's column layout per account in the database through DBEngine stored
 * procedures, keyed by the hash code of the grid's Name, the account and a variation number.
 * RefreshColumns first reads the collection types for the grid, then reads the columns in row
 * order, giving each a DisplayIndex from that order and pushing any saved sort column and
 * direction into the grid. SaveDefinition deletes the stored rows for the key and inserts one row
 * per column inside a transaction. GridColumn setters for DisplayIndex, Visible and Width raise
 * the owner's ColumnsChanged flag, which a successful load resets. PaintCellBitmapEventArgs
 * bundles a cell painting event with an image list, an image index and a drawing position.
 */
namespace Quaretix.ValleTra.Designer.GUI.Components
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	
	using System.Data.Common;
	using Quaretix.ValleTra.DatabaseLayer;
	
	/// <summary>
	/// Carries a cell painting event together with which ImageList image to draw and where; every
	/// value but the painting arguments can be changed by handlers.
	/// </summary>
	public class PaintCellBitmapEventArgs : EventArgs
	{
		private int imageXPos;
		private int imageYPos;
		private System.Windows.Forms.ImageList imageList;
		private int imageIndex;
		private System.Windows.Forms.DataGridViewCellPaintingEventArgs e;

		public PaintCellBitmapEventArgs(System.Windows.Forms.DataGridViewCellPaintingEventArgs e, int imageIndex, ImageList imageList, int imageXPos, int imageYPos)
		{
			this.e = e;
			this.imageIndex = imageIndex;
			this.imageXPos = imageXPos;
			this.imageYPos = imageYPos;
			this.imageList = imageList;		
		}

		public int ImageXPos
		{
			get { return imageXPos; }
			set { imageXPos = value; }
		}
		
		public int ImageYPos
		{
			get { return imageYPos; }
			set { imageYPos = value; }
		}		
		
		public int ImageIndex
		{
			get { return imageIndex; }
			set { imageIndex = value; }
		}

		public ImageList ImageList
		{
			get { return imageList; }
			set { imageList = value; }
		}

		public System.Windows.Forms.DataGridViewCellPaintingEventArgs GridViewCellPaintingEventArgs
		{
			get { return e; }
		}
		
	}


	/// <summary>
	/// DBEngine must be set before SaveDefinition or RefreshColumns, and both read the grid's Name,
	/// so they need the grid-based constructor.
	/// </summary>
	public class GridDefinition
	{
		private int id;
		private int accountID;
		private Type collectionClass;
		private Type collectionItemClass;
		private List<GridColumn> columns;
		private int descriptionTextID = 0;
		private DBEngine dbEngine;
		private AVDataGrid grid;
		private bool columnsChanged = false;
		private bool loaded = false;
		private int gridVariation = 0;

		public GridDefinition(AVDataGrid grid)
		{
			// -1 marks the account as unset; RefreshColumns throws while it stays -1, so AccountID
			// must be assigned first.
			accountID = -1;
			this.grid = grid;
			columns = new List<GridColumn>();
			id = this.grid.Name.GetHashCode();
		}

		/// <summary>
		/// No grid is attached here, so ID returns 0.
		/// </summary>
		public GridDefinition(int accountID)
		{
			this.accountID = accountID;
			columns = new List<GridColumn>();
		}

		/// <summary>
		/// Part of the storage key with grid ID and account, so one grid can keep several saved
		/// layouts; 0 by default.
		/// </summary>
		public int GridVariation
		{
			get { return gridVariation; }
			set { gridVariation = value; }
		}
		

		/// <summary>
		/// Becomes true only after RefreshColumns completes without error.
		/// </summary>
		public bool Loaded
		{
			get { return loaded; }
		}

		public int ID
		{
			get { if (grid != null) return grid.Name.GetHashCode(); else return 0; }
		}

		public Type CollectionClass
		{
			get { return collectionClass; }
			set { collectionClass = value; }
		}

		public Type CollectionItemClass
		{
			get { return collectionItemClass; }
			set { collectionItemClass = value; }
		}

		public int DescriptionTextID
		{
			get { return descriptionTextID; }
			set { descriptionTextID = value; }
		}

		public int AccountID
		{
			get { return accountID; }
			set { accountID = value; }
		}

		public List<GridColumn> Columns
		{
			get { return columns; }
		}

		public DBEngine DBEngine
		{
			get { return dbEngine; }
			set { dbEngine = value; }
		}
		
		public bool ColumnsChanged 
		{
			get { return columnsChanged; }
			set { columnsChanged = value; }
		}
		
		/// <summary>
		/// Matches on Index, not DisplayIndex, and returns the first match or null when none
		/// matches.
		/// </summary>
		public GridColumn GetColumnByIndex(int columnIndex)
		{
			GridColumn column = null;
			if (columns != null)
			{
				foreach (GridColumn gridColumn in columns)
				{
					if (gridColumn.Index == columnIndex)
					{
						column = gridColumn;
						break;
					}
				}
			}
			return column;
		}
		
		/// <summary>
		/// Replaces the whole stored layout; any exception during delete or inserts is swallowed,
		/// rolled back and reported as false, while a missing DBEngine throws before the
		/// transaction starts.
		/// </summary>
		public bool SaveDefinition()
		{
			if (this.dbEngine == null) throw new Exception("DBEngine is null! You must set DBEngine property first!");
			this.id = this.grid.Name.GetHashCode();
			dbEngine.BeginTransaction();
			try
			{
				//smazani puvodniho nastaveni
				dbEngine.ExecuteNonQuery("DSG_GridColumnsToAccount_Delete", id, accountID, gridVariation);

				//ulozeni sloupcu v novem nastaveni
				foreach (GridColumn gridColumn in columns)
				{
					// Only the column whose Index equals the grid's SortedColumn gets the sort
					// flag; the descending flag reflects the grid's direction and is the same on
					// every row.
					dbEngine.ExecuteNonQuery("DSG_GridColumnsToAccount_Insert", id, accountID, gridColumn.ID, gridColumn.Width, gridColumn.Visible, gridColumn.DisplayIndex, gridColumn.Index == this.grid.SortedColumn, this.grid.SortDirection != SortDirection.Ascending, gridVariation);
				}

				//potvrzeni vysledku
				dbEngine.CommitTransaction();
				return true;
			}
			catch
			{
				// The rollback also undoes the delete, so the previously stored layout survives a
				// failed insert.
				dbEngine.RollbackTransaction();
				return false;			
			}
		
		}

	
		/// <summary>
		/// Validation errors are thrown, but failures while reading are printed to the console and
		/// return false, leaving the list cleared or partly filled and Loaded unchanged.
		/// </summary>
		public bool RefreshColumns()
		{
			if (this.dbEngine == null) throw new Exception("DBEngine is null! You must set DBEngine property first!");
			if (this.id == -1 || this.accountID == -1) throw new Exception("GridID or AccountID property is not set!");
			columns.Clear(); //smazani predchozich hodnot
			this.id = this.grid.Name.GetHashCode();

			try
			{
				using (SqlDataReader dbReader = dbEngine.ExecuteReader("DSG_Grid_GetInfo", this.id))
				{
					if (dbReader.Read())
					{
						// This Type.GetType overload yields null for unresolvable names, so these
						// types may be null; with no info row the previous values are kept.
						this.collectionClass = Type.GetType(Convert.ToString(dbReader["strCollectionClass"]));
						this.collectionItemClass = Type.GetType(Convert.ToString(dbReader["strCollectionItemClass"]));
					}
				}

				using (SqlDataReader dbReader = dbEngine.ExecuteReader("DSG_GridColumnsToAccount_Get", this.id, this.accountID, this.gridVariation))
				{
					// Rows are numbered in the order the procedure returns them: the first gets
					// DisplayIndex 0, the second 1, and so on.
					int i = 0;
					while (dbReader.Read()) //cteni sloupcu
					{
						GridColumn column = new GridColumn(this);
						column.DisplayIndex = i;
						i++;

						// Names are lowercased, so lookups by name must compare in lower case.
						column.Name = Convert.ToString(dbReader["strColumnName"]).ToLower();
						column.NameTextID = Convert.ToInt32(dbReader["intColumnNameTextID"]);
						// A NULL description id is stored as 0.
						if (dbReader["intColumnNameDescID"] == System.DBNull.Value)
							column.DescTextID = 0;
						else
							column.DescTextID = Convert.ToInt32(dbReader["intColumnNameDescID"]);

						// Codes 0, 1 and 2 map to left, center and right, vertically centred; any
						// other value falls back to left.
						switch (Convert.ToInt32(dbReader["intColumnAlignment"]))
						{
							case 0: //left
								column.Alignment = DataGridViewContentAlignment.MiddleLeft;
								break;
							case 1: //center
								column.Alignment = DataGridViewContentAlignment.MiddleCenter;
								break;
							case 2: //right
								column.Alignment = DataGridViewContentAlignment.MiddleRight;
								break;
							default: //others - left
								column.Alignment = DataGridViewContentAlignment.MiddleLeft;
								break;
						}

						column.CanSort = Convert.ToBoolean(dbReader["bitCanSort"]);
						column.Visible = Convert.ToBoolean(dbReader["bitVisible"]);
						column.Width = Convert.ToInt32(dbReader["intWidth"]);
						column.ID = Convert.ToInt32(dbReader["intID"]);
						column.PropertyFullName = Convert.ToString(dbReader["strPropertyFullName"]);
						// Unlike the collection types, an unknown type name throws here (case is
						// ignored), which ends the load through the catch with false.
						column.PropertyType = Type.GetType(Convert.ToString(dbReader["strPropertyType"]), true, true);
						// A NULL flag counts as false, but the column must be present in the
						// result, since GetOrdinal fails otherwise.
						column.MassReplaceDisabled = !dbReader.IsDBNull(dbReader.GetOrdinal("bitMassReplaceDisabled")) && Convert.ToBoolean(dbReader["bitMassReplaceDisabled"]);

						//zjisteni, jestli je sloupec tridici nebo ne. Pokud ano, tak se defaultni trideni nastavi na tento sloupec s ulozenym smerem trideni.						
						if (Convert.ToBoolean(dbReader["bitSortEnabled"]))
						{
							// The grid receives the display position; if several rows have sorting
							// enabled, the last one read wins.
							this.grid.SortedColumn = column.DisplayIndex; 
							this.grid.SortDirection = Convert.ToBoolean(dbReader["bitSortDirection"]) ? SortDirection.Descending : SortDirection.Ascending;
						}

						columns.Add(column);
					};
				}
				// Setting DisplayIndex during loading raises the flag, so it is cleared once the
				// stored layout is fully read.
				columnsChanged = false;
				loaded = true;
				return true;
			}
			catch (Exception exc)
			{
				Console.WriteLine(exc.ToString());
				return false;
			}
		}
	}


	/// <summary>
	/// Describes one grid column; the owning GridDefinition must not be null, because the
	/// DisplayIndex, Visible and Width setters write to it.
	/// </summary>
	public class GridColumn
	{

		private int id;
		/// <summary>
		/// Compared by GetColumnByIndex and by SaveDefinition's sort check; RefreshColumns leaves
		/// it at its default 0.
		/// </summary>
		private int index;
		private int displayIndex;
		private string name = string.Empty;
		private int nameTextID;
		private int nameDescID;
		private DataGridViewContentAlignment alignment;
		private bool canSort = false;
		private string constraintName = string.Empty;
		private bool visible = false;
		private int width;
		private string propertyFullName = string.Empty;
		private Type propertyType;
		private GridDefinition gridDefinition;
		private bool _MassReplaceDisabled = false;

		public GridColumn(GridDefinition gridDefinition)
		{
			this.gridDefinition = gridDefinition;
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public int DisplayIndex
		{
			get { return displayIndex; }
			set 
			{
				// The flag is raised only on a real change, so assigning the current value leaves
				// ColumnsChanged untouched.
				if (displayIndex != value)
				{
					displayIndex = value;
					gridDefinition.ColumnsChanged = true; 
				}
			}
		}

		public bool MassReplaceDisabled
		{
			get { return _MassReplaceDisabled; }
			set { _MassReplaceDisabled = value; }
		}
		
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int NameTextID
		{
			get { return nameTextID; }
			set { nameTextID = value; }
		}

		public int DescTextID
		{
			get { return nameDescID; }
			set { nameDescID = value; }
		}

		public DataGridViewContentAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		public bool CanSort
		{
			get { return canSort; }
			set { canSort = value; }
		}

		public string ConstraintName
		{
			get { return constraintName; }
			set { constraintName = value; }
		}                                           

		public bool Visible
		{
			get { return visible; }
			set 
			{ 
				if (visible != value)
				{
					visible = value;
					gridDefinition.ColumnsChanged = true;
				}
			}
		}

		public int ID
		{
			get { return id; }
			set { id = value; }
		}

		public int Width
		{
			get { return width; }
			set 
			{ 
				if (width != value)
				{
					width = value;
					gridDefinition.ColumnsChanged = true;
				}
			}
		}
		
		public string PropertyFullName
		{
			get { return propertyFullName; }
			set { propertyFullName = value; }
		}

		public Type PropertyType
		{
			get { return propertyType; }
			set { propertyType = value; }
		}
	}
}
