/*
 * Edits one invoice application bill on top of the FrmBill base form, with one header record plus
 * a grid of lines. Toolbar clicks and keyboard shortcuts are routed by button tag, or by key, to
 * the operation methods. Those methods call base-class query, save, delete and check operations,
 * using the server object codes assigned in InitializeComponent. OperationState controls which
 * buttons are enabled, and ToolStateData then narrows Check and Abandon Check by whether the
 * checker field holds a value. Referencing consignment data fills the grid; GridReferMoney then
 * totals it and calls TextChangedSum, which splits the goods money around the standard price held
 * in the shared dStandPrice field.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Frm;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Xs
{
	public class Xs_InvoiceApply : ZENLEREX.Win.Frm.FrmBill
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.Windows.Forms.ToolBarButton AddButton;
		/// <summary>
		/// The Tag strings on these buttons, not the fields themselves, are what
		/// toolBarBase_ButtonClick and SecurityOperation switch on, so a tag and its case label
		/// must change together.
		/// </summary>
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton SaveButton;
		private System.Windows.Forms.ToolBarButton QuitButton;
		private System.Windows.Forms.ToolBarButton HeadRowButton;
		private System.Windows.Forms.ToolBarButton TopRowButton;
		private System.Windows.Forms.ToolBarButton DownRowButton;
		private System.Windows.Forms.ToolBarButton EndRowButton;
		/// <summary>
		/// Separator buttons have no Tag, so toolBarBase_ButtonClick returns early for them.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton AbandonCheckButton;
		private System.Windows.Forms.ToolBarButton CheckButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton ReferButton;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem ReferQuotation;
		private System.Windows.Forms.MenuItem ReferOrder;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Standard unit price copied from the ChinaPrice field by GridReferMoney. While it stays
		/// 0, TextChangedSum puts all goods money into the first amount; once it is nonzero, any
		/// price above it is moved into the second amount.
		/// </summary>
		private decimal dStandPrice=0;

		public Xs_InvoiceApply()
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
			// Managed components are released only on an explicit dispose, before the base form
			// cleans up its own resources.
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new ResourceManager(typeof(Xs_InvoiceApply));
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.SaveButton = new System.Windows.Forms.ToolBarButton();
			this.QuitButton = new System.Windows.Forms.ToolBarButton();
			this.HeadRowButton = new System.Windows.Forms.ToolBarButton();
			this.TopRowButton = new System.Windows.Forms.ToolBarButton();
			this.DownRowButton = new System.Windows.Forms.ToolBarButton();
			this.EndRowButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.AbandonCheckButton = new System.Windows.Forms.ToolBarButton();
			this.CheckButton = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ReferButton = new System.Windows.Forms.ToolBarButton();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.ReferOrder = new System.Windows.Forms.MenuItem();
			this.ReferQuotation = new System.Windows.Forms.MenuItem();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.AddButton,
																							this.UpdateButton,
																							this.DelButton,
																							this.SaveButton,
																							this.QuitButton,
																							this.toolBarButton3,
																							this.ReferButton,
																							this.toolBarButton5,
																							this.CheckButton,
																							this.AbandonCheckButton,
																							this.toolBarButton1,
																							this.HeadRowButton,
																							this.TopRowButton,
																							this.DownRowButton,
																							this.EndRowButton,
																							this.toolBarButton2,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.ButtonSize = new System.Drawing.Size(27, 26);
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1238, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 0;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一张单据(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 1;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前单据(F3)";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 3;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			// 
			// SaveButton
			// 
			this.SaveButton.ImageIndex = 2;
			this.SaveButton.Tag = "SaveButton";
			this.SaveButton.Text = "保存";
			this.SaveButton.ToolTipText = "保存单据(F6)";
			// 
			// QuitButton
			// 
			this.QuitButton.ImageIndex = 4;
			this.QuitButton.Tag = "QuitButton";
			this.QuitButton.Text = "放弃";
			// 
			// HeadRowButton
			// 
			this.HeadRowButton.ImageIndex = 8;
			this.HeadRowButton.Tag = "HeadRowButton";
			this.HeadRowButton.Text = "首张";
			this.HeadRowButton.ToolTipText = "定位首张单据(Ctrl+Home)";
			// 
			// TopRowButton
			// 
			this.TopRowButton.ImageIndex = 9;
			this.TopRowButton.Tag = "TopRowButton";
			this.TopRowButton.Text = "上张";
			this.TopRowButton.ToolTipText = "定位上张单据(Ctrl+PageUp)";
			// 
			// DownRowButton
			// 
			this.DownRowButton.ImageIndex = 10;
			this.DownRowButton.Tag = "DownRowButton";
			this.DownRowButton.Text = "下张";
			this.DownRowButton.ToolTipText = "定位下张单据(Ctrl+PageDown)";
			// 
			// EndRowButton
			// 
			this.EndRowButton.ImageIndex = 11;
			this.EndRowButton.Tag = "EndRowButton";
			this.EndRowButton.Text = "末张";
			this.EndRowButton.ToolTipText = "定位末张单据(Ctrl+End)";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Pushed = true;
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 13;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// AbandonCheckButton
			// 
			this.AbandonCheckButton.ImageIndex = 6;
			this.AbandonCheckButton.Tag = "AbandonCheckButton";
			this.AbandonCheckButton.Text = "弃审";
			// 
			// CheckButton
			// 
			this.CheckButton.ImageIndex = 5;
			this.CheckButton.Tag = "CheckButton";
			this.CheckButton.Text = "审核";
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 12;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ReferButton
			// 
			this.ReferButton.ImageIndex = 7;
			this.ReferButton.Tag = "ReferButton";
			this.ReferButton.Text = "引用";
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.ReferOrder,
																						 this.ReferQuotation});
			// 
			// ReferOrder
			// 
			this.ReferOrder.Index = 0;
			this.ReferOrder.Text = "";
			// 
			// ReferQuotation
			// 
			this.ReferQuotation.Index = 1;
			this.ReferQuotation.Text = "";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Xs_InvoiceApply
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BillCodeObjectCode = "InvoiceApplyCode";
			this.BillIdNumberCode = "1465";
			this.BillIDObjectCode = "InvoiceApplyMainID";
			this.CheckObjectCode = "Checker";
			this.ClientSize = new System.Drawing.Size(792, 403);
			this.GetKyYearPeriodDateObjectCode = "BillDate";
			this.InputTextStylesCode = "Xs_InvoiceApply";
			this.Name = "Xs_InvoiceApply";
			this.NotBillList = true;
			this.QueryConditionObjectCode = "InvoiceApplyMainID";
			this.ServerAbandonCheckOperationObjectCode = "Xs_InvoiceApply_AbandonCheck";
			this.ServerCheckOperationObjectCode = "Xs_InvoiceApply_Check";
			this.ServerDelOperationObjectCode = "Xs_InvoiceApply_Delete";
			this.ServerInsertOperationObjectCode = "Xs_InvoiceApply_Insert";
			this.ServerQueryOperationObjectCode = "Xs_InvoiceApply_QueryOne";
			this.ServerUpdateOperationObjectCode = "Xs_InvoiceApply_Update";
			this.Text = "FrmBill---新增";
			this.InputGridCellEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.Xs_InvoiceApply_InputGridCellEditChange);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Xs_InvoiceApply_KeyDown);
			this.InputGridBeforeDeleteRow += new ZENLEREX.Win.UserControl.GridInput.RowEventHandler(this.Xs_InvoiceApply_InputGridBeforeDeleteRow);
			this.InputTextTextChangedLeave += new System.EventHandler(this.Xs_InvoiceApply_InputTextTextChangedLeave);
			this.OperationStateChange += new System.EventHandler(this.Xs_InvoiceApply_OperationStateChange);
			this.Load += new System.EventHandler(this.Xs_InvoiceApply_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 设置窗体工具条状态
		/// </summary>
		private void ToolState()
		{
			// NewState and EditState enable the same set: Save, Quit and Refer, with navigation
			// and checking locked. ReadState enables the opposite set. Any other state leaves the
			// buttons as they were. ReadState turns on both Check and Abandon Check, and
			// ToolStateData then disables one of them.
			switch(this.OperationState)
			{
				case(OperationStateEnumObj.NewState):
					this.AddButton.Enabled=false;
					this.UpdateButton.Enabled=false;
					this.DelButton.Enabled=false;
					this.SaveButton.Enabled=true;
					this.QuitButton.Enabled=true;
					this.HeadRowButton.Enabled=false;
					this.TopRowButton.Enabled=false;
					this.DownRowButton.Enabled=false;
					this.EndRowButton.Enabled=false;
					this.CheckButton.Enabled=false;
					this.AbandonCheckButton.Enabled=false;
					this.ReferButton.Enabled=true;
					break;
				case(OperationStateEnumObj.EditState):
					this.AddButton.Enabled=false;
					this.UpdateButton.Enabled=false;
					this.DelButton.Enabled=false;
					this.SaveButton.Enabled=true;
					this.QuitButton.Enabled=true;
					this.HeadRowButton.Enabled=false;
					this.TopRowButton.Enabled=false;
					this.DownRowButton.Enabled=false;
					this.EndRowButton.Enabled=false;
					this.CheckButton.Enabled=false;
					this.AbandonCheckButton.Enabled=false;
					this.ReferButton.Enabled=true;
					break;
				case(OperationStateEnumObj.ReadState):
					this.AddButton.Enabled=true;
					this.UpdateButton.Enabled=true;
					this.DelButton.Enabled=true;
					this.SaveButton.Enabled=false;
					this.QuitButton.Enabled=false;
					this.HeadRowButton.Enabled=true;
					this.TopRowButton.Enabled=true;
					this.DownRowButton.Enabled=true;
					this.EndRowButton.Enabled=true;
					this.CheckButton.Enabled=true;
					this.AbandonCheckButton.Enabled=true;
					this.ReferButton.Enabled=false;
					break;
			
			}

		}

		/// <summary>
		/// 根据单据数据设置窗体工具条状态
		/// </summary>
		private void ToolStateData()
		{
			//审核状态
			if((this.FindControl(this.CheckObjectCode).Text.Trim()!="")&&(this.FindControl(this.CheckObjectCode).Text.Trim()!="null"))
			{
				// The checker field counts as checked when it holds any text other than empty or
				// the literal text "null", so only Abandon Check is offered.
				this.CheckButton.Enabled=false;
				this.AbandonCheckButton.Enabled=true;
			}
			else
			{
				// An unchecked bill offers only Check.
				this.CheckButton.Enabled=true;
				this.AbandonCheckButton.Enabled=false;
			}


		}


		/// <summary>
		/// 单据浏览方法
		/// </summary>
		private void BrowseOperation()
		{
			// MessageSet is filled by QueryOperation and may come back null on failure, which is
			// why the error branch tests it before reading the Exception table.
			System.Data.DataSet MessageSet;
			if(this.QueryOperation(this.ServerQueryOperationObjectCode,out MessageSet))
			{
				// The false argument loads the record as browsed data. This differs from
				// ReferConsignButtonOperation, which passes true for referenced data.
				this.BillBrowseData(MessageSet,false);
				//审核状态
				if(!this.Copy)
				{
					// While Copy is set, the checker state of the source bill is not pushed onto
					// the buttons.
					this.ToolStateData();
				}
			}
			else
			{
				// A failed query in read mode resets the input controls, so the fields do not keep
				// showing the previous bill.
				if(this.OperationState==OperationStateEnumObj.ReadState)
				{
					this.BillInputControlResume();
				}
				if(MessageSet!=null)
				{
					MessageWindow.Show(MessageSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		//保存按钮方法
		private void SaveButtonOperation()
		{
			// Validation runs before anything is sent; if it fails, the state and the data stay as
			// they are.
			if(!this.BillDataValidity())
			{
				return;
			}
			System.Data.DataSet MessageSet;
			// The bill data is captured once and sent with either the insert or the update server
			// code.
			System.Data.DataSet SaveDataSet =this.GetBillData;
			
			// Only NewState inserts and only EditState updates; in ReadState the save does
			// nothing.
			switch(this.OperationState)
			{
				case(OperationStateEnumObj.NewState):
					if(this.SaveOperation(this.ServerInsertOperationObjectCode,SaveDataSet,out MessageSet))
					{
						// After a successful insert the form returns to ReadState, which in
						// ToolState enables navigation again.
						this.OperationState=OperationStateEnumObj.ReadState;
					}
					else
					{
                        // On failure the first row of the first table in MessageSet supplies the
                        // message, and the form stays in NewState so the user can correct the
                        // data.
                        MessageWindow.Show(MessageSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					break;
				// Same as the NewState case, except that the update operation code is used.
				case(OperationStateEnumObj.EditState):
					if(this.SaveOperation(this.ServerUpdateOperationObjectCode,SaveDataSet,out MessageSet))
					{
						this.OperationState=OperationStateEnumObj.ReadState;
					}
					else
					{
						MessageWindow.Show(MessageSet.Tables[0].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					}
					break;
			
			}

		}

		/// <summary>
		/// 删除按钮方法
		/// </summary>
		private void DelButtonOperation()
		{
			// The guards run in order: no bill ID, already checked, no query condition, then user
			// confirmation. Any one of them stops the delete before the server is called.
			System.Data.DataSet MessageSet;
			if(this.FindControl(this.QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的单据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			
			// A checked bill cannot be deleted; the same checker-field test is used as in
			// ToolStateData.
			if((this.FindControl(this.CheckObjectCode).Text.Trim()!="")&&(this.FindControl(this.CheckObjectCode).Text.Trim()!="null"))
			{
				MessageWindow.Show("当前单据已审核,不能删除！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// QueryCondition identifies the current record, and without it DeleteOperation has
			// nothing to target, so the method returns without a message.
			if(this.QueryCondition==null)
			{
				return;
			}

			if(MessageWindow.Show("是否删除当前单据？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.No)
			{
				return;
			}
			
			// After a successful delete the controls are cleared, and the form re-browses whenever
			// QueryCondition is still set.
			if(this.DeleteOperation(this.ServerDelOperationObjectCode,out MessageSet))
			{
				this.BillInputControlResume();
				if(this.QueryCondition!=null)
				{
					this.BrowseOperation();
				}
			}
			else
			{
                // Server errors come back in a table named Exception, and its first row's Message
                // is shown.
                MessageWindow.Show(MessageSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}


		}


		/// <summary>
		/// 修改按钮方法
		/// </summary>
		private void UpdateButtonOperation()
		{

			// Uses the same empty-ID and checked guards as deletion, so a checked bill can never
			// enter EditState.
			if(this.FindControl(this.QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的单据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			
			if((this.FindControl(this.CheckObjectCode).Text.Trim()!="")&&(this.FindControl(this.CheckObjectCode).Text.Trim()!="null"))
			{
				MessageWindow.Show("当前单据已审核,不能修改！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// Switching to EditState enables Save and Quit in ToolState. The grid edit rules are
			// then reapplied, leaving every column from index 1 read-only.
			this.OperationState = OperationStateEnumObj.EditState;
			//数据控件操作性设置
			this.UptateInputControlStateData();
		}

		/// <summary>
		/// 放弃按钮方法
		/// </summary>
		private void QuitButtonOperation()
		{
			//操作状态置为读状态
			this.OperationState = OperationStateEnumObj.ReadState;
			//所有不带指定后缀的数据控件 置为不可用
			this.BillInputControlResume();
			//重新定位单据
			if(this.QueryCondition!=null)
			{
				// Quitting discards unsaved input by reloading the current record from the server,
				// provided there is a query condition to locate it.
				this.BrowseOperation();
			}
		}

		/// <summary>
		/// 审核按钮方法
		/// </summary>
		private void CheckButtonOperation()
		{
			// Only the bill ID is guarded here. An already checked bill is kept out by
			// ToolStateData, which disables the Check button.
			if(this.FindControl(this.QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的单据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// QueryCondition is copied so that the Checker and CheckDate rows added below do not
			// stay in the form's own condition table.
			System.Data.DataTable PrimaryDataTable= this.QueryCondition.Copy();
			System.Data.DataRow _DataRow;

			// The condition table holds Name/Value pairs. The checker user code and the current
			// time are appended as two more pairs, so the check operation receives the key plus
			// who checked it and when.
			_DataRow = PrimaryDataTable.NewRow();
			_DataRow["Name"] = "Checker";
			_DataRow["Value"] = StaticVariable.OperationUserCode;
			PrimaryDataTable.Rows.Add(_DataRow);
			_DataRow = PrimaryDataTable.NewRow();
			_DataRow["Name"] = "CheckDate";
			_DataRow["Value"] = StaticVariable.NewDateTime.ToString();
			PrimaryDataTable.Rows.Add(_DataRow);

			System.Data.DataSet MessageSet;
			// On success the checker code, checker name and check date are written into the local
			// fields, so there is no reload. ToolStateData then reads the new checker value and
			// swaps the buttons.
			if(this.CheckOperation(this.ServerCheckOperationObjectCode,PrimaryDataTable,out MessageSet))
			{
				((MyInputText)this.FindControl(this.CheckObjectCode)).TextBoxText=StaticVariable.OperationUserCode;
				((MyInputText)this.FindControl("CheckerName")).TextBoxText=StaticVariable.OperationUserName;
				((MyInputText)this.FindControl("CheckDate")).TextBoxText=StaticVariable.NewDateTime.ToString();
				this.ToolStateData();
			}
			else{
				MessageWindow.Show(MessageSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}


		}

		/// <summary>
		/// 弃审按钮方法
		/// </summary>
		private void AbandonCheckButtonOperation()
		{
			if(this.FindControl(this.QueryConditionObjectCode).Text.Trim()=="")
			{
				MessageWindow.Show("当前无可操作的单据！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// Abandoning a check sends only the copied key conditions, with no checker or date
			// rows.
			System.Data.DataTable PrimaryDataTable= this.QueryCondition.Copy();

			System.Data.DataSet MessageSet;
			// Clearing the checker field on success is what makes ToolStateData enable Check again
			// and allows Update and Delete.
			if(this.CheckOperation(this.ServerAbandonCheckOperationObjectCode,PrimaryDataTable,out MessageSet))
			{
				((MyInputText)this.FindControl(this.CheckObjectCode)).TextBoxText="";
				((MyInputText)this.FindControl("CheckerName")).TextBoxText="";
				((MyInputText)this.FindControl("CheckDate")).TextBoxText="";
				this.ToolStateData();
			}
			else{
                MessageWindow.Show(MessageSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}


		}


		/// <summary>
		/// 首张单据方法
		/// </summary>
		private void HeadRowButtonOperation()
		{
			// The record is reloaded only when the base form reports that it moved to the first
			// position.
			if(this.HeadPage())
			{
				this.BrowseOperation();
			}
		}

		/// <summary>
		/// 末张单据按钮方法
		/// </summary>
		private void EndRowButtonOperation()
		{
			if(this.EndPage())
			{
				this.BrowseOperation();
			}
		}

		/// <summary>
		/// 上张单据按钮方法
		/// </summary>
		private void TopRowButtonOperation()
		{
			// If there is no previous record, the method falls back to the first record and still
			// browses it.
			if(this.TopPage())
			{
				this.BrowseOperation();
			}
			else if(this.HeadPage()) 
			{
				this.BrowseOperation();
			}
		}

		/// <summary>
		/// 下张单据按纽方法
		/// </summary>
		private void DownRowButtonOperation()
		{
			// If there is no next record, the method falls back to the last record and still
			// browses it.
			if(this.DownPage())
			{
				this.BrowseOperation();
			}
			else if(this.EndPage()) 
			{
				this.BrowseOperation();
			}
		}


		/// <summary>
		/// 获得业务单据业务码
		/// </summary>
		private void GetBillIdCodeOperation()
		{

			// The bill number depends on the company selected in CompanyID. With no selection the
			// method returns and leaves the code and ID fields as they are.
			ZENLEREX.Win.UserControl.InputComboBox _InputComboBox = (ZENLEREX.Win.UserControl.InputComboBox)this.FindControl("CompanyID");
			if (_InputComboBox.SelectedValue == null)		//为空退出
				return;

			string _BillID,_BillCode;
			// Passes the company value, the bill number code and the text of the bill date field.
			// On success the generated code and ID are written into the fields named by
			// BillCodeObjectCode and BillIDObjectCode.
			if (this.GetBillIdCode(_InputComboBox.SelectedValue.ToString(), this.BillIdNumberCode,this.FindControl(this.GetKyYearPeriodDateObjectCode).Text,"",false, out _BillID, out _BillCode))
			{
				this.FindControl(this.BillCodeObjectCode).Text = _BillCode;
				this.FindControl(this.BillIDObjectCode).Text = _BillID;
			}

		}

		/// <summary>
		/// 窗体工具条按钮事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separator buttons carry no Tag and are ignored.
			if(e.Button.Tag==null)
			{
				return;
			}
			// The permission check runs before any action; a refusal returns silently, and any
			// message is left to CommonFunction.Security.
			if(!this.SecurityOperation(sender,e.Button.Tag.ToString()))
			{
				return;
			}
			switch(e.Button.Tag.ToString())
			{
				case("AddButton"):			//新增
					// Besides changing state, the grid edit rules are reapplied so the new bill's
					// grid follows the same column locks.
					this.OperationState = OperationStateEnumObj.NewState;
					this.UptateInputControlStateData();
					break;
				case("UpdateButton"):		//修改
					this.UpdateButtonOperation();
					break;
				case("QuitButton"):			//取消
					this.QuitButtonOperation();
					break;
				case("SaveButton"):			//保存
					this.SaveButtonOperation();
					break;
				case("DelButton"):			//删除
					this.DelButtonOperation();
					break;
				case("ReferButton"):		//引用
					this.ReferConsignButtonOperation();
					break;
				case("CheckButton"):		//审核
					this.CheckButtonOperation();
					break;
				case("AbandonCheckButton"):	//弃审
					this.AbandonCheckButtonOperation();
					break;
				case("HeadRowButton"):		//首张
					this.HeadRowButtonOperation();
					break;
				case("EndRowButton"):		//末张
					this.EndRowButtonOperation();
					break;
				case("TopRowButton"):		//上张
					this.TopRowButtonOperation();
					break;
				case("DownRowButton"):		//下张
					this.DownRowButtonOperation();
					break;
				case("SysHelpButton"):		//系统帮助
					// Help is opened by sending an F1 keystroke to the active window instead of by
					// calling a help API.
					SendKeys.Send("{F1}");
					break;
				case("ExitButton"):			//退出
					this.Close();
					break;
			}
		
		}

		/// <summary>
		/// 操作状态改变事件,系统自动设置
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Xs_InvoiceApply_OperationStateChange(object sender, System.EventArgs e)
		{
			//工具条可用性设置
			this.ToolState();
			//新增状态
			if(this.OperationState==OperationStateEnumObj.NewState)
			{
				//获得业务单据业务码
				this.GetBillIdCodeOperation();
			}
			//读状态
			if(this.OperationState==OperationStateEnumObj.ReadState)
			{
				//数据控件操作性设置
				this.ToolStateData();
			}
			//数据控件操作性设置
			this.UptateInputControlStateData();
		}

		/// <summary>
		/// 窗体装载完成方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Xs_InvoiceApply_Load(object sender, System.EventArgs e)
		{
			//工具条可用性设置
			this.ToolState();

			// A record is loaded on open in read mode or when copying. Copy is reset afterwards,
			// so later browses apply ToolStateData again.
			if(this.OperationState==OperationStateEnumObj.ReadState||this.Copy)
			{
				this.BrowseOperation();
				this.Copy=false;
			}

			#region Grid设置
			// AllowEditing is switched on for the grid as a whole, then every column from index 1
			// upward is locked. Column 0 keeps whatever setting it had.
			ZENLEREX.Win.UserControl.GridInput _GridInput=(ZENLEREX.Win.UserControl.GridInput)this.FindControl(this.GridInputName);

			//设置允许编辑模式
			_GridInput.AllowEditing = true;
			//获取cols数量,第一列不允许编辑
			for(int i =1;i<_GridInput.Cols.Count;i++)
			{
				_GridInput.Cols[i].AllowEditing=false;
			}
			_GridInput.AllowDelete=true;
			// After a row is deleted, the totals and the first and second money split are
			// recalculated through GridReferMoney.
			_GridInput.AfterDeleteRow+=new C1.Win.C1FlexGrid.RowColEventHandler(_GridInput_AfterDeleteRow);
			
			#endregion


		}
		/// <summary>
		/// Grid 删除行时候发生的事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _GridInput_AfterDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
            //Grid中的合计的计算
            GridReferMoney();
		}

		private void Xs_InvoiceApply_InputGridCellEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{
		}
		/// <summary>
		/// 键盘事件自动应用程序主窗体
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Xs_InvoiceApply_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Each shortcut acts only while its toolbar button is enabled, so keys follow the same
			// state rules as ToolState.
			switch(e.KeyCode)
			{
				case Keys.F5:				//新增单据
					if(this.AddButton.Enabled==true)
					{
						if(!this.SecurityOperation(sender,this.AddButton.Tag.ToString()))
						{
							return;
						}
						// F5 sets NewState but does not reapply the grid edit rules the way the
						// toolbar Add case does.
						this.OperationState = OperationStateEnumObj.NewState;
					}
					break;
				case Keys.F3:				//修改单据
					if(this.UpdateButton.Enabled==true)
					{
						if(!this.SecurityOperation(sender,this.UpdateButton.Tag.ToString()))
						{
							return;
						}
						this.UpdateButtonOperation();
					}
					break;
				case Keys.F6:				//保存单据
					if(this.SaveButton.Enabled==true)
					{
						// SecurityOperation has no rule for SaveButton and would return true, so
						// F6 calls save directly.
						this.SaveButtonOperation();
					}
					break;
				case Keys.PageDown:			//定位下张单据
					// PageDown/PageUp/Home/End act only with Ctrl held, so plain keys keep their
					// normal behaviour in input controls.
					if((ModifierKeys & Keys.Control)==Keys.Control && this.DownRowButton.Enabled==true)
					{
						this.DownRowButtonOperation();
					}
					break;
				case Keys.PageUp:			//定位上张单据
					if((ModifierKeys & Keys.Control)==Keys.Control && this.TopRowButton.Enabled==true)
					{
						this.TopRowButtonOperation();
					}
					break;
				case Keys.Home:				//定位首张单据
					if((ModifierKeys & Keys.Control)==Keys.Control && this.HeadRowButton.Enabled==true)
					{
						this.HeadRowButtonOperation();
					}
					break;
				case Keys.End:				//定位末张单据
					if((ModifierKeys & Keys.Control)==Keys.Control && this.EndRowButton.Enabled==true)
					{
						this.EndRowButtonOperation();
					}
					break;
				// F4 is caught and does nothing.
				case Keys.F4:
					break;
			}

		}

		/// <summary>
		/// Maps a button tag to a permission code. An empty tag passes.
		/// </summary>
		private bool SecurityOperation(object sender, string KeyString)
		{
			if(KeyString.Trim()=="")
			{
				return true;
			}

			//增加权限
			string AddOpjectCode="Xs_InvoiceApply_Edit";
			//审核权限
			string CheckOpjectCode="Xs_InvoiceApply_Check";

			// Add, Update and Delete share the edit permission, and Check and Abandon Check share
			// the check permission. Any other tag, such as Save or navigation, is allowed.
			switch(KeyString)
			{
				case("AddButton"):			//新增
					return ZENLEREX.Win.Common.CommonFunction.Security(AddOpjectCode);
				case("UpdateButton"):		//修改
					return ZENLEREX.Win.Common.CommonFunction.Security(AddOpjectCode);
				case("DelButton"):			//删除
					return ZENLEREX.Win.Common.CommonFunction.Security(AddOpjectCode);
				case("CheckButton"):		//审核
					return ZENLEREX.Win.Common.CommonFunction.Security(CheckOpjectCode);
				case("AbandonCheckButton"):	//弃审
					return ZENLEREX.Win.Common.CommonFunction.Security(CheckOpjectCode);
			}
			return true;
		}

		private void Xs_InvoiceApply_InputTextTextChangedLeave(object sender, System.EventArgs e)
		{
			// The sender is assumed to be a MyInputText; the event fires when an input text loses
			// focus after a change.
			ZENLEREX.Win.UserControl.MyInputText _MyInputText=(ZENLEREX.Win.UserControl.MyInputText)sender;
			this.TextChangedSum(_MyInputText);

		}

		private void TextChangedSum(ZENLEREX.Win.UserControl.MyInputText _Inputtext)
		{
			// Reads SumQuantity and SumMoney as the basis for every branch. Empty fields count as
			// 0, and money is rounded through MoneyDeci.
			ZENLEREX.Win.UserControl.MyInputText _SumQuantity=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumQuantity");
			ZENLEREX.Win.UserControl.MyInputText _SumMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumMoney");

			decimal dSumQuantity=0;
			decimal dSumMoney=0;
			decimal dSumFeeMoney=0;
			decimal dMoney=0;
			decimal dFirstPrice=0;
			decimal dFirstMoney=0;
			decimal dSecondMoney=0;

			if(_SumQuantity.Text.Trim()!="")
				dSumQuantity=decimal.Parse(_SumQuantity.Text.Trim());
			
			if(_SumMoney.Text.Trim()!="")
				dSumMoney=CommonFunction.MoneyDeci(decimal.Parse(_SumMoney.Text.Trim()));


			// Without a standard price, only a change to SumFeeMoney recalculates. Goods money =
			// total money - fee, and FirstPrice is that divided by quantity. All of it goes to
			// FirstMoney, and SecondMoney is written as 0.
			if(dStandPrice==0)
			{
				if(_Inputtext.Name.Trim()=="SumFeeMoney")
				{
					ZENLEREX.Win.UserControl.MyInputText _SumFeeMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumFeeMoney");
					if(_SumFeeMoney.Text.Trim()!="" && _SumFeeMoney.Text.Trim()!="0")
						dSumFeeMoney=CommonFunction.MoneyDeci(decimal.Parse(_SumFeeMoney.Text.Trim()));

					dMoney=dSumMoney-dSumFeeMoney;		//货款 = 总金额 - 手续费

					// A zero quantity leaves FirstPrice at 0 instead of dividing by zero.
					if(dSumQuantity !=0)
						dFirstPrice=CommonFunction.UnitPriceDeci(dMoney/dSumQuantity);
					
					ZENLEREX.Win.UserControl.MyInputText _FirstMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstMoney");
					ZENLEREX.Win.UserControl.MyInputText _FirstPrice=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstPrice");
					ZENLEREX.Win.UserControl.MyInputText _SecondMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SecondMoney");

					_FirstMoney.Text=dMoney.ToString();
					_FirstPrice.Text=dFirstPrice.ToString();
					_SecondMoney.Text=dSecondMoney.ToString();
					
				}

				// SecondMoney is disabled whenever the standard price is 0, whichever field
				// changed.
				ZENLEREX.Win.UserControl.MyInputText _control=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SecondMoney");
				_control.Enabled=false;
			}
			else
			{
				if(_Inputtext.Name.Trim()=="SumFeeMoney")
				{
					if(_Inputtext.Text.Trim()!="" && _Inputtext.Text.Trim()!="0")
						dSumFeeMoney=CommonFunction.MoneyDeci(decimal.Parse(_Inputtext.Text.Trim()));

					dMoney=dSumMoney-dSumFeeMoney;		//货款 = 总金额 - 手续费

					if(dSumQuantity !=0)
						dFirstPrice=CommonFunction.UnitPriceDeci(dMoney/dSumQuantity);

					// If the unit price does not exceed the standard price, all goods money stays
					// in the first amount, and SecondMoney is set to 0 and locked.
					if((dFirstPrice-dStandPrice)<=0)
					{
						dFirstMoney=dMoney;
						ZENLEREX.Win.UserControl.MyInputText _FirstMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstMoney");
						ZENLEREX.Win.UserControl.MyInputText _FirstPrice=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstPrice");
						ZENLEREX.Win.UserControl.MyInputText _SecondMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SecondMoney");

						_FirstMoney.Text=dFirstMoney.ToString();
						_FirstPrice.Text=dFirstPrice.ToString();
						_SecondMoney.Text=dSecondMoney.ToString();
						_SecondMoney.Enabled=false;
					}
					else
					{
						// The excess over the standard price times quantity becomes the second
						// amount. Example: total 1000, fee 100, quantity 10, standard 80 gives
						// goods 900 and price 90 if rounding leaves 90 unchanged. The second
						// amount is (90-80)*10=100, the first is 800, and the first price returns
						// to 80.
						dSecondMoney=(dFirstPrice-dStandPrice)*dSumQuantity;
						dFirstMoney=dMoney-dSecondMoney;
						if(dSumQuantity!=0)
							dFirstPrice=dFirstMoney/dSumQuantity;

						ZENLEREX.Win.UserControl.MyInputText _FirstMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstMoney");
						ZENLEREX.Win.UserControl.MyInputText _FirstPrice=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstPrice");
						ZENLEREX.Win.UserControl.MyInputText _SecondMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SecondMoney");

						_FirstMoney.Text=dFirstMoney.ToString();
						_FirstPrice.Text=dFirstPrice.ToString();
						_SecondMoney.Text=dSecondMoney.ToString();
						// SecondMoney is unlocked only in this over-standard case, so the user can
						// adjust the split.
						_SecondMoney.Enabled=true;
					}
					
				}

				// When the user edits SecondMoney, the typed value is used as the second amount
				// instead of recomputing it from the standard price.
				if(_Inputtext.Name.Trim()=="SecondMoney")
				{
					ZENLEREX.Win.UserControl.MyInputText _SumFeeMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumFeeMoney");
					if(_SumFeeMoney.Text.Trim()!="" && _SumFeeMoney.Text.Trim()!="0")
						dSumFeeMoney=CommonFunction.MoneyDeci(decimal.Parse(_SumFeeMoney.Text.Trim()));

					if(_Inputtext.Text.Trim()!="" && _Inputtext.Text.Trim()!="0")
						dSecondMoney=CommonFunction.MoneyDeci(decimal.Parse(_Inputtext.Text.Trim()));

					dMoney=dSumMoney-dSumFeeMoney;		//货款 = 总金额 - 手续费

					if(dSumQuantity !=0)
						dFirstPrice=CommonFunction.UnitPriceDeci(dMoney/dSumQuantity);
					
					// If the price is at or below standard, the first fields get all the goods
					// money and the typed SecondMoney text is left in place.
					if((dFirstPrice-dStandPrice)<=0)
					{
						dFirstMoney=dMoney;

						ZENLEREX.Win.UserControl.MyInputText _FirstMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstMoney");
						ZENLEREX.Win.UserControl.MyInputText _FirstPrice=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstPrice");

						_FirstMoney.Text=dFirstMoney.ToString();
						_FirstPrice.Text=dFirstPrice.ToString();
						
					}
					else
					{
						// The first amount absorbs the rest. Example: goods 900, typed second 150,
						// quantity 10 give first 750 and a first price of 75. This division is not
						// passed through UnitPriceDeci.
						dFirstMoney=dMoney-dSecondMoney;
						if(dSumQuantity!=0)
							dFirstPrice=dFirstMoney/dSumQuantity;

						ZENLEREX.Win.UserControl.MyInputText _FirstMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstMoney");
						ZENLEREX.Win.UserControl.MyInputText _FirstPrice=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("FirstPrice");
						ZENLEREX.Win.UserControl.MyInputText _SecondMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SecondMoney");

						_FirstMoney.Text=dFirstMoney.ToString();
						_FirstPrice.Text=dFirstPrice.ToString();
						_SecondMoney.Text=dSecondMoney.ToString();
					}
				}
			}
		}

		/// <summary>
		/// 引用发货单按钮方法
		/// </summary>
		private void ReferConsignButtonOperation()
		{
			// Opens the consignment reference dialog modally. Nothing changes unless it returns a
			// non-null SelectData.
			Xs_InvoiceApplyReferConsignDsc _ReferConsignDsc = new Xs_InvoiceApplyReferConsignDsc();
			//给Grid名称值
			_ReferConsignDsc.GridName="Grid";
			_ReferConsignDsc.ShowDialog();
			if(_ReferConsignDsc.SelectData!=null)
			{
				ZENLEREX.Win.UserControl.GridInput _GridInput =(ZENLEREX.Win.UserControl.GridInput) this.FindControl(this.GridInputName);
				// ReferenceDataOperation is true only while the grid source is replaced, so the
				// grid can treat this load differently from user edits.
				_GridInput.ReferenceDataOperation = true;
				_GridInput.GridDataSource = _ReferConsignDsc.SelectData.Tables[0];
				// The table is renamed to the main table name before BillBrowseData, which
				// receives the whole DataSet with true to load it as referenced data.
				_ReferConsignDsc.SelectData.Tables[0].TableName=this.MainTableName;
				_GridInput.ReferenceDataOperation = false;
				
				this.BillBrowseData(_ReferConsignDsc.SelectData,true);
				// Reapplies the column locks, since loading new grid data may have reset them.
				this.UptateInputControlStateData();

                //Grid中的合计的计算
                GridReferMoney();
				// Runs after GridReferMoney, so the grid's own totals are computed over the same
				// referenced rows.
				_GridInput.SumOperation();
				
			}
		}
		/// <summary>
		/// 设置数据控件可操作性
		/// </summary>
		private void UptateInputControlStateData()
		{
			// Same rule as in Load: the grid allows editing, but every column from index 1 upward
			// is read-only.
			ZENLEREX.Win.UserControl.GridInput _GridInput=(ZENLEREX.Win.UserControl.GridInput)this.FindControl(this.GridInputName);

			//设置允许编辑模式
			_GridInput.AllowEditing = true;
			//获取cols数量,第一列不允许编辑
			for(int i =1;i<_GridInput.Cols.Count;i++)
			{
				_GridInput.Cols[i].AllowEditing=false;
			}
		}

		/// <summary>
		/// Grid的合计的计算
		/// </summary>
		private void GridReferMoney()
		{
			// Totals are rebuilt from the grid each time and never adjusted incrementally.
			decimal sumquantity = 0;
			decimal summoney = 0;
			decimal sumprice = 0;

            //获取Grid
			ZENLEREX.Win.UserControl.GridInput _GridInput=(ZENLEREX.Win.UserControl.GridInput)this.FindControl("Grid");
			//计算合计
			for (int Row = _GridInput.Rows.Fixed; Row < _GridInput.AvailabilityDataRows + _GridInput.Rows.Fixed; Row++)
			{
				// Data rows start after the fixed rows and number AvailabilityDataRows. A row
				// whose Quantity is null is skipped entirely, including its WholeMoney.
				if(_GridInput[Row,"Quantity"]!=null)
				{
					if (_GridInput[Row,"Quantity"] != null)
						sumquantity +=decimal.Parse(_GridInput[Row,"Quantity"].ToString());
					if (_GridInput[Row,"WholeMoney"] != null)
						summoney +=CommonFunction.MoneyDeci(decimal.Parse(_GridInput[Row,"WholeMoney"].ToString()));
				}
			}
			if (sumquantity != 0)
				sumprice = CommonFunction.MoneyDeci(summoney/sumquantity);
			
            //实例化输入控件
			ZENLEREX.Win.UserControl.MyInputText _SumQuantity=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumQuantity");
			ZENLEREX.Win.UserControl.MyInputText _SumMoney=(ZENLEREX.Win.UserControl.MyInputText)this.FindControl("SumMoney");

            //设置控件的值
			_SumQuantity.Text = sumquantity.ToString();
			// Writing these fields changes the inputs that TextChangedSum reads next.
			_SumMoney.Text = summoney.ToString();

			// dStandPrice is updated only when ChinaPrice has text; otherwise the previous value
			// is kept. The method ends by running TextChangedSum as if SumFeeMoney had changed, so
			// the first and second split follows the new totals.
			if(this.FindControl("ChinaPrice").Text.Trim()!="")
				dStandPrice=decimal.Parse(this.FindControl("ChinaPrice").Text.Trim());

            //合计计算
			TextChangedSum((ZENLEREX.Win.UserControl.MyInputText) this.FindControl("SumFeeMoney"));
		
		}

		private void Xs_InvoiceApply_InputGridBeforeDeleteRow(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
		{

		}
	}
}
