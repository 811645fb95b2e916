/*
 * Drives WinForms windows from the test thread without a user. A 50 ms timer picks up every modal
 * form that becomes visible and hands it to the next handler queued with Next. With no handler
 * queued, the form is recorded in Messages and closed with OK. Click, Key and Type raise the
 * protected event methods by reflection, so the form's own handlers run as they would with real
 * input. These methods then rethrow any exception a modal handler hit during the call. Reset must
 * run first in each test, because it points the server at a new data file, sets the operator and
 * restarts the timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Xs.Tests
{
	/// <summary>
	/// 驱动窗体：模态窗体（对话框、消息框）出现时交给排队的处理；没有排队的处理时记下其内容并关闭
	/// </summary>
	public static class Ui
	{
		/// <summary>
		/// One handler is used per modal form, in the order the forms appear.
		/// </summary>
		private static Queue<Action<Form>> handlers = new Queue<Action<Form>>();
		/// <summary>
		/// The timer keeps ticking while a form stays open, and this set ensures each form is
		/// handled only once.
		/// </summary>
		private static HashSet<Form> seen = new HashSet<Form>();
		private static Timer timer;
		/// <summary>
		/// 模态窗体处理中失败的断言，由其外层的 Click、Key 抛出
		/// </summary>
		private static Exception failure;
		/// <summary>
		/// Holds the text of message boxes, or the type names of other modal forms, that were
		/// closed without a queued handler.
		/// </summary>
		public static List<string> Messages = new List<string>();

		/// <summary>
		/// 新的服务器数据，以操作员 User 登录
		/// </summary>
		public static void Reset(string User = "001")
		{
			// The new file does not exist yet, so the server's next read loads its seed file, and
			// saves from earlier tests are gone.
			AppServer.Server.DataFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			StaticVariable.OperationUserCode = User;
			StaticVariable.OperationUserName = User == "001" ? "张三" : "李四";
			handlers.Clear();
			Messages.Clear();
			failure = null;
			// OpenForms is copied first, because disposing forms changes that collection.
			foreach(Form Form in Application.OpenForms.Cast<Form>().ToArray())
				Form.Dispose();
			if(timer != null)
				timer.Dispose();
			timer = new Timer();
			timer.Interval = 50;
			// A WinForms timer ticks on the UI thread, also inside the nested loop of ShowDialog.
			// This is how a blocked Click gets its dialog answered.
			timer.Tick += delegate
			{
				foreach(Form Form in Application.OpenForms.Cast<Form>().ToArray())
					if(Form.Modal && Form.Visible && seen.Add(Form))
					{
						Action<Form> Handler = handlers.Count > 0 ? handlers.Dequeue() : Close(DialogResult.OK);
						// Runs the handler later on the form's message loop, outside this tick.
						Form.BeginInvoke((MethodInvoker)delegate
						{
							try
							{
								Handler(Form);
							}
							catch(Exception Exception)
							{
								// Only the first failure is kept. Closing the form lets ShowDialog
								// return, so the waiting Call can throw the failure.
								failure = failure ?? Exception;
								Form.Close();
							}
						});
					}
			};
			timer.Start();
		}

		public static void Next(Action<Form> Handler)
		{
			handlers.Enqueue(Handler);
		}

		/// <summary>
		/// 记下消息框的内容（其他窗体记类型名）并以 Result 关闭
		/// </summary>
		public static Action<Form> Close(DialogResult Result)
		{
			return delegate(Form Form)
			{
				// MessageBoxForm keeps its text in the private field msgbox_text. Setting
				// DialogResult closes a modal form and ends its ShowDialog with Result.
				Messages.Add(Form.GetType().Name == "MessageBoxForm" ? (string)Field(Form, "msgbox_text") : Form.GetType().Name);
				Form.DialogResult = Result;
			};
		}

		public static object Field(object Owner, string Name)
		{
			// GetField does not return private fields declared in base classes, so each base type
			// is searched in turn.
			for(Type Type = Owner.GetType(); Type != null; Type = Type.BaseType)
			{
				FieldInfo Info = Type.GetField(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(Info != null)
					return Info.GetValue(Owner);
			}
			throw new MissingFieldException(Name);
		}

		private static void Call(object Owner, Type Type, string Method, object Argument)
		{
			// The protected method is looked up on Type, where it is declared, and invoked on
			// Owner. Reflection wraps an exception thrown by the method in
			// TargetInvocationException. Afterwards, any failure from a handler of a modal form
			// opened during the call is rethrown here.
			Type.GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Owner, new object[] { Argument });
			Exception Failure = failure;
			failure = null;
			if(Failure != null)
				throw Failure;
		}

		/// <summary>
		/// 按下工具条上 Tag 为 Tag 的按钮
		/// </summary>
		public static void Click(Form Form, string Tag)
		{
			ToolBar Bar = (ToolBar)Field(Form, "toolBarBase");
			// Single throws when no button, or more than one, carries the tag.
			Call(Bar, typeof(ToolBar), "OnButtonClick", new ToolBarButtonClickEventArgs(Bar.Buttons.Cast<ToolBarButton>().Single(b => Tag.Equals(b.Tag))));
		}

		public static bool Enabled(Form Form, string Tag)
		{
			return ((ToolBar)Field(Form, "toolBarBase")).Buttons.Cast<ToolBarButton>().Single(b => Tag.Equals(b.Tag)).Enabled;
		}

		/// <summary>
		/// PerformClick does not go through Call. A handler failure during it therefore surfaces
		/// only at the next Click, Key or Type.
		/// </summary>
		public static void Press(Control Control, string Button)
		{
			((Button)Field(Control, Button)).PerformClick();
		}

		public static void Key(Control Control, Keys Key)
		{
			Call(Control, typeof(Control), "OnKeyDown", new KeyEventArgs(Key));
		}

		public static string Text(Form Form, string Name)
		{
			return ((FrmBase)Form).FindControl(Name).Text;
		}

		/// <summary>
		/// 像用户一样输入：进入文本框，改内容，离开
		/// </summary>
		public static void Type(Form Form, string Name, string Value)
		{
			// Enter and Leave are raised around the change, so that handlers reacting to leaving
			// the field run; the fee split tests rely on this.
			TextBox Box = (TextBox)Field(((FrmBase)Form).FindControl(Name), "textBox");
			Call(Box, typeof(Control), "OnEnter", EventArgs.Empty);
			Box.Text = Value;
			Call(Box, typeof(Control), "OnLeave", EventArgs.Empty);
		}

		/// <summary>
		/// 打开列表并按条件查询（公司为空时查全部）
		/// </summary>
		public static Xs_InvoiceApplyList QueryList(string Company = "")
		{
			Xs_InvoiceApplyList List = new Xs_InvoiceApplyList();
			List.Show();
			Next(delegate(Form Form)
			{
				// An empty company clears that field, so every bill is listed.
				Form.Controls.Find("CompanyID =", true)[0].Text = Company;
				Press(Form, "OkButton");
			});
			Click(List, "QueryButton");
			return List;
		}

		/// <summary>
		/// 在列表上选第 Row 行，按 Tag 按钮，在打开的单据窗体里执行 Body 后关闭它
		/// </summary>
		public static void Bill(Xs_InvoiceApplyList List, int Row, string Tag, Action<Xs_InvoiceApply> Body)
		{
			// Row 0 leaves the grid as it is, for buttons such as Add that need no selected row.
			if(Row > 0)
				((ZENLEREX.Win.UserControl.GridInput)Field(List, "gridQuery1")).Row = Row;
			// This works only if the button opens the bill form modally, because the timer picks
			// up modal forms only.
			Next(delegate(Form Form)
			{
				Body((Xs_InvoiceApply)Form);
				Form.Close();
			});
			Click(List, Tag);
		}
	}
}
