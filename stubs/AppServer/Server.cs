// 替身（stand-in）：应用服务器，在进程内运行。
// 客户端以操作对象代码（如 Xs_InvoiceApply_Insert）和一个 DataSet 调用 Execute；
// 数据保存在一个 DataSet 里，写入设置 ServerDataFile 指定的 XML 文件，首次由 SeedData.xml 生成。
// 出错时返回只含表 Exception（列 Message）的 DataSet。
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;

namespace AppServer
{
	public static class Server
	{
		/// <summary>
		/// 单据前缀 → 存储表（主表、明细表）
		/// </summary>
		private static readonly Dictionary<string, string[]> Tables = new Dictionary<string, string[]>
		{
			{ "Xs_InvoiceApply", new string[] { "InvoiceApplyMain", "InvoiceApplyDetail" } },
			{ "Xs_InvoiceApplyReferConsign", new string[] { "ConsignDetail" } }
		};
		private static string dataFile;
		private static DataSet store;

		/// <summary>
		/// 数据文件，相对于程序目录；设置后重新装载
		/// </summary>
		public static string DataFile
		{
			get { return dataFile ?? (dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ServerDataFile"] ?? "InvoiceApplyData.xml")); }
			set
			{
				dataFile = value;
				store = null;
			}
		}

		private static DataSet Store
		{
			get
			{
				if(store == null)
				{
					store = new DataSet("Data");
					store.ReadXml(File.Exists(DataFile) ? DataFile : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.xml"));
				}
				return store;
			}
		}

		public static DataSet Execute(string objectCode, DataSet data)
		{
			lock(typeof(Server))
			{
				try
				{
					return Operation(objectCode, data == null ? null : data.Tables["QueryCondition"], data);
				}
				catch(Exception ex)
				{
					DataSet error = new DataSet();
					error.Tables.Add("Exception").Columns.Add("Message");
					error.Tables[0].Rows.Add(ex.Message);
					return error;
				}
			}
		}

		private static DataSet Operation(string objectCode, DataTable cond, DataSet data)
		{
			string bill = objectCode.Substring(0, objectCode.LastIndexOf('_'));
			string[] names = Tables.ContainsKey(bill) ? Tables[bill] : new string[] { bill };
			DataTable main = Store.Tables[names[0]];
			DataTable detail = names.Length > 1 ? Store.Tables[names[1]] : null;
			string key = cond == null || cond.Rows.Count == 0 ? "" : cond.Rows[0]["Name"].ToString();
			string filter = key == "" ? "" : key + " = '" + cond.Rows[0]["Value"] + "'";
			DataSet result = new DataSet();
			switch(objectCode.Substring(bill.Length + 1))
			{
				case "ConditionQuery":
				case "Query":
					result.Tables.Add(Rows(main, Param(cond, "Filter")));
					return result;
				case "QueryOne":
					One(main, filter);
					result.Tables.Add(Rows(main, filter));
					result.Tables.Add(Rows(detail, filter));
					result.Tables[0].TableName = "MainTable";
					result.Tables[1].TableName = "DetailTable";
					return result;
				case "Insert":
				case "Update":
					if((main.Select(filter).Length > 0) != objectCode.EndsWith("Update"))
						throw new Exception(objectCode.EndsWith("Update") ? "单据不存在！" : "单据已存在！");
					Delete(main, filter);
					Delete(detail, filter);
					Append(main, data.Tables["MainTable"], key, cond.Rows[0]["Value"]);
					Append(detail, data.Tables["DetailTable"], key, cond.Rows[0]["Value"]);
					break;
				case "Delete":
					One(main, filter);
					Delete(main, filter);
					Delete(detail, filter);
					break;
				case "Check":
					for(int i = 1; i < cond.Rows.Count; i++)
						One(main, filter)[cond.Rows[i]["Name"].ToString()] = cond.Rows[i]["Value"];
					break;
				case "AbandonCheck":
					DataRow checkedBill = One(main, filter);
					checkedBill["Checker"] = "";
					checkedBill["CheckDate"] = "";
					break;
				case "Security":
					DataRow[] op = Store.Tables["Operator"].Select("OperatorCode = '" + Param(cond, "OperatorCode") + "'");
					if(op.Length == 0 || Array.IndexOf(op[0]["Rights"].ToString().Split(','), Param(cond, "ObjectCode")) < 0)
						throw new Exception("操作员 " + Param(cond, "OperatorCode") + " 没有 " + Param(cond, "ObjectCode") + " 的权限！");
					return result;
				case "GetBillIdCode":
					DataRow[] rule = Store.Tables["NumberRule"].Select("NumberCode = '" + Param(cond, "NumberCode") + "'");
					if(rule.Length == 0)
						throw new Exception("编号规则 " + Param(cond, "NumberCode") + " 不存在！");
					int id = int.Parse(rule[0]["LastID"].ToString()) + 1;
					rule[0]["LastID"] = id.ToString();
					DataTable code = result.Tables.Add("BillIdCode");
					code.Columns.Add("BillID");
					code.Columns.Add("BillCode");
					code.Rows.Add(id.ToString(), rule[0]["Prefix"].ToString() + Param(cond, "CompanyID") + DateTime.Parse(Param(cond, "BillDate")).ToString("yyyyMM") + id.ToString("0000"));
					break;
				default:
					throw new Exception("未知的操作：" + objectCode);
			}
			Store.WriteXml(DataFile, XmlWriteMode.WriteSchema);
			return result;
		}

		private static string Param(DataTable cond, string name)
		{
			DataRow[] rows = cond == null ? new DataRow[0] : cond.Select("Name = '" + name + "'");
			return rows.Length == 0 ? "" : rows[0]["Value"].ToString();
		}

		/// <summary>
		/// 条件对应的单据，不存在时出错
		/// </summary>
		private static DataRow One(DataTable table, string filter)
		{
			DataRow[] rows = table.Select(filter);
			if(filter == "" || rows.Length == 0)
				throw new Exception("单据不存在！");
			return rows[0];
		}

		/// <summary>
		/// 按条件取出的行，公司和审核人带上名称
		/// </summary>
		private static DataTable Rows(DataTable table, string filter)
		{
			DataTable result = table.Clone();
			foreach(DataRow row in table.Select(filter, table.Columns[0].ColumnName))
				result.ImportRow(row);
			Lookup(result, "CompanyID", "CompanyName", "Company");
			Lookup(result, "Checker", "CheckerName", "Operator");
			return result;
		}

		private static void Lookup(DataTable table, string key, string name, string source)
		{
			if(!table.Columns.Contains(key))
				return;
			if(!table.Columns.Contains(name))
				table.Columns.Add(name);
			DataTable names = Store.Tables[source];
			foreach(DataRow row in table.Rows)
			{
				DataRow[] found = names.Select(names.Columns[0].ColumnName + " = '" + row[key] + "'");
				row[name] = found.Length == 0 ? "" : found[0][1];
			}
		}

		private static void Delete(DataTable table, string filter)
		{
			if(filter != "")
				foreach(DataRow row in table.Select(filter))
					table.Rows.Remove(row);
		}

		/// <summary>
		/// 加入客户端送来的行，并以单据主键关联
		/// </summary>
		private static void Append(DataTable table, DataTable rows, string key, object id)
		{
			foreach(DataColumn column in rows.Columns)
				if(!table.Columns.Contains(column.ColumnName))
					table.Columns.Add(column.ColumnName);
			foreach(DataRow source in rows.Rows)
			{
				DataRow row = table.NewRow();
				foreach(DataColumn column in rows.Columns)
					row[column.ColumnName] = source[column];
				row[key] = id;
				table.Rows.Add(row);
			}
		}
	}
}
