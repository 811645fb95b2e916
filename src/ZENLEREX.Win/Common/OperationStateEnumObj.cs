/*
 * Bill states. The values index FrmBill's caption suffixes, so they must stay 0, 1 and 2.
 */
namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 单据操作状态
	/// </summary>
	public class OperationStateEnumObj
	{
		public const int NewState = 0;
		public const int EditState = 1;
		public const int ReadState = 2;
	}
}
