// 程序入口。操作员登录是替身（stand-in）：按设置 OperationUserCode 登录，不要密码，名称取自应用服务器替身。
namespace ZENLEREX.Client.Xs
{
	using System;
	using System.Configuration;
	using System.Data;
	using System.Windows.Forms;
	using ZENLEREX.Win.Common;

	public class Program
	{
		[STAThread]
		public static void Main()
		{
			// Reads the operator code from the application settings; CommonFunction.Security later
			// sends the same code with each permission check.
			StaticVariable.OperationUserCode = ConfigurationManager.AppSettings["OperationUserCode"];
			DataSet ReturnSet;
			// Startup stops when the server call fails or no operator row matches, so the list
			// form only opens for a known operator, named from the first matching row.
			if(!CommonFunction.ServerOperation("Operator_Query", CommonFunction.ConditionData(CommonFunction.ConditionTable("Filter", "OperatorCode = '" + StaticVariable.OperationUserCode + "'")), out ReturnSet) || ReturnSet.Tables[0].Rows.Count == 0)
			{
				MessageWindow.Show("操作员 " + StaticVariable.OperationUserCode + " 不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			StaticVariable.OperationUserName = ReturnSet.Tables[0].Rows[0]["OperatorName"].ToString();
			Application.Run(new Xs_InvoiceApplyList());
		}
	}
}
