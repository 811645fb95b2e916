/*
 * Bill form with a header of style-driven inputs above a GridInput of lines. The current bill is
 * QueryCondition, a one-row Name/Value table keyed on QueryConditionObjectCode. Subclasses set the
 * server object codes and the style code, call the query, save, delete or check operations, and
 * show results through BillBrowseData. Paging only moves QueryCondition through QueryData and does
 * not load the bill. OperationState switches between new, edit and browse, clearing the inputs for
 * new and toggling read-only.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 单据窗体：表头输入控件与分录表格，单据的查询、保存、删除、审核与翻页
	/// </summary>
	public class FrmBill : FrmBase
	{
		private GridInput grid = new GridInput();
		private int operationState = OperationStateEnumObj.ReadState;
		public string BillCodeObjectCode;
		public string BillIdNumberCode;
		public string BillIDObjectCode;
		public string CheckObjectCode;
		public string GetKyYearPeriodDateObjectCode;
		public string QueryConditionObjectCode;
		public string ServerAbandonCheckOperationObjectCode;
		public string ServerCheckOperationObjectCode;
		public string ServerDelOperationObjectCode;
		public string ServerInsertOperationObjectCode;
		public string ServerQueryOperationObjectCode;
		public string ServerUpdateOperationObjectCode;
		/// <summary>
		/// 不是列表式单据：表格显示分录（DetailTable），否则显示主表
		/// </summary>
		public bool NotBillList;
		/// <summary>
		/// 复制：浏览到的内容作为新单据，保留新的单据号，不带审核信息
		/// </summary>
		public bool Copy;
		/// <summary>
		/// 当前单据的条件（Name、Value）
		/// </summary>
		public DataTable QueryCondition;
		/// <summary>
		/// 列表的查询结果，用于翻页
		/// </summary>
		public DataTable QueryData;
		public string GridInputName = "Grid";
		public string MainTableName = "MainTable";
		public event GridInput.RowChangeEventHandler InputGridCellEditChange;
		public event GridInput.RowEventHandler InputGridBeforeDeleteRow;
		public event EventHandler InputTextTextChangedLeave;
		public event EventHandler OperationStateChange;

		public FrmBill()
		{
			// The grid takes the default name Grid here; changing GridInputName afterwards does
			// not rename it.
			this.grid.Name = this.GridInputName;
			this.grid.Dock = DockStyle.Fill;
			// Grid edits are re-raised with only the row number, so subclasses can react without
			// C1FlexGrid event types.
			this.grid.AfterEdit += delegate(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
			{
				if(this.InputGridCellEditChange != null)
					this.InputGridCellEditChange(this.grid, new GridInput.RowChangeEventArgs(e.Row));
			};
			this.grid.BeforeDeleteRow += delegate(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
			{
				// GridInput's own handler, attached in its constructor, runs first and cancels
				// deletes at or past the total row, so subscribers only hear about data rows.
				if(!e.Cancel && this.InputGridBeforeDeleteRow != null)
					this.InputGridBeforeDeleteRow(this.grid, new GridInput.RowChangeEventArgs(e.Row));
			};
			this.Controls.Add(this.grid);
			// The front control is docked last, so the fill grid takes only the space left by the
			// top panel and the toolbar.
			this.grid.BringToFront();
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		public string InputTextStylesCode
		{
			set
			{
				// Inputs are built first, then each text input forwards its changed-on-leave
				// event. Everything starts read-only, as in browse.
				this.CreateInputControls(value, this.grid);
				foreach(Control Input in this.InputControls)
					if(Input is MyInputText)
						((MyInputText)Input).TextChangedLeave += delegate(object sender, EventArgs e)
						{
							if(this.InputTextTextChangedLeave != null)
								this.InputTextTextChangedLeave(sender, e);
						};
				this.SetReadOnly(true);
			}
		}

		/// <summary>
		/// 操作状态：新增时清空单据；新增、修改时按样式开放输入，浏览时只读
		/// </summary>
		public int OperationState
		{
			get { return this.operationState; }
			set
			{
				this.operationState = value;
				// NewState clears the header and grid before SetReadOnly reopens them. Any value
				// outside 0 to 2 makes the caption array index below throw.
				if(value == OperationStateEnumObj.NewState)
					this.BillInputControlResume();
				this.SetReadOnly(value == OperationStateEnumObj.ReadState);
				// With EditState (1), the caption becomes Title followed by ---修改.
				this.Text = this.Title + "---" + new string[] { "新增", "修改", "浏览" }[value];
				if(this.OperationStateChange != null)
					this.OperationStateChange(this, EventArgs.Empty);
			}
		}

		private void SetReadOnly(bool ReadOnly)
		{
			foreach(Control Input in this.InputControls)
			{
				// An input whose style is not editable stays read-only in every state; the grid
				// follows only the form-wide flag.
				bool InputReadOnly = ReadOnly || !((InputStyle)Input.Tag).Editable;
				if(Input is MyInputText)
					((MyInputText)Input).ReadOnly = InputReadOnly;
				else
					((InputComboBox)Input).ReadOnly = InputReadOnly;
			}
			this.grid.AllowEditing = !ReadOnly;
		}

		/// <summary>
		/// 表头与表格恢复默认值，只读
		/// </summary>
		public void BillInputControlResume()
		{
			this.InputControlResume();
			// With ReferenceDataOperation off, assigning an empty table leaves only the fixed rows
			// and the total row, if there is one.
			this.grid.GridDataSource = new DataTable();
			this.SetReadOnly(true);
		}

		/// <summary>
		/// 显示单据数据；Refer 为 true 时只把主表第一行的同名列带入表头
		/// </summary>
		public void BillBrowseData(DataSet Data, bool Refer)
		{
			DataTable Main = Data.Tables[this.MainTableName];
			foreach(Control Input in this.InputControls)
			{
				// An input is skipped when there is no main row or no column of its name. When
				// copying, the bill ID and bill code inputs keep their current text.
				if(Main.Rows.Count == 0 || !Main.Columns.Contains(Input.Name) || this.Copy && (Input.Name == this.BillIDObjectCode || Input.Name == this.BillCodeObjectCode))
					continue;
				// When copying, inputs whose names start with Check are cleared rather than
				// filled.
				Input.Text = this.Copy && Input.Name.StartsWith("Check") ? "" : Main.Rows[0][Input.Name].ToString();
			}
			if(!Refer)
				this.grid.GridDataSource = Data.Tables[this.NotBillList ? "DetailTable" : this.MainTableName];
		}

		/// <summary>
		/// 检查必填的表头输入与表格
		/// </summary>
		public bool BillDataValidity()
		{
			foreach(Control Input in this.InputControls)
			{
				InputStyle Style = (InputStyle)Input.Tag;
				if(Style.Required && Input.Text.Trim() == "")
				{
					MessageWindow.Show(Style.Caption + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return false;
				}
			}
			// Header checks stop at the first empty required input, and only then is the grid
			// checked.
			return this.grid.DataValidity();
		}

		/// <summary>
		/// 单据数据：主表一行表头，分录表 DetailTable
		/// </summary>
		public DataSet GetBillData
		{
			get
			{
				DataSet Data = new DataSet();
				DataTable Main = Data.Tables.Add(this.MainTableName);
				foreach(Control Input in this.InputControls)
					Main.Columns.Add(Input.Name);
				DataRow Row = Main.NewRow();
				foreach(Control Input in this.InputControls)
					Row[Input.Name] = Input.Text;
				Main.Rows.Add(Row);
				// The getter builds a new table on each call, so renaming it to DetailTable does
				// not affect the grid.
				DataTable Detail = this.grid.GridDataSource;
				Detail.TableName = "DetailTable";
				Data.Tables.Add(Detail);
				return Data;
			}
		}

		public bool QueryOperation(string ObjectCode, out DataSet MessageSet)
		{
			MessageSet = null;
			// When there is no current bill, nothing is sent and false is returned with MessageSet
			// null. Callers must not read an Exception table in that case.
			if(this.QueryCondition == null || this.QueryCondition.Rows.Count == 0 || this.QueryCondition.Rows[0]["Value"].ToString().Trim() == "")
				return false;
			return CommonFunction.ServerOperation(ObjectCode, CommonFunction.ConditionData(this.QueryCondition), out MessageSet);
		}

		/// <summary>
		/// 保存单据，成功后 QueryCondition 指向保存的单据
		/// </summary>
		public bool SaveOperation(string ObjectCode, DataSet Data, out DataSet MessageSet)
		{
			// An input named QueryConditionObjectCode must exist. Its text becomes the current
			// bill only if the save succeeds.
			DataTable Condition = CommonFunction.ConditionTable(this.QueryConditionObjectCode, this.FindControl(this.QueryConditionObjectCode).Text);
			// A copy goes into Data because Condition itself is kept in QueryCondition, and a
			// table belongs to one DataSet only.
			Data.Tables.Add(Condition.Copy());
			if(!CommonFunction.ServerOperation(ObjectCode, Data, out MessageSet))
				return false;
			this.QueryCondition = Condition;
			return true;
		}

		/// <summary>
		/// 删除单据，成功后 QueryCondition 指向查询结果中的下一张单据，没有时为 null
		/// </summary>
		public bool DeleteOperation(string ObjectCode, out DataSet MessageSet)
		{
			if(!CommonFunction.ServerOperation(ObjectCode, CommonFunction.ConditionData(this.QueryCondition), out MessageSet))
				return false;
			// Position is taken before QueryCondition is cleared, because it finds the deleted
			// bill through that condition.
			int Index = this.Position();
			if(Index >= 0)
				this.QueryData.Rows.RemoveAt(Index);
			this.QueryCondition = null;
			if(this.QueryData != null && this.QueryData.Rows.Count > 0)
				this.MoveTo(Math.Min(Math.Max(Index, 0), this.QueryData.Rows.Count - 1));
			return true;
		}

		public bool CheckOperation(string ObjectCode, DataTable Condition, out DataSet MessageSet)
		{
			return CommonFunction.ServerOperation(ObjectCode, CommonFunction.ConditionData(Condition), out MessageSet);
		}

		/// <summary>
		/// 当前单据在查询结果中的位置，不在其中时为 -1
		/// </summary>
		private int Position()
		{
			if(this.QueryData == null || this.QueryCondition == null || this.QueryCondition.Rows.Count == 0)
				return -1;
			DataRow[] Found = this.QueryData.Select(this.QueryConditionObjectCode + " = '" + this.QueryCondition.Rows[0]["Value"] + "'");
			// If keys repeat, only the first matching row counts.
			return Found.Length == 0 ? -1 : this.QueryData.Rows.IndexOf(Found[0]);
		}

		/// <summary>
		/// 定位到查询结果的第 Index 张单据；越界或就是当前单据时返回 false
		/// </summary>
		private bool MoveTo(int Index)
		{
			// Comparing with Position stops a move onto the bill already shown, so HeadPage on the
			// first bill returns false.
			if(this.QueryData == null || Index < 0 || Index >= this.QueryData.Rows.Count || Index == this.Position())
				return false;
			this.QueryCondition = CommonFunction.ConditionTable(this.QueryConditionObjectCode, this.QueryData.Rows[Index][this.QueryConditionObjectCode].ToString());
			return true;
		}

		public bool HeadPage()
		{
			return this.MoveTo(0);
		}

		public bool TopPage()
		{
			// With no current bill, Position is -1. TopPage then asks for -2 and fails, while
			// DownPage asks for 0 and lands on the first bill.
			return this.MoveTo(this.Position() - 1);
		}

		public bool DownPage()
		{
			return this.MoveTo(this.Position() + 1);
		}

		public bool EndPage()
		{
			// An empty list asks for index -1, which MoveTo rejects.
			return this.QueryData != null && this.MoveTo(this.QueryData.Rows.Count - 1);
		}

		/// <summary>
		/// 取新的单据 ID 与单据号
		/// </summary>
		public bool GetBillIdCode(string CompanyID, string NumberCode, string BillDate, string Reserved, bool ReservedFlag, out string BillID, out string BillCode)
		{
			DataSet ReturnSet;
			BillID = BillCode = "";
			// On success, the first row of the first returned table gives both values. On failure
			// both stay empty and the server's message is shown.
			if(!CommonFunction.ServerOperation("Sys_GetBillIdCode", CommonFunction.ConditionData(CommonFunction.ConditionTable("CompanyID", CompanyID, "NumberCode", NumberCode, "BillDate", BillDate)), out ReturnSet))
			{
				MessageWindow.Show(ReturnSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return false;
			}
			BillID = ReturnSet.Tables[0].Rows[0]["BillID"].ToString();
			BillCode = ReturnSet.Tables[0].Rows[0]["BillCode"].ToString();
			return true;
		}
	}
}
