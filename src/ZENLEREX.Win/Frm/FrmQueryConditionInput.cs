/*
 * Dialog that collects query conditions from style-driven inputs and turns them into a filter
 * string through CreateCondition. Escape closes it. An invalid date leaves QueryCondition at its
 * earlier value.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件输入窗体；“确定”后 QueryCondition 是条件，未确定时为 null
	/// </summary>
	public class FrmQueryConditionInput : FrmBase
	{
		protected Button OkButton = new Button();
		protected Button DefaultButton = new Button();
		public string QueryCondition;

		public FrmQueryConditionInput()
		{
			this.OkButton.Text = "确定";
			this.DefaultButton.Text = "默认";
			this.OkButton.Visible = this.DefaultButton.Visible = false;
			this.OkButton.Anchor = this.DefaultButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			// Positioned from the client size at load time, 10 pixels in from the right and bottom
			// edges. On a form 400 wide, OK sits at x 230 and Default at x 315.
			this.OkButton.SetBounds(this.ClientSize.Width - 170, this.ClientSize.Height - 35, 75, 25);
			this.DefaultButton.SetBounds(this.ClientSize.Width - 85, this.ClientSize.Height - 35, 75, 25);
			base.OnLoad(e);
		}

		/// <summary>
		/// Esc：不确定就关闭
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
				this.Close();
			base.OnKeyDown(e);
		}

		public string InputControlsStylesCode
		{
			// No grid is passed, so the style code must not contain column, sum or check kinds.
			set { this.CreateInputControls(value, null); }
		}

		/// <summary>
		/// 由输入生成查询条件
		/// </summary>
		public bool CreateQueryConditionString()
		{
			string Condition;
			if(!this.CreateCondition(out Condition))
				return false;
			// An empty string is stored when every input is blank.
			this.QueryCondition = Condition;
			return true;
		}
	}
}
