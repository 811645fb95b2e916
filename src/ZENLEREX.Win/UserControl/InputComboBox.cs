/*
 * Captioned drop-down of companies, loaded from the server when the control is built. The first
 * column of the returned table is the code used as Text, and the second column is displayed. For
 * an optional field a blank row is inserted first, and selecting it gives an empty Text.
 */
using System.Data;
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 公司列表；Text 与 SelectedValue 是选中公司的代码，非必填时第一项为空
	/// </summary>
	public class InputComboBox : System.Windows.Forms.UserControl
	{
		private Label label = new Label();
		private ComboBox comboBox = new ComboBox();
		private DataTable companies;

		public InputComboBox(InputStyle Style)
		{
			this.Name = Style.Name;
			this.Tag = Style;
			this.Size = new System.Drawing.Size(250, 24);
			this.label.Text = Style.Caption;
			this.label.SetBounds(0, 3, 90, 20);
			this.comboBox.SetBounds(90, 0, 155, 22);
			this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			DataSet ReturnSet;
			CommonFunction.ServerOperation("Company_Query", null, out ReturnSet);
			// Table rows and combo items share indices, which SelectedValue and the Text setter
			// rely on.
			this.companies = ReturnSet.Tables[0];
			if(!Style.Required)
				this.companies.Rows.InsertAt(this.companies.NewRow(), 0);
			foreach(DataRow Row in this.companies.Rows)
				this.comboBox.Items.Add(Row[1]);
			this.Controls.Add(this.label);
			this.Controls.Add(this.comboBox);
			// Goes through the Text setter, which falls back to index 0: the blank row for an
			// optional field, or the first company.
			this.Text = "";
		}

		public object SelectedValue
		{
			get { return this.comboBox.SelectedIndex < 0 ? null : this.companies.Rows[this.comboBox.SelectedIndex][0]; }
		}

		/// <summary>
		/// 选中代码为 value 的公司，没有时选第一个
		/// </summary>
		public override string Text
		{
			get { return this.SelectedValue == null ? "" : this.SelectedValue.ToString(); }
			set
			{
				// Looks the code up in the first column. A code that is not found falls back to
				// the first item, or to no selection when the list is empty.
				DataRow[] Found = this.companies.Select(this.companies.Columns[0].ColumnName + " = '" + value + "'");
				this.comboBox.SelectedIndex = Found.Length > 0 ? this.companies.Rows.IndexOf(Found[0]) : this.comboBox.Items.Count > 0 ? 0 : -1;
			}
		}

		public bool ReadOnly
		{
			get { return !this.comboBox.Enabled; }
			set { this.comboBox.Enabled = !value; }
		}
	}
}
