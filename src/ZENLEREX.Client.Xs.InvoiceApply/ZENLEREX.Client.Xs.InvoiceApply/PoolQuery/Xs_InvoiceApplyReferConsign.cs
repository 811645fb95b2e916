/*
 * Reference dialog for choosing sales delivery note entries. It queries through server object
 * "Xs_InvoiceApplyReferConsign_Query" into "ReturnTable" and shows the rows in a GridInput. OK
 * validates the grid, wraps the grid's own DataTable in a new DataSet exposed as SelectData, and
 * closes. An empty grid shows an error and keeps the dialog open.
 */
namespace ZENLEREX.Client.Xs
{
	using ZENLEREX.Win.Frm;
	using ZENLEREX.Win.UserControl;
	using ZENLEREX.Win.Common;
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Xs_InvoiceApplyReferConsign_DSC 的摘要说明。
	/// </summary>
	public class Xs_InvoiceApplyReferConsignDsc : FrmBillDataSourceConsult
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;


		public Xs_InvoiceApplyReferConsignDsc()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// AllSelectButton
			// 
			this.AllSelectButton.Name = "AllSelectButton";
			// 
			// AllClearButton
			// 
			this.AllClearButton.Name = "AllClearButton";
			// 
			// OkButton
			// 
			this.OkButton.Name = "OkButton";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.Name = "CancelOperationButton";
			// 
			// QueryButton
			// 
			this.QueryButton.Name = "QueryButton";
			// 
			// Xs_InvoiceApplyReferConsignDsc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(592, 325);
			this.InputTextStylesCode = "Xs_InvoiceApplyReferConsignDsc";
			this.Name = "Xs_InvoiceApplyReferConsignDsc";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerQueryOperationObjectCode = "Xs_InvoiceApplyReferConsign_Query";

		}
		#endregion

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// Invalid grid data returns at once and leaves the dialog open with SelectData
			// unchanged.
			if(!((GridInput)this.FindControl(this.GridName)).DataValidity()) return;
			DataTable dt=((GridInput)this.FindControl(this.GridName)).GridDataSource;
			if(dt.Rows.Count==0)
				MessageWindow.Show("请选定一条销售发货单分录！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			else
			{
				// SelectData is set only on success, and the grid's table itself is added, not a
				// copy. DataSet.Tables.Add throws if that table already belongs to another
				// DataSet.
				this.SelectData=new DataSet();
				SelectData.Tables.Add(dt);
				this.Close();
			}
		}
	}
}
