/*
 * Helpers around application-server calls. Conditions are name/value tables that are copied into a
 * DataSet and passed to AppServer.Server.Execute. A reply containing a table named Exception means
 * failure, and callers show the first row's Message from that table. Money is rounded to 2 decimal
 * places and unit prices to 4.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公共函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 检查当前操作员是否有操作权限，没有时提示并返回 false
		/// </summary>
		public static bool Security(string ObjectCode)
		{
			DataSet MessageSet;
			if(ServerOperation("Sys_Security", ConditionData(ConditionTable("OperatorCode", StaticVariable.OperationUserCode, "ObjectCode", ObjectCode)), out MessageSet))
				return true;
			MessageWindow.Show(MessageSet.Tables["Exception"].Rows[0]["Message"].ToString(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			return false;
		}

		/// <summary>
		/// 金额保留 2 位小数
		/// </summary>
		public static decimal MoneyDeci(decimal Money)
		{
			// Math.Round on decimals rounds halves to even: 2.345 becomes 2.34 and 2.355 becomes
			// 2.36.
			return Math.Round(Money, 2);
		}

		/// <summary>
		/// 单价保留 4 位小数
		/// </summary>
		public static decimal UnitPriceDeci(decimal UnitPrice)
		{
			return Math.Round(UnitPrice, 4);
		}

		/// <summary>
		/// 调用应用服务器；失败时返回 false，ReturnSet 含表 Exception
		/// </summary>
		public static bool ServerOperation(string ObjectCode, DataSet Data, out DataSet ReturnSet)
		{
			ReturnSet = AppServer.Server.Execute(ObjectCode, Data);
			return !ReturnSet.Tables.Contains("Exception");
		}

		/// <summary>
		/// 名称/值条件表：ConditionTable("名称", "值", ...)
		/// </summary>
		public static DataTable ConditionTable(params string[] NameValues)
		{
			DataTable Condition = new DataTable("QueryCondition");
			Condition.Columns.Add("Name");
			Condition.Columns.Add("Value");
			// Arguments are read in pairs, so an odd count runs past the end of the array. No
			// arguments gives an empty table with just the two columns.
			for(int i = 0; i < NameValues.Length; i += 2)
				Condition.Rows.Add(NameValues[i], NameValues[i + 1]);
			return Condition;
		}

		/// <summary>
		/// 装有条件表副本的数据集
		/// </summary>
		public static DataSet ConditionData(DataTable Condition)
		{
			DataSet Data = new DataSet();
			// A copy is added because a DataTable can belong to only one DataSet, and this leaves
			// callers free to keep the original.
			Data.Tables.Add(Condition.Copy());
			return Data;
		}
	}
}
