/*
 * Tests taking sales consignment lines into a new bill through the refer dialog, and the sums and
 * fee split that follow. Refer queues the dialog handler and then clicks ReferButton, choosing
 * lines by their consignment code. The amount assertions all follow one rule: FirstMoney +
 * SecondMoney + SumFeeMoney equals SumMoney, and FirstPrice is FirstMoney per unit of SumQuantity.
 * The last test saves the bill and browses it again, to show that the split is stored and not only
 * computed.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Client.Xs.Tests
{
	/// <summary>
	/// 引用发货单分录、合计、手续费分摊、删除分录、保存后浏览
	/// </summary>
	public class ReferTests
	{
		public ReferTests()
		{
			Ui.Reset();
		}

		/// <summary>
		/// 在参照窗体中查询全部发货单分录，选定发货单号为 Codes 的分录后确定
		/// </summary>
		private static void Refer(Xs_InvoiceApply Bill, params string[] Codes)
		{
			// Must be queued before ReferButton is clicked, because the click waits inside the
			// modal dialog.
			Ui.Next(delegate(Form Form)
			{
				GridInput Grid = (GridInput)((Xs_InvoiceApplyReferConsignDsc)Form).FindControl("Grid");
				Ui.Press(Form, "QueryButton");
				for(int Row = 1; Row <= Grid.AvailabilityDataRows; Row++)
					Grid[Row, "Selected"] = Codes.Contains(Grid[Row, "ConsignCode"]);
				Ui.Press(Form, "OkButton");
			});
			Ui.Click(Bill, "ReferButton");
		}

		private static decimal Number(Form Form, string Name)
		{
			// Throws on an empty or non-numeric field, so an unexpected blank fails the test.
			return decimal.Parse(Ui.Text(Form, Name));
		}

		[Fact]
		public void ReferMarksLinesAndBringsTheMarkedOnesIntoTheBill()
		{
			Ui.Bill(Ui.QueryList(), 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				Ui.Next(delegate(Form Form)
				{
					GridInput Grid = (GridInput)((Xs_InvoiceApplyReferConsignDsc)Form).FindControl("Grid");
					Ui.Press(Form, "QueryButton");
					// The unfiltered query lists four consignment lines, and AllSelectButton
					// leaves all four in the data source.
					Assert.Equal(4, Grid.AvailabilityDataRows);
					Ui.Press(Form, "AllSelectButton");
					Assert.Equal(4, Grid.GridDataSource.Rows.Count);
					// After AllClear, OK with nothing selected shows the selection message and
					// leaves the dialog open, so the dialog is cancelled.
					Ui.Press(Form, "AllClearButton");
					Ui.Press(Form, "OkButton");
					Assert.True(Form.Visible);
					Ui.Press(Form, "CancelOperationButton");
				});
				Ui.Click(Bill, "ReferButton");
				Refer(Bill, "FH0001");
				GridInput Lines = (GridInput)Bill.FindControl("Grid");
				Assert.Equal(1, Lines.AvailabilityDataRows);
				// The grid holds the single line plus a total row below it, labelled in column 0.
				Assert.Equal("合计", Lines[2, 0]);
				Assert.Equal("1000", Lines[2, "WholeMoney"]);
				Assert.Equal(80, Number(Bill, "ChinaPrice"));
				Assert.Equal(10, Number(Bill, "SumQuantity"));
				Assert.Equal(1000, Number(Bill, "SumMoney"));
				// One line of 10 units at 1000 with ChinaPrice 80 gives 1000 − 10 × 80 = 200 for
				// SecondMoney when there is no fee.
				Assert.Equal(200, Number(Bill, "SecondMoney"));
			});
			Assert.Equal(new[] { "请选定一条销售发货单分录！" }, Ui.Messages);
		}

		[Fact]
		public void FeeSplitFollowsTheStandardPrice()
		{
			Ui.Bill(Ui.QueryList(), 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				Refer(Bill, "FH0001");
				Ui.Type(Bill, "SumFeeMoney", "50");
				// The fee of 50 comes out of that 200. SecondMoney is 1000 − 800 − 50 = 150, and
				// FirstPrice is 800 / 10 = 80.
				Assert.Equal(new decimal[] { 800, 80, 150 }, new[] { Number(Bill, "FirstMoney"), Number(Bill, "FirstPrice"), Number(Bill, "SecondMoney") });
				Assert.True(Bill.FindControl("SecondMoney").Enabled);
				// Typing SecondMoney by hand moves the rest to FirstMoney: 1000 − 50 − 100 = 850,
				// which gives a price of 85.
				Ui.Type(Bill, "SecondMoney", "100");
				Assert.Equal(new decimal[] { 850, 85 }, new[] { Number(Bill, "FirstMoney"), Number(Bill, "FirstPrice") });
				// A fee of 300 leaves 700, below 10 × 80, so SecondMoney drops to 0 and its field
				// is disabled.
				Ui.Type(Bill, "SumFeeMoney", "300");
				Assert.Equal(new decimal[] { 700, 70, 0 }, new[] { Number(Bill, "FirstMoney"), Number(Bill, "FirstPrice"), Number(Bill, "SecondMoney") });
				Assert.False(Bill.FindControl("SecondMoney").Enabled);
			});
		}

		[Fact]
		public void FeeSplitWithoutAStandardPriceLeavesNoSecondMoney()
		{
			Ui.Bill(Ui.QueryList(), 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				// FH0003 brings no standard price. The whole 1000 − 100 = 900 goes to FirstMoney,
				// 900 / 5 units gives 180, and SecondMoney stays 0 with its field disabled.
				Refer(Bill, "FH0003");
				Ui.Type(Bill, "SumFeeMoney", "100");
				Assert.Equal(new decimal[] { 900, 180, 0 }, new[] { Number(Bill, "FirstMoney"), Number(Bill, "FirstPrice"), Number(Bill, "SecondMoney") });
				Assert.False(Bill.FindControl("SecondMoney").Enabled);
			});
		}

		[Fact]
		public void DeletingALineRecomputesTheTotalsButTheTotalRowStays()
		{
			Ui.Bill(Ui.QueryList(), 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				Refer(Bill, "FH0001", "FH0002");
				GridInput Lines = (GridInput)Bill.FindControl("Grid");
				Assert.Equal(1200, Number(Bill, "SumMoney"));
				// The first Delete removes the second consignment line. The total row then moves
				// up to row 2, and deleting it must leave it in place.
				Lines.Row = 2;
				Ui.Key((Control)Ui.Field(Lines, "View"), Keys.Delete);
				Lines.Row = 2;
				Ui.Key((Control)Ui.Field(Lines, "View"), Keys.Delete);
				Assert.Equal(1, Lines.AvailabilityDataRows);
				Assert.Equal("10", Lines[2, "Quantity"]);
				Assert.Equal(new decimal[] { 10, 1000, 200 }, new[] { Number(Bill, "SumQuantity"), Number(Bill, "SumMoney"), Number(Bill, "SecondMoney") });
			});
		}

		[Fact]
		public void SavedLinesAndSplitShowAgainWhenBrowsed()
		{
			Xs_InvoiceApplyList List = Ui.QueryList();
			Ui.Bill(List, 0, "AddButton", delegate(Xs_InvoiceApply Bill)
			{
				Refer(Bill, "FH0001");
				Ui.Type(Bill, "SumFeeMoney", "50");
				Ui.Click(Bill, "SaveButton");
			});
			// The list must be refreshed before the new bill appears as row 3 and can be browsed.
			Ui.Click(List, "RefreshButton");
			Ui.Bill(List, 3, "BrowseButton", delegate(Xs_InvoiceApply Bill)
			{
				Assert.Equal("产品甲", ((GridInput)Bill.FindControl("Grid"))[1, "ProductName"]);
				Assert.Equal(new decimal[] { 10, 50, 800, 150 }, new[] { Number(Bill, "SumQuantity"), Number(Bill, "SumFeeMoney"), Number(Bill, "FirstMoney"), Number(Bill, "SecondMoney") });
			});
		}
	}
}
