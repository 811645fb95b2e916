/*
 * Exercises the invoice-application list form: start-up through Program.Main, the query-condition
 * dialog, refresh, browse, add, copy, rights refusals, help and exit. Dialogs are answered by
 * handlers queued with Ui.Next before the click that opens them, because that click blocks until
 * the modal dialog closes. Unanswered message boxes are recorded in Ui.Messages and closed with
 * OK. Results are read from the list's QueryReturnTable, from its grid and from the forms it
 * opens.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Xs.Tests
{
	/// <summary>
	/// 列表窗体：启动、查询、刷新、浏览、新增、复制、权限、帮助与退出
	/// </summary>
	public class ListTests
	{
		public ListTests()
		{
			Ui.Reset();
		}

		/// <summary>
		/// Program.Main runs its own message loop until the list closes. A timer polling OpenForms
		/// therefore reads the toolbar and then closes the list, which lets Main return. Buttons
		/// with empty text are left out of the joined captions.
		/// </summary>
		[Fact]
		public void StartSignsInAndOpensTheList()
		{
			// Cleared first, so that the assertion after Main proves start-up set the operator
			// name again.
			StaticVariable.OperationUserName = "";
			string Buttons = null;
			Timer Watch = new Timer();
			Watch.Tick += delegate
			{
				Form List = Application.OpenForms.OfType<Xs_InvoiceApplyList>().FirstOrDefault();
				if(List == null)
					return;
				Watch.Stop();
				Buttons = string.Join(",", ((ToolBar)Ui.Field(List, "toolBarBase")).Buttons.Cast<ToolBarButton>().Select(b => b.Text).Where(t => t != ""));
				List.Close();
			};
			Watch.Start();
			Program.Main();
			Assert.Equal("张三", StaticVariable.OperationUserName);
			Assert.Equal("浏览,复制,新增,查询,刷新,帮助,退出", Buttons);
		}

		[Fact]
		public void QueryBuildsTheConditionAndListsTheMatchingBills()
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			string Condition = null;
			// DefaultButton must wipe the typed code. The filled fields then become one condition
			// string, with LIKE wrapped in %…% and the date rewritten as year-month-day with
			// dashes.
			Ui.Next(delegate(Form Form)
			{
				Xs_InvoiceApplyQC QC = (Xs_InvoiceApplyQC)Form;
				QC.FindControl("InvoiceApplyCode LIKE").Text = "no such code";
				Ui.Press(QC, "DefaultButton");
				Assert.Equal("", QC.FindControl("InvoiceApplyCode LIKE").Text);
				QC.FindControl("InvoiceApplyCode LIKE").Text = "0002";
				QC.FindControl("BillDate >=").Text = "2026/11/1";
				QC.FindControl("CompanyID =").Text = "02";
				Ui.Press(QC, "OkButton");
				Condition = QC.QueryCondition;
			});
			Ui.Click(List, "QueryButton");
			Assert.Equal("InvoiceApplyCode LIKE '%0002%' AND BillDate >= '2026-11-01' AND CompanyID = '02'", Condition);
			// Only bill 2 matches all three parts. Its company name in the grid is filled in by
			// the server's Company lookup.
			Assert.Equal("FPSQ022026110002", List.QueryReturnTable.Rows.Cast<System.Data.DataRow>().Single()["InvoiceApplyCode"]);
			Assert.Equal("华南公司", ((ZENLEREX.Win.UserControl.GridInput)Ui.Field(List, "gridQuery1"))[1, "CompanyName"]);
		}

		[Fact]
		public void ABadDateKeepsTheDialogOpenAndClosingItRunsNoQuery()
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			Ui.Next(delegate(Form Form)
			{
				// An impossible date makes OK show a message box, which the default handler
				// records, and keeps the dialog open. Escape then closes the dialog without
				// running a query, so QueryReturnTable stays null.
				Form.Controls.Find("BillDate <=", true)[0].Text = "2026-13-45";
				Ui.Press(Form, "OkButton");
				Assert.True(Form.Visible);
				Ui.Key(Form, Keys.Escape);
			});
			Ui.Click(List, "QueryButton");
			Assert.Equal(new[] { "单据日期到不是有效的日期！" }, Ui.Messages);
			Assert.Null(List.QueryReturnTable);
		}

		[Fact]
		public void RefreshShowsBillsSavedSinceTheQuery()
		{
			// Queried for company 01 only, one bill is listed. A bill saved from Add appears in
			// QueryReturnTable only after Refresh.
			Xs_InvoiceApplyList List = Ui.QueryList("01");
			Ui.Bill(List, 0, "AddButton", Bill => Ui.Click(Bill, "SaveButton"));
			Assert.Equal(1, List.QueryReturnTable.Rows.Count);
			Ui.Click(List, "RefreshButton");
			Assert.Equal(2, List.QueryReturnTable.Rows.Count);
		}

		[Fact]
		public void BrowseOpensTheSelectedBillReadOnlyAndNothingWithoutARow()
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			// With no rows, Browse opens nothing and shows no message.
			Ui.Click(List, "BrowseButton");
			Assert.Empty(Ui.Messages);
			List = Ui.QueryList();
			Ui.Bill(List, 1, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Assert.Equal(OperationStateEnumObj.ReadState, Bill.OperationState);
				Assert.Equal("FPSQ012026110001", Ui.Text(Bill, "InvoiceApplyCode"));
				Assert.Equal("张三", Ui.Text(Bill, "CheckerName"));
				Assert.Equal("产品甲", ((ZENLEREX.Win.UserControl.GridInput)Bill.FindControl("Grid"))[1, "ProductName"]);
				Assert.True(((ZENLEREX.Win.UserControl.MyInputText)Bill.FindControl("Remark")).ReadOnly);
				Assert.False(Ui.Enabled(Bill, "CheckButton"));
				Assert.True(Ui.Enabled(Bill, "AbandonCheckButton"));
			});
		}

		[Fact]
		public void AddOpensANewNumberedBill()
		{
			Xs_InvoiceApplyList List = Ui.QueryList();
			// This test does not use Ui.Bill, so the handler closes the form itself, and F5 must
			// act as the Add button. The expected code ends with the current yyyyMM and the new ID
			// padded to four digits, as the server's GetBillIdCode builds it.
			Ui.Next(delegate(Form Form)
			{
				Assert.Equal(OperationStateEnumObj.NewState, ((Xs_InvoiceApply)Form).OperationState);
				Assert.Equal("3", Ui.Text(Form, "InvoiceApplyMainID"));
				Assert.Equal("FPSQ01" + StaticVariable.NewDateTime.ToString("yyyyMM") + "0003", Ui.Text(Form, "InvoiceApplyCode"));
				Assert.Equal("0", Ui.Text(Form, "SumFeeMoney"));
				Form.Close();
			});
			Ui.Key(List, Keys.F5);
		}

		[Fact]
		public void CopyTakesTheContentUnderANewNumberWithoutTheChecker()
		{
			Xs_InvoiceApplyList List = Ui.QueryList();
			// Copy keeps the content of bill 1 but takes number 3 and drops the checker, so the
			// copy starts unchecked.
			Ui.Bill(List, 1, "CopyButton", delegate(Xs_InvoiceApply Bill)
			{
				Assert.Equal(OperationStateEnumObj.NewState, Bill.OperationState);
				Assert.Equal("3", Ui.Text(Bill, "InvoiceApplyMainID"));
				Assert.Equal("一月货款", Ui.Text(Bill, "Remark"));
				Assert.Equal("", Ui.Text(Bill, "Checker"));
				Assert.Equal(1, ((ZENLEREX.Win.UserControl.GridInput)Bill.FindControl("Grid")).AvailabilityDataRows);
			});
		}

		[Fact]
		public void AddAndCopyAreRefusedWithoutTheRight()
		{
			Xs_InvoiceApplyList List = Ui.QueryList();
			StaticVariable.OperationUserCode = "999";
			// Both refusals use the Edit right. Exactly two messages means neither click opened a
			// bill form, because a form with no queued handler would also be recorded, by its type
			// name.
			Ui.Click(List, "AddButton");
			Ui.Click(List, "CopyButton");
			Assert.Equal(2, Ui.Messages.Count(m => m == "操作员 999 没有 Xs_InvoiceApply_Edit 的权限！"));
			Assert.Equal(2, Ui.Messages.Count);
		}

		[Fact]
		public void HelpListsTheButtonsAndExitCloses()
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			// The button and F1 each give one help box.
			Ui.Click(List, "SysHelpButton");
			Ui.Key(List, Keys.F1);
			Assert.Equal(2, Ui.Messages.Count);
			Assert.Contains("新增：新增一张单据(F5)", Ui.Messages[0]);
			// Exit closes the non-modal list, which disposes it.
			Ui.Click(List, "ExitButton");
			Assert.True(List.IsDisposed);
		}
	}
}
