/*
 * C1FlexGrid whose columns come from input styles. Reading GridDataSource builds string columns
 * (bool for the check column), skips unticked rows and drops the check column. Writing it fills
 * rows from same-named columns, replacing the data or, with ReferenceDataOperation, appending to
 * it. With a sum column, the last row holds totals, which are recomputed after loads and deletes
 * and left out of AvailabilityDataRows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 按输入样式建列的表格；有合计列时最后一行是合计行，有选择列时数据源只含选中的行
	/// </summary>
	public class GridInput : C1FlexGrid
	{
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);
		public delegate void RowEventHandler(object sender, RowChangeEventArgs e);

		public class RowChangeEventArgs : EventArgs
		{
			public int Row;

			public RowChangeEventArgs(int Row)
			{
				this.Row = Row;
			}
		}

		private List<InputStyle> styles = new List<InputStyle>();
		private bool sumRow;
		/// <summary>
		/// 为 true 时设置 GridDataSource 是引用数据：加在已有分录之后
		/// </summary>
		public bool ReferenceDataOperation;
		/// <summary>
		/// 选择列的名称，没有时为 null
		/// </summary>
		public string CheckColumn;

		public GridInput()
		{
			// Deleting the first row after the data, which is the total row, or any row past it is
			// cancelled.
			this.BeforeDeleteRow += delegate(object sender, RowColEventArgs e) { e.Cancel = e.Row >= this.Rows.Fixed + this.AvailabilityDataRows; };
			this.AfterDeleteRow += delegate(object sender, RowColEventArgs e) { this.SumOperation(); };
		}

		public void AddColumn(InputStyle Style)
		{
			Column Col = this.Cols.Add();
			Col.Name = Style.Name;
			// Row 0 is the header, so the caption goes there in the newly added last column.
			this[0, this.Cols.Count - 1] = Style.Caption;
			if(Style.Kind == "check")
			{
				Col.DataType = typeof(bool);
				this.CheckColumn = Style.Name;
			}
			Col.AllowEditing = Style.Editable;
			this.styles.Add(Style);
			// The first sum column adds the total row by cutting the grid to the fixed rows plus
			// one, so columns must be added before any data.
			if(Style.Kind == "sum" && !this.sumRow)
			{
				this.sumRow = true;
				this.Rows.Count = this.Rows.Fixed + 1;
				this.SumOperation();
			}
		}

		/// <summary>
		/// 数据行数（不含合计行）
		/// </summary>
		public int AvailabilityDataRows
		{
			get { return this.Rows.Count - this.Rows.Fixed - (this.sumRow ? 1 : 0); }
		}

		public DataTable GridDataSource
		{
			get
			{
				DataTable Table = new DataTable(this.Name);
				foreach(InputStyle Style in this.styles)
					Table.Columns.Add(Style.Name, Style.Kind == "check" ? typeof(bool) : typeof(string));
				for(int Row = this.Rows.Fixed; Row < this.Rows.Fixed + this.AvailabilityDataRows; Row++)
				{
					// With a check column, only ticked rows are read. For example, 3 rows with
					// only the middle one ticked give a one-row table.
					if(this.CheckColumn != null && !true.Equals(this[Row, this.CheckColumn]))
						continue;
					DataRow NewRow = Table.NewRow();
					foreach(InputStyle Style in this.styles)
						NewRow[Style.Name] = this[Row, Style.Name] ?? DBNull.Value;
					Table.Rows.Add(NewRow);
				}
				if(this.CheckColumn != null)
					Table.Columns.Remove(this.CheckColumn);
				return Table;
			}
			set
			{
				// Appending starts after the existing data. With 1 fixed row, 2 data rows and a
				// total row, Start is 3, and 4 incoming rows make 8 rows in all.
				int Start = this.Rows.Fixed + (this.ReferenceDataOperation ? this.AvailabilityDataRows : 0);
				this.Rows.Count = Start + value.Rows.Count + (this.sumRow ? 1 : 0);
				for(int i = 0; i < value.Rows.Count; i++)
				{
					// Column 0 is cleared, which removes a 合计 label left in a row that was the
					// total row before resizing.
					this[Start + i, 0] = null;
					foreach(InputStyle Style in this.styles)
					{
						bool Found = value.Columns.Contains(Style.Name) && value.Rows[i][Style.Name] != DBNull.Value;
						// Loaded rows start unticked. Other cells take the text of a same-named
						// source column, or stay empty.
						this[Start + i, Style.Name] = Style.Kind == "check" ? (object)false : Found ? value.Rows[i][Style.Name].ToString() : null;
					}
				}
				this.SumOperation();
			}
		}

		/// <summary>
		/// 刷新合计行
		/// </summary>
		public void SumOperation()
		{
			if(!this.sumRow)
				return;
			// The last row is the total row, and every row from the first data row up to it is
			// summed.
			int Total = this.Rows.Count - 1;
			this[Total, 0] = "合计";
			foreach(InputStyle Style in this.styles)
			{
				decimal Sum = 0;
				for(int Row = this.Rows.Fixed; Style.Kind == "sum" && Row < Total; Row++)
					if(this[Row, Style.Name] != null)
						Sum += decimal.Parse(this[Row, Style.Name].ToString());
				this[Total, Style.Name] = Style.Kind == "sum" ? Sum.ToString() : null;
			}
		}

		/// <summary>
		/// 检查必填列
		/// </summary>
		public bool DataValidity()
		{
			// Checks the rows that GridDataSource returns, so with a check column the reported row
			// number counts ticked rows only.
			foreach(DataRow Row in this.GridDataSource.Rows)
				foreach(InputStyle Style in this.styles)
					if(Style.Required && Row[Style.Name].ToString().Trim() == "")
					{
						MessageWindow.Show("表格第 " + (Row.Table.Rows.IndexOf(Row) + 1) + " 行" + Style.Caption + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return false;
					}
			return true;
		}
	}
}
