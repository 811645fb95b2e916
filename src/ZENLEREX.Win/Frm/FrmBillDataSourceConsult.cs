/*
 * Lookup form for picking source lines. Inputs built from a style code feed CreateCondition, and
 * the resulting filter goes through ServerQuery. The returned rows fill a grid whose check column
 * lets the user tick lines. The query button drives that path, the select-all and clear-all
 * buttons tick or untick every data row, and cancel closes the form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据数据来源参照：按条件查询来源分录，选定的分录由 SelectData 带回
	/// </summary>
	public class FrmBillDataSourceConsult : FrmBase
	{
		protected Button QueryButton = new Button();
		protected Button AllSelectButton = new Button();
		protected Button AllClearButton = new Button();
		protected Button OkButton = new Button();
		protected Button CancelOperationButton = new Button();
		private FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
		private GridInput grid = new GridInput();
		public string QueryReturnTableName;
		public string ServerQueryOperationObjectCode;
		/// <summary>
		/// 选定的分录，未确定时为 null
		/// </summary>
		public DataSet SelectData;

		public FrmBillDataSourceConsult()
		{
			this.QueryButton.Text = "查询";
			this.AllSelectButton.Text = "全选";
			this.AllClearButton.Text = "全清";
			this.OkButton.Text = "确定";
			this.CancelOperationButton.Text = "取消";
			this.QueryButton.Click += new EventHandler(this.QueryButton_Click);
			this.AllSelectButton.Click += delegate(object sender, EventArgs e) { this.SelectAll(true); };
			this.AllClearButton.Click += delegate(object sender, EventArgs e) { this.SelectAll(false); };
			this.CancelOperationButton.Click += delegate(object sender, EventArgs e) { this.Close(); };
			this.buttonPanel.Controls.AddRange(new Control[] { this.QueryButton, this.AllSelectButton, this.AllClearButton, this.OkButton, this.CancelOperationButton });
			this.buttonPanel.Dock = DockStyle.Bottom;
			this.buttonPanel.Height = 32;
			this.grid.Dock = DockStyle.Fill;
			// The button panel is added before the grid, which is then brought to front so the
			// fill grid takes only what the bottom panel leaves.
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.grid);
			this.grid.BringToFront();
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		public string GridName
		{
			get { return this.grid.Name; }
			set { this.grid.Name = value; }
		}

		public string InputTextStylesCode
		{
			// Inputs and grid columns are built from the same style code, and a check-kind style
			// there sets the grid's CheckColumn.
			set { this.CreateInputControls(value, this.grid); }
		}

		private void QueryButton_Click(object sender, EventArgs e)
		{
			string Condition;
			if(!this.CreateCondition(out Condition))
				return;
			DataTable ReturnTable = this.ServerQuery(this.ServerQueryOperationObjectCode, Condition, this.QueryReturnTableName);
			// On a failed query the old rows stay, because ServerQuery has already shown the
			// message and returned null.
			if(ReturnTable != null)
				this.grid.GridDataSource = ReturnTable;
		}

		private void SelectAll(bool Selected)
		{
			// Loops over the data rows only, leaving any total row alone. Needs a check column in
			// the style code; otherwise CheckColumn is null.
			for(int Row = this.grid.Rows.Fixed; Row < this.grid.Rows.Fixed + this.grid.AvailabilityDataRows; Row++)
				this.grid[Row, this.grid.CheckColumn] = Selected;
		}
	}
}
