using System;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 系统全局变量
	/// </summary>
	public class StaticVariable
	{
		public static string MessageBoxTitle = "系统提示";
		/// <summary>
		/// 当前操作员代码
		/// </summary>
		public static string OperationUserCode = "";
		/// <summary>
		/// 当前操作员名称
		/// </summary>
		public static string OperationUserName = "";

		/// <summary>
		/// 当前时间
		/// </summary>
		public static DateTime NewDateTime
		{
			get { return DateTime.Now; }
		}
	}
}
