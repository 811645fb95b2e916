/*
 * Drives the invoice-application bill form through its toolbar and keys, then checks both what the
 * form shows and what the server holds. Most tests open a bill from a queried list with Ui.Bill,
 * which queues the test body as the handler for the modal bill form and closes the form
 * afterwards. Message boxes with no queued handler are closed with OK and their text is collected
 * in Ui.Messages. The final assertions on Messages therefore also check the order of prompts and
 * refusals. Stored reads a saved value straight from the server, to show that a change was written
 * and not only displayed.
 */
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Xs.Tests
{
	/// <summary>
	/// 单据窗体：新增、修改、保存、删除、放弃、审核、弃审、翻页、权限、帮助与退出
	/// </summary>
	public class BillTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts on a fresh data file, as
		/// operator 001, with no open forms and no queued handlers.
		/// </summary>
		public BillTests()
		{
			Ui.Reset();
		}

		/// <summary>
		/// Runs the server's Query directly. The condition named Filter is the one the server reads
		/// through Param, so the result is the main row with that ID. It throws when no such row
		/// exists, so it suits only bills that should still be stored.
		/// </summary>
		private static string Stored(string ID, string Column)
		{
			return AppServer.Server.Execute("Xs_InvoiceApply_Query", CommonFunction.ConditionData(CommonFunction.ConditionTable("Filter", "InvoiceApplyMainID = '" + ID + "'"))).Tables[0].Rows[0][Column].ToString();
		}

		[Fact]
		public void NewClearsTheBillAndNumbersIt()
		{
			// Row 2 of the full list is bill 2. Add from it must clear every field and take the
			// next number from the server, which the test expects to be 3.
			Ui.Bill(Ui.QueryList(), 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Click(Bill, "AddButton");
				Assert.Equal(OperationStateEnumObj.NewState, Bill.OperationState);
				Assert.Equal("3", Ui.Text(Bill, "InvoiceApplyMainID"));
				Assert.Equal("0", Ui.Text(Bill, "SumQuantity"));
				Assert.Equal(0, ((ZENLEREX.Win.UserControl.GridInput)Bill.FindControl("Grid")).AvailabilityDataRows);
				Assert.False(((ZENLEREX.Win.UserControl.MyInputText)Bill.FindControl("Remark")).ReadOnly);
			});
		}

		[Fact]
		public void EditSavesTheChangesAndCancelPutsTheSavedBillBack()
		{
			Ui.Bill(Ui.QueryList(), 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				// F3 is expected to enter edit mode, as UpdateButton does.
				Ui.Key(Bill, Keys.F3);
				Assert.Equal(OperationStateEnumObj.EditState, Bill.OperationState);
				Ui.Type(Bill, "Remark", "二月货款");
				Ui.Click(Bill, "SaveButton");
				Assert.Equal(OperationStateEnumObj.ReadState, Bill.OperationState);
				// A second edit abandoned with QuitButton must bring back the saved remark, not
				// the typed one. The empty Messages list at the end shows that no prompt appeared
				// during any of this.
				Ui.Click(Bill, "UpdateButton");
				Ui.Type(Bill, "Remark", "不保存");
				Ui.Click(Bill, "QuitButton");
				Assert.Equal("二月货款", Ui.Text(Bill, "Remark"));
			});
			Assert.Equal("二月货款", Stored("2", "Remark"));
			Assert.Empty(Ui.Messages);
		}

		[Fact]
		public void EditIsRefusedWithoutABillOrOnACheckedBill()
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			// On a list that was never queried, Add opens an empty new bill. Quitting it leaves no
			// bill loaded, so the later Update is refused with the first expected message.
			Ui.Bill(List, 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Click(Bill, "QuitButton");
				Assert.Equal("", Ui.Text(Bill, "InvoiceApplyMainID"));
				Ui.Click(Bill, "UpdateButton");
			});
			// Bill 1 is already checked, so Update is refused and the form stays in read state.
			Ui.Bill(Ui.QueryList(), 1, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Click(Bill, "UpdateButton");
				Assert.Equal(OperationStateEnumObj.ReadState, Bill.OperationState);
			});
			Assert.Equal(new[] { "当前无可操作的单据！", "当前单据已审核,不能修改！" }, Ui.Messages);
		}

		[Fact]
		public void SaveNeedsTheRequiredInputsAndShowsAServerFailure()
		{
			Ui.Bill(Ui.QueryList(), 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Click(Bill, "UpdateButton");
				// An empty date is rejected by the form before anything reaches the server.
				Bill.FindControl("BillDate").Text = "";
				Ui.Click(Bill, "SaveButton");
				Bill.FindControl("BillDate").Text = "2026-11-21";
				// Removes the bill on the server while the form still holds it. The server's
				// Update then finds no main row and throws, the error text is shown as a message,
				// and the form stays in edit mode.
				AppServer.Server.Execute("Xs_InvoiceApply_Delete", CommonFunction.ConditionData(Bill.QueryCondition));
				Ui.Click(Bill, "SaveButton");
				Assert.Equal(OperationStateEnumObj.EditState, Bill.OperationState);
			});
			Assert.Equal(new[] { "单据日期不能为空！", "单据不存在！" }, Ui.Messages);
		}

		[Fact]
		public void DeleteAsksFirstThenShowsTheNextBillAndRefusesACheckedOne()
		{
			Ui.Bill(Ui.QueryList(), 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				// Answers are queued in the order the confirmation boxes appear. No keeps bill 2,
				// then Yes deletes it and the form moves to bill 1.
				Ui.Next(Ui.Close(DialogResult.No));
				Ui.Click(Bill, "DelButton");
				Assert.Equal("FPSQ022026110002", Ui.Text(Bill, "InvoiceApplyCode"));
				Ui.Next(Ui.Close(DialogResult.Yes));
				Ui.Click(Bill, "DelButton");
				Assert.Equal("FPSQ012026110001", Ui.Text(Bill, "InvoiceApplyCode"));
				// Bill 1 is checked, so this third delete is refused. No answer is queued for it,
				// so that box is closed with OK and only recorded.
				Ui.Click(Bill, "DelButton");
				Assert.Equal("FPSQ012026110001", Ui.Text(Bill, "InvoiceApplyCode"));
			});
			Assert.Equal(new[] { "是否删除当前单据？", "是否删除当前单据？", "当前单据已审核,不能删除！" }, Ui.Messages);
			Assert.Equal(0, AppServer.Server.Execute("Xs_InvoiceApply_Query", CommonFunction.ConditionData(CommonFunction.ConditionTable("Filter", "InvoiceApplyMainID = '2'"))).Tables[0].Rows.Count);
		}

		[Fact]
		public void CheckAndUncheckStoreTheCheckerAndFlipTheButtons()
		{
			Xs_InvoiceApplyList List = Ui.QueryList();
			Ui.Bill(List, 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				// Checking stores the current operator as checker. The shown name comes from the
				// server's lookup of Checker in the Operator table.
				Ui.Click(Bill, "CheckButton");
				Assert.Equal("张三", Ui.Text(Bill, "CheckerName"));
				Assert.False(Ui.Enabled(Bill, "CheckButton"));
			});
			// Reopening from the same list reloads the bill from the server, which proves the
			// checker was saved. AbandonCheck then blanks Checker and CheckDate on the server.
			Ui.Bill(List, 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Assert.Equal("张三", Ui.Text(Bill, "CheckerName"));
				Ui.Click(Bill, "AbandonCheckButton");
				Assert.Equal("", Ui.Text(Bill, "Checker"));
				Assert.True(Ui.Enabled(Bill, "CheckButton"));
			});
			Assert.Equal("", Stored("2", "Checker"));
		}

		[Fact]
		public void CheckAndNewAreRefusedWithoutTheirRights()
		{
			// Operator 002 exists but its Rights list lacks the check object, so the server's
			// Security step throws. Code 999 has no Operator row at all and is refused for Add,
			// which is checked against the Edit right.
			Ui.Reset("002");
			Ui.Bill(Ui.QueryList(), 2, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Click(Bill, "CheckButton");
				Assert.Equal("", Ui.Text(Bill, "Checker"));
				// Changed mid-test: the expected message shows that the code is read again at each
				// rights check.
				StaticVariable.OperationUserCode = "999";
				Ui.Click(Bill, "AddButton");
				Assert.Equal(OperationStateEnumObj.ReadState, Bill.OperationState);
			});
			Assert.Equal(new[] { "操作员 002 没有 Xs_InvoiceApply_Check 的权限！", "操作员 999 没有 Xs_InvoiceApply_Edit 的权限！" }, Ui.Messages);
		}

		[Fact]
		public void NavigationMovesThroughTheListAndStopsAtBothEnds()
		{
			// Starts on the first of two bills. HeadPage and TopPage report false there, and
			// DownPage and EndPage report false on the last, while the row buttons still move
			// between the two.
			Ui.Bill(Ui.QueryList(), 1, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Assert.False(Bill.HeadPage());
				Assert.False(Bill.TopPage());
				Ui.Click(Bill, "TopRowButton");
				Assert.Equal("1", Ui.Text(Bill, "InvoiceApplyMainID"));
				Ui.Click(Bill, "DownRowButton");
				Assert.Equal("2", Ui.Text(Bill, "InvoiceApplyMainID"));
				Assert.False(Bill.DownPage());
				Assert.False(Bill.EndPage());
				Ui.Click(Bill, "HeadRowButton");
				Assert.Equal("1", Ui.Text(Bill, "InvoiceApplyMainID"));
				Ui.Click(Bill, "EndRowButton");
				Assert.Equal("FPSQ022026110002", Ui.Text(Bill, "InvoiceApplyCode"));
			});
		}

		[Fact]
		public void HelpListsTheButtonsAndExitCloses()
		{
			Ui.Bill(Ui.QueryList(), 1, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				// The help box is closed by the default handler, which records its text as
				// Messages[0].
				Ui.Key(Bill, Keys.F1);
				Ui.Click(Bill, "ExitButton");
				Assert.False(Bill.Visible);
			});
			Assert.Contains("首张：定位首张单据(Ctrl+Home)", Ui.Messages[0]);
		}
	}
}
