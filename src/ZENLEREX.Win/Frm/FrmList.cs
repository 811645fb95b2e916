/*
 * List form with style-driven condition inputs, a title label and a read-only result grid. A
 * caller sets QueryCondition; QueryOperation sends it to the server and keeps the result both in
 * QueryReturnTable and in the grid. UpdateBrowseRowQueryCondition turns the grid's current row
 * into a one-row Name/Value condition on BrowseQueryConditionColmnsCode, the same shape FrmBill
 * uses for its QueryCondition.
 */
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体：按条件查询，结果列在 gridQuery1
	/// </summary>
	public class FrmList : FrmBase
	{
		protected GridInput gridQuery1 = new GridInput();
		protected Label TitleBar = new Label();
		/// <summary>
		/// 当前行的浏览条件（Name、Value）
		/// </summary>
		protected DataTable BrowseRowQueryCondition = CommonFunction.ConditionTable();
		public string BrowseQueryConditionColmnsCode;
		public string QueryReturnTableName;
		public string ServerQueryOperationObjectCode;
		public string QueryCondition;
		public DataTable QueryReturnTable;

		public FrmList()
		{
			this.gridQuery1.Dock = DockStyle.Fill;
			this.gridQuery1.AllowEditing = false;
			this.TitleBar.Dock = DockStyle.Top;
			this.TitleBar.Font = new System.Drawing.Font(this.Font.FontFamily, 14);
			this.TitleBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.TitleBar.Height = 32;
			this.Controls.Add(this.TitleBar);
			// Sent to back so the toolbar is docked first and stays above the title label added
			// after it.
			this.toolBarBase.SendToBack();
			this.Controls.Add(this.gridQuery1);
			this.gridQuery1.BringToFront();
		}

		public string InputControlsStylesCode
		{
			set
			{
				this.CreateInputControls(value, this.gridQuery1);
				this.TitleBar.Text = this.Title;
			}
		}

		/// <summary>
		/// 按 QueryCondition 查询，结果显示在 gridQuery1
		/// </summary>
		public void QueryOperation()
		{
			DataTable ReturnTable = this.ServerQuery(this.ServerQueryOperationObjectCode, this.QueryCondition, this.QueryReturnTableName);
			if(ReturnTable == null)
				return;
			this.QueryReturnTable = ReturnTable;
			this.gridQuery1.GridDataSource = ReturnTable;
		}

		/// <summary>
		/// 取当前行的浏览条件
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			this.BrowseRowQueryCondition.Rows.Clear();
			// A current row below the fixed rows means a data row is selected. Otherwise Value is
			// empty, which FrmBill.QueryOperation treats as having no bill.
			bool HasRow = this.gridQuery1.Row >= this.gridQuery1.Rows.Fixed;
			this.BrowseRowQueryCondition.Rows.Add(this.BrowseQueryConditionColmnsCode, HasRow ? this.gridQuery1[this.gridQuery1.Row, this.BrowseQueryConditionColmnsCode] : "");
		}
	}
}
