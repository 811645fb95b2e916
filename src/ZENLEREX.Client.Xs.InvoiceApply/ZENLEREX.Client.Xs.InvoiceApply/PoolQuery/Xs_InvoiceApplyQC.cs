/*
 * Condition-entry dialog for the invoice-apply list, built on FrmQueryConditionInput with input
 * styles "Xs_InvoiceApplyQC". The caller shows it modally and then reads its QueryCondition. OK
 * closes the dialog only when CreateQueryConditionString succeeds. The Default button restores the
 * inputs through InputControlResume.
 */
namespace ZENLEREX.Client.Xs
{
	using ZENLEREX.Win.Frm;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ZENLEREX.Win.Common;
	/// <summary>
	/// Xs_InvoiceApplyQC 的摘要说明。
	/// </summary>
	public class Xs_InvoiceApplyQC : FrmQueryConditionInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Xs_InvoiceApplyQC()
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
			this.SuspendLayout();
			// 
			// OkButton
			// 
			this.OkButton.Visible = true;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// DefaultButton
			// 
			this.DefaultButton.Visible = true;
			this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
			// 
			// Xs_InvoiceApplyQC
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(346, 229);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.OkButton,this.DefaultButton});
			this.InputControlsStylesCode = "Xs_InvoiceApplyQC";
			this.Name = "Xs_InvoiceApplyQC";
			this.ResumeLayout(false);
		}
		#endregion

		private void DefaultButton_Click(object sender, System.EventArgs e)
		{
			this.InputControlResume();
		}

		/// <summary>
		/// “确定”按钮动作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// If the condition string cannot be built, the dialog stays open so the entries can be
			// corrected.
			if(this.CreateQueryConditionString())
				this.Close();
		}
	}
}
