/*
 * Base form shared by the list, bill, lookup and condition forms. A subclass passes a style code
 * to CreateInputControls, which adds text or company inputs to a top panel and grid columns to a
 * given grid, then resets them to their defaults. CreateCondition turns those inputs into a filter
 * string. ServerQuery sends a filter to the server and shows the server's message on failure. F1,
 * or a toolbar button tagged SysHelpButton, shows help built from the toolbar buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 窗体基类：工具条、按输入样式生成的输入控件、F1 帮助
	/// </summary>
	public class FrmBase : Form
	{
		protected ToolBar toolBarBase = new ToolBar();
		protected ImageList imageListBase = new ImageList();
		protected FlowLayoutPanel InputPanel = new FlowLayoutPanel();
		/// <summary>
		/// 按输入样式生成的输入控件，Tag 是其 InputStyle
		/// </summary>
		protected List<Control> InputControls = new List<Control>();
		protected string Title = "";

		public FrmBase()
		{
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.Appearance = ToolBarAppearance.Flat;
			this.toolBarBase.TextAlign = ToolBarTextAlign.Right;
			this.InputPanel.Dock = DockStyle.Top;
			this.InputPanel.AutoSize = true;
			this.KeyPreview = true;
			// Mono 的 SendKeys 送不出 {F1}，“帮助”按钮（Tag 为 SysHelpButton）在此直接显示帮助
			this.toolBarBase.ButtonClick += delegate(object sender, ToolBarButtonClickEventArgs e)
			{
				if("SysHelpButton".Equals(e.Button.Tag))
					this.ShowHelp();
			};
			// Controls added later are docked first, so the toolbar, added after the panel, takes
			// the top edge above it.
			this.Controls.Add(this.InputPanel);
			this.Controls.Add(this.toolBarBase);
		}

		protected override void OnLoad(EventArgs e)
		{
			// This runs at load time so that buttons added by subclass constructors are counted. A
			// form with no buttons shows no empty strip.
			this.toolBarBase.Visible = this.toolBarBase.Buttons.Count > 0;
			base.OnLoad(e);
		}

		public Control FindControl(string Name)
		{
			Control[] Found = this.Controls.Find(Name, true);
			// Searches child controls at every depth, so inputs inside InputPanel are found.
			// Returns the first match, or null.
			return Found.Length == 0 ? null : Found[0];
		}

		/// <summary>
		/// 按样式代码生成输入控件，表格列加到 Grid
		/// </summary>
		protected void CreateInputControls(string StylesCode, GridInput Grid)
		{
			foreach(InputStyle Style in InputStyle.Fields(StylesCode))
			{
				// A title line sets both the caption and Title, which help and the bill state
				// captions reuse. Grid may be null only when the style code has no column, sum or
				// check kinds.
				if(Style.Kind == "title")
					this.Text = this.Title = Style.Caption;
				else if(Style.IsColumn)
					Grid.AddColumn(Style);
				else
				{
					// Every kind other than title, the column kinds and company, such as text or
					// date, becomes a text box.
					Control Input = Style.Kind == "company" ? (Control)new InputComboBox(Style) : new MyInputText(Style);
					this.InputControls.Add(Input);
					this.InputPanel.Controls.Add(Input);
				}
			}
			this.InputControlResume();
		}

		/// <summary>
		/// 输入控件恢复默认值
		/// </summary>
		public void InputControlResume()
		{
			foreach(Control Input in this.InputControls)
				Input.Text = ((InputStyle)Input.Tag).DefaultValue;
		}

		/// <summary>
		/// 按过滤条件调用服务器查询，结果表名为 TableName；失败时提示并返回 null
		/// </summary>
		protected DataTable ServerQuery(string ObjectCode, string Filter, string TableName)
		{
			DataSet ReturnSet;
			if(!CommonFunction.ServerOperation(ObjectCode, CommonFunction.ConditionData(CommonFunction.ConditionTable("Filter", Filter)), out ReturnSet))
			{
				MessageWindow.Show(ReturnSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return null;
			}
			// Only the first returned table is used, and it is renamed to the name the caller
			// chose.
			ReturnSet.Tables[0].TableName = TableName;
			return ReturnSet.Tables[0];
		}

		/// <summary>
		/// 由输入控件生成查询条件；控件名为“列名 运算符”，空的不参与，日期不合法时提示并返回 false
		/// </summary>
		protected bool CreateCondition(out string Condition)
		{
			Condition = "";
			foreach(Control Input in this.InputControls)
			{
				InputStyle Style = (InputStyle)Input.Tag;
				// Doubling quotes keeps a value such as it's inside the single-quoted literal.
				string Value = Input.Text.Trim().Replace("'", "''");
				DateTime Date;
				if(Value == "")
					continue;
				if(Style.Kind == "date")
				{
					if(!DateTime.TryParse(Value, out Date))
					{
						MessageWindow.Show(Style.Caption + "不是有效的日期！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return false;
					}
					// Any parsable date is normalised to yyyy-MM-dd before it goes into the
					// filter.
					Value = Date.ToString("yyyy-MM-dd");
				}
				// The style name holds the column and the operator. For example, "Amount >" with 5
				// gives Amount > '5', and "CustomerName LIKE" with ab gives CustomerName LIKE
				// '%ab%'. Parts are joined with AND.
				Condition += (Condition == "" ? "" : " AND ") + Style.Name + (Style.Name.EndsWith("LIKE") ? " '%" + Value + "%'" : " '" + Value + "'");
			}
			return true;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F1)
				this.ShowHelp();
			// KeyPreview, set in the constructor, lets the form see F1 before the focused input
			// does.
			base.OnKeyDown(e);
		}

		/// <summary>
		/// 由工具条按钮及其提示生成的帮助
		/// </summary>
		private void ShowHelp()
		{
			string Help = "";
			foreach(ToolBarButton Button in this.toolBarBase.Buttons)
				if(Button.Text != "")
					Help += Button.Text + "：" + (Button.ToolTipText == "" ? Button.Text : Button.ToolTipText) + "\n";
			MessageWindow.Show(Help, this.Title + " 帮助", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
