/*
 * Shows the invoice-apply query results in a grid and opens the Xs_InvoiceApply detail form to
 * add, copy or browse a bill. Toolbar clicks and shortcut keys are routed by each button's Tag
 * string, and Add and Copy first pass a permission check against "Xs_InvoiceApply_Edit". Each
 * detail form is handed the base's BrowseRowQueryCondition, refreshed just before, and the whole
 * QueryReturnTable. Query gets its condition from the Xs_InvoiceApplyQC dialog and runs
 * QueryOperation, while Refresh reruns the condition already stored.
 */
namespace ZENLEREX.Client.Xs
{
	using ZENLEREX.Win.Frm;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
	using ZENLEREX.Win.Common;

	/// <summary>
	/// Xs_InvoiceApplyList 列表界面的摘要说明。
	/// </summary>
	public class Xs_InvoiceApplyList : FrmList
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		/// <summary>
		/// 设计所需的变量
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Xs_InvoiceApplyList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			

		}

		/// <summary>
		/// 释放任何正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Xs_InvoiceApplyList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.Rows.DefaultSize = 18;
			this.gridQuery1.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.None;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridQuery1_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.BrowseButton,
																							this.CopyButton,
																							this.AddButton,
																							this.toolBarButton5,
																							this.QueryButton,
																							this.RefreshButton,
																							this.toolBarButton1,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1176, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前单据内容来新增一张单据(Ctrl+C)";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一张单据(F5)";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前单据详细内容";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "查询(Ctrl+F)";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Xs_InvoiceApplyList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "InvoiceApplyMainID";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "Xs_InvoiceApplyList";
			this.Name = "Xs_InvoiceApplyList";
			this.QueryReturnTableName = "ReturnTable";
			this.ServerQueryOperationObjectCode = "Xs_InvoiceApply_ConditionQuery";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Xs_InvoiceApplyList_KeyDown);
			this.Load += new System.EventHandler(this.Xs_InvoiceApplyList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region “增加”操作
		/// <summary>
		/// “增加”操作
		/// </summary>
		private void AddRowOperation()
		{
			// The base's BrowseRowQueryCondition is refreshed before it is passed on, so even a
			// new bill receives the current condition and the full result table.
			base.UpdateBrowseRowQueryCondition();
			Xs_InvoiceApply Xs_InvoiceApplyOperation = new Xs_InvoiceApply();
			Xs_InvoiceApplyOperation.QueryCondition = this.BrowseRowQueryCondition;
			Xs_InvoiceApplyOperation.QueryData = this.QueryReturnTable;
			Xs_InvoiceApplyOperation.OperationState = OperationStateEnumObj.NewState;
			// Inside an MDI parent the detail form joins the same parent and shows without
			// blocking; otherwise ShowDialog blocks until it closes.
			if(this.MdiParent != null)
			{
				Xs_InvoiceApplyOperation.MdiParent = this.MdiParent;
				Xs_InvoiceApplyOperation.Show();
			}
			else
			{
				Xs_InvoiceApplyOperation.ShowDialog();
			}
		}
		#endregion
		#region “浏览或编辑”操作

		/// <summary>
		/// “浏览或编辑”操作
		/// </summary>
		/// <param name="OperationState">操作状态（2代表浏览，3代表编辑）</param>
		/// <param name="Copy">是否复制</param>
		private void BrowseRowOperation(int OperationState, bool Copy)
		{
			// Return when there are no data rows or the cursor is on the header. For example, with
			// Fixed 1 and Count 1 only the header exists, and Row 0 is the last fixed row.
			if(this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1) //判断是否有可浏览数据
				return;

			// A row whose InvoiceApplyMainID cell is null or trims to "0" has no usable key, so
			// nothing opens.
			if(this.gridQuery1[this.gridQuery1.Row, this.BrowseQueryConditionColmnsCode] == null || this.gridQuery1[this.gridQuery1.Row, this.BrowseQueryConditionColmnsCode].ToString().Trim() == "0") //判断是否存在可浏览的数据
				return;

			base.UpdateBrowseRowQueryCondition();
			
			Xs_InvoiceApply Xs_InvoiceApplyOperation = new Xs_InvoiceApply();
			// The Copy button passes NewState with Copy true, and double-click or Browse pass
			// ReadState with false. What the flags do is decided by Xs_InvoiceApply.
			Xs_InvoiceApplyOperation.Copy = Copy;
			Xs_InvoiceApplyOperation.QueryCondition = this.BrowseRowQueryCondition;
			Xs_InvoiceApplyOperation.OperationState = OperationState;
			
			Xs_InvoiceApplyOperation.QueryData = this.QueryReturnTable;

			if(this.MdiParent != null)
			{
				Xs_InvoiceApplyOperation.MdiParent = this.MdiParent;
				Xs_InvoiceApplyOperation.Show();
			}
			else
			{
				Xs_InvoiceApplyOperation.ShowDialog();
			}
		}
		#endregion

		#region “查询”操作
		/// <summary>
		/// “查询”操作
		/// </summary>
		/// <param name="bShowDialog">是否需要显示查询对话框</param>
		private void QueryButtonOperation(bool bShowDialog)
		{
			// Query (true) shows the condition dialog. Refresh (false) reuses the stored
			// QueryCondition and does nothing until a condition has been set.
			if(bShowDialog) //判断是否需要显示查询界面
			{
				// ************显示查询界面********************
				Xs_InvoiceApplyQC Xs_InvoiceApplyQCOperation = new Xs_InvoiceApplyQC();
				Xs_InvoiceApplyQCOperation.ShowDialog();

				// A null condition from the dialog leaves this form's previous condition and grid
				// as they were.
				if(Xs_InvoiceApplyQCOperation.QueryCondition != null) //判断是否取到查询条件
				{
					this.QueryCondition = Xs_InvoiceApplyQCOperation.QueryCondition;
					if(this.QueryCondition != null)
						this.QueryOperation();
				}
			}
			else
			{
				if(this.QueryCondition != null) //判断是否取到查询条件
					this.QueryOperation();
			}
		}
		#endregion

		#region 窗体元素动作代码
		private void Xs_InvoiceApplyList_Load(object sender, System.EventArgs e)
		{
		
		}
		private void gridQuery1_DoubleClick(object sender, System.EventArgs e)
		{
			this.BrowseRowOperation(OperationStateEnumObj.ReadState,false);
		
		}
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The two separator buttons carry no Tag, so clicks on them stop here.
			if(e.Button.Tag == null)
				return;
			
			// The permission check runs before dispatch. A false result cancels the action.
			if(!this.SecurityOperation(sender,e.Button.Tag.ToString()))
				return;

			// Cases match the Tag strings set in InitializeComponent, so renaming a Tag means
			// changing it in both places.
			switch(e.Button.Tag.ToString())
			{
				case "CopyButton":
					//“复制”操作
					this.BrowseRowOperation(OperationStateEnumObj.NewState,true);
					break;
				case "AddButton":
					//“增加”操作
					this.AddRowOperation();
					break;
				case "BrowseButton":
					//“浏览或编辑”操作
					this.BrowseRowOperation(OperationStateEnumObj.ReadState,false);
					break;
				case "RefreshButton":
					//“刷新”操作
					this.QueryButtonOperation(false);
					break;
				case "SysHelpButton":
					//“帮助”操作
					System.Windows.Forms.SendKeys.Send("{F1}");
					break;
				case "ExitButton":
					//退出
					this.Close();
					break;
				case "QueryButton":
					//“查询”操作
					this.QueryButtonOperation(true);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Shortcuts mirror the toolbar: F5 adds, Ctrl+F queries and Ctrl+C copies. F5 and Ctrl+C
		/// repeat the enabled-state and permission checks the toolbar path uses.
		/// </summary>
		private void Xs_InvoiceApplyList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F5:
					//“增加”操作
					if(AddButton.Enabled)
					{
						if(!this.SecurityOperation(sender,AddButton.Tag.ToString()))
							return;
						this.AddRowOperation();
					}
					break;
				case Keys.F:							  //按   Ctrl+F
					// Control.ModifierKeys reads the live modifier state, so a plain F or C
					// without Ctrl does nothing.
					if( (Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						//“查询”操作
						if(this.BrowseButton.Enabled)
							this.QueryButtonOperation(true);
					}
					break;
				case Keys.C:							  //按   Ctrl+C
					if( (Control.ModifierKeys & Keys.Control) == Keys.Control)
					{
						//“复制”操作
						if(this.CopyButton.Enabled)
						{
							if(!this.SecurityOperation(sender,this.CopyButton.Tag.ToString()))
								return;
							this.BrowseRowOperation(OperationStateEnumObj.NewState,true);
						}
					}
					break;
			}
		}
		/// <summary>
		/// Maps a button Tag to a permission check. Add and Copy both need "Xs_InvoiceApply_Edit"
		/// through CommonFunction.Security, and any other tag, including an empty one, returns
		/// true.
		/// </summary>
		private bool SecurityOperation(object sender,string KeyString)
		{
			string FormID;
			if(KeyString == "")
				return true;
			switch(KeyString)
			{
				case "CopyButton":
					FormID = "Xs_InvoiceApply_Edit";
					return ZENLEREX.Win.Common.CommonFunction.Security(FormID);
				case "AddButton":
					FormID = "Xs_InvoiceApply_Edit";
					return ZENLEREX.Win.Common.CommonFunction.Security(FormID);
				default:
					return true;
			}
		}
		#endregion
	}
}
