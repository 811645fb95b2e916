// 替身（stand-in）：ComponentOne 的 C1FlexGrid 表格控件，NuGet 不提供。
// 只有本项目调用的成员；显示与编辑交给 System.Windows.Forms.DataGridView。
// 与 C1 相同：第 0 行是标题行，第 0 列是行标题，Rows.Fixed = Cols.Fixed = 1。
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	public enum TreeStyleFlags
	{
		None
	}

	public delegate void RowColEventHandler(object sender, RowColEventArgs e);

	public class RowColEventArgs : EventArgs
	{
		public int Row;
		public int Col;
		public bool Cancel;

		public RowColEventArgs(int row, int col)
		{
			this.Row = row;
			this.Col = col;
		}
	}

	public class GridTree
	{
		/// <summary>
		/// This stub stores Style but nothing reads it, and TreeStyleFlags has only None, so tree
		/// display has no effect here, unlike C1FlexGrid, where Tree.Style controls how the outline
		/// tree is drawn.
		/// </summary>
		public TreeStyleFlags Style;
	}

	public class C1FlexGrid : Control, ISupportInitialize
	{
		internal DataGridView View = new DataGridView();
		private bool allowEditing = true;
		public bool AllowDelete;
		public RowCollection Rows;
		public ColumnCollection Cols;
		public GridTree Tree = new GridTree();
		public event RowColEventHandler BeforeDeleteRow;
		public event RowColEventHandler AfterDeleteRow;
		public event RowColEventHandler AfterEdit;

		public C1FlexGrid()
		{
			this.Rows = new RowCollection(this);
			this.Cols = new ColumnCollection(this);
			this.View.Dock = DockStyle.Fill;
			this.View.AllowUserToAddRows = false;
			this.View.AllowUserToDeleteRows = false;
			this.View.DoubleClick += delegate(object s, EventArgs e) { this.OnDoubleClick(e); };
			// 没有窗口管理器时，模态窗口关闭后焦点不会回来：点击表格即取回焦点
			this.View.MouseDown += delegate(object s, MouseEventArgs e) { this.View.Focus(); };
			this.View.CellEndEdit += delegate(object s, DataGridViewCellEventArgs e)
			{
				if(this.AfterEdit != null)
					this.AfterEdit(this, new RowColEventArgs(e.RowIndex + 1, e.ColumnIndex + 1));
			};
			this.View.CurrentCellDirtyStateChanged += delegate(object s, EventArgs e)
			{
				if(this.View.CurrentCell is DataGridViewCheckBoxCell)
					this.View.CommitEdit(DataGridViewDataErrorContexts.Commit);
			};
			this.View.KeyDown += new KeyEventHandler(this.View_KeyDown);
			this.Controls.Add(this.View);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public bool AllowEditing
		{
			get { return this.allowEditing; }
			set
			{
				this.allowEditing = value;
				for(int i = 1; i < this.Cols.Count; i++)
					this.Cols[i].AllowEditing = this.Cols[i].AllowEditing;
			}
		}

		/// <summary>
		/// 当前行，无当前行时为 0（标题行）
		/// </summary>
		public int Row
		{
			get { return this.View.CurrentCell == null ? 0 : this.View.CurrentCell.RowIndex + 1; }
			set { this.View.CurrentCell = this.View.Rows[value - 1].Cells[0]; }
		}

		public object this[int row, int col]
		{
			get
			{
				if(row == 0)
					return col == 0 ? null : this.View.Columns[col - 1].HeaderText;
				DataGridViewRow r = this.View.Rows[row - 1];
				return col == 0 ? r.HeaderCell.Value : r.Cells[col - 1].Value;
			}
			set
			{
				if(row == 0)
					this.View.Columns[col - 1].HeaderText = value == null ? "" : value.ToString();
				else if(col == 0)
					this.View.Rows[row - 1].HeaderCell.Value = value;
				else
					this.View.Rows[row - 1].Cells[col - 1].Value = value;
			}
		}

		public object this[int row, string colName]
		{
			get { return this[row, this.View.Columns[colName].Index + 1]; }
			set { this[row, this.View.Columns[colName].Index + 1] = value; }
		}

		private void View_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode != Keys.Delete || !this.AllowDelete || this.Row < this.Rows.Fixed || this.View.IsCurrentCellInEditMode)
				return;
			RowColEventArgs args = new RowColEventArgs(this.Row, this.View.CurrentCell.ColumnIndex + 1);
			if(this.BeforeDeleteRow != null)
				this.BeforeDeleteRow(this, args);
			if(args.Cancel)
				return;
			this.View.Rows.RemoveAt(args.Row - 1);
			if(this.AfterDeleteRow != null)
				this.AfterDeleteRow(this, args);
			e.Handled = true;
		}

		public class RowCollection
		{
			private C1FlexGrid grid;

			internal RowCollection(C1FlexGrid grid)
			{
				this.grid = grid;
			}

			/// <summary>
			/// Fixed always returns 1 and has no setter in this stub, unlike C1FlexGrid, where
			/// Rows.Fixed is a settable count of fixed rows.
			/// </summary>
			public int Fixed
			{
				get { return 1; }
			}

			/// <summary>
			/// 行数（含标题行）；还没有列时不能有数据行
			/// </summary>
			public int Count
			{
				get { return this.grid.View.RowCount + 1; }
				set
				{
					if(this.grid.View.ColumnCount > 0)
						this.grid.View.RowCount = value - 1;
				}
			}

			public int DefaultSize
			{
				get { return this.grid.View.RowTemplate.Height; }
				set { this.grid.View.RowTemplate.Height = value; }
			}
		}

		public class ColumnCollection
		{
			private C1FlexGrid grid;

			internal ColumnCollection(C1FlexGrid grid)
			{
				this.grid = grid;
			}

			public int Count
			{
				get { return this.grid.View.ColumnCount + 1; }
			}

			public Column this[int index]
			{
				get { return new Column(this.grid, index); }
			}

			public Column Add()
			{
				this.grid.View.Columns.Add(new DataGridViewTextBoxColumn());
				return this[this.Count - 1];
			}
		}

		public class Column
		{
			private C1FlexGrid grid;
			private int index;

			internal Column(C1FlexGrid grid, int index)
			{
				this.grid = grid;
				this.index = index;
			}

			private DataGridViewColumn View
			{
				get { return this.grid.View.Columns[this.index - 1]; }
			}

			public string Name
			{
				get { return this.View.Name; }
				set { this.View.Name = value; }
			}

			public bool AllowEditing
			{
				get { return !"ReadOnly".Equals(this.View.Tag); }
				set
				{
					this.View.Tag = value ? null : "ReadOnly";
					this.View.ReadOnly = !(value && this.grid.AllowEditing);
				}
			}

			/// <summary>
			/// 类型为 bool 的列显示为复选框
			/// </summary>
			public Type DataType
			{
				get { return this.View.ValueType; }
				set
				{
					if(value == typeof(bool) && !(this.View is DataGridViewCheckBoxColumn))
					{
						DataGridViewCheckBoxColumn check = new DataGridViewCheckBoxColumn();
						check.Name = this.View.Name;
						check.HeaderText = this.View.HeaderText;
						this.grid.View.Columns.RemoveAt(this.index - 1);
						this.grid.View.Columns.Insert(this.index - 1, check);
					}
					this.View.ValueType = value;
				}
			}
		}
	}
}
