/*
 * Labelled text box whose Name and Tag come from an input style. It records the text on entry and
 * raises TextChangedLeave on leaving only when the text differs. Changes made by code while the
 * box has no focus do not raise it.
 */
using System;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 带标题的文本输入控件；内容改变后离开时引发 TextChangedLeave
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		private Label label = new Label();
		private TextBox textBox = new TextBox();
		private string enterText;
		public event EventHandler TextChangedLeave;

		public MyInputText(InputStyle Style)
		{
			this.Name = Style.Name;
			this.Tag = Style;
			this.Size = new System.Drawing.Size(250, 24);
			this.label.Text = Style.Caption;
			this.label.SetBounds(0, 3, 90, 20);
			this.textBox.SetBounds(90, 0, 155, 22);
			// The entry text is the baseline, so typing and then restoring the original raises
			// nothing.
			this.textBox.Enter += delegate(object sender, EventArgs e) { this.enterText = this.textBox.Text; };
			this.textBox.Leave += delegate(object sender, EventArgs e)
			{
				if(this.textBox.Text != this.enterText && this.TextChangedLeave != null)
					this.TextChangedLeave(this, e);
			};
			this.Controls.Add(this.label);
			this.Controls.Add(this.textBox);
		}

		public override string Text
		{
			get { return this.textBox.Text; }
			set { this.textBox.Text = value; }
		}

		public string TextBoxText
		{
			get { return this.textBox.Text; }
			set { this.textBox.Text = value; }
		}

		public bool ReadOnly
		{
			get { return this.textBox.ReadOnly; }
			set { this.textBox.ReadOnly = value; }
		}
	}
}
