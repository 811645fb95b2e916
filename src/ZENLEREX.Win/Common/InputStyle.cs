/*
 * One input field, read from the tab-separated InputStyles.txt in the program directory. The forms
 * turn each line matching a style code into a text box, a company list, a grid column or the form
 * title. Fields rereads the file on every call and keeps the lines in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 输入样式：程序目录下 InputStyles.txt 的一行（样式代码、名称、标题、类型、可编辑、必填、默认值）
	/// </summary>
	public class InputStyle
	{
		public string Name;
		public string Caption;
		/// <summary>
		/// title 窗体标题，text 文本，date 日期，company 公司列表，column 表格列，sum 合计列，check 选择列
		/// </summary>
		public string Kind;
		public bool Editable;
		public bool Required;
		private string defaultValue;

		public bool IsColumn
		{
			get { return this.Kind == "column" || this.Kind == "sum" || this.Kind == "check"; }
		}

		/// <summary>
		/// 默认值，today 为当天
		/// </summary>
		public string DefaultValue
		{
			// The date is taken each time the property is read, so resetting the inputs gives the
			// current day.
			get { return this.defaultValue == "today" ? StaticVariable.NewDateTime.ToString("yyyy-MM-dd") : this.defaultValue; }
		}

		public static List<InputStyle> Fields(string StylesCode)
		{
			List<InputStyle> Fields = new List<InputStyle>();
			foreach(string Line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputStyles.txt")))
			{
				// Five tabs are appended so that a short line still splits into at least seven
				// parts. For example, "X\tName" gives an empty Caption, Kind and default.
				string[] Field = (Line + "\t\t\t\t\t").Split('\t');
				if(Field[0] != StylesCode)
					continue;
				InputStyle Style = new InputStyle();
				Style.Name = Field[1];
				Style.Caption = Field[2];
				Style.Kind = Field[3];
				// Only the exact text 1 turns a flag on.
				Style.Editable = Field[4] == "1";
				Style.Required = Field[5] == "1";
				Style.defaultValue = Field[6];
				Fields.Add(Style);
			}
			return Fields;
		}
	}
}
