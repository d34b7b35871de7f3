/*
 * Static data-access and web-form helpers over SQL Server. Most query methods call openConnection
 * to open the calling thread's connection, run raw SQL text through a SqlDataAdapter or the shared
 * comm, and release it with closeConnection in a finally block. Failures are rethrown as a plain
 * Exception carrying only the message. Results come back as a DataView, DataTable, DataSet,
 * DataRow, scalar, string list or open reader. Other helpers bind query results to dropdowns and
 * list boxes, page rows for an AspNetPager, read an Excel sheet, and save uploads or stream
 * downloads.
 */
using System;
using System.Linq;
using System.Web;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using System.IO;
using System.Text;
using System.Collections;
public class DBFun
{
	//conn变量每个线程各有一个，同时处理的请求不共用连接；在openConnection中初始化
	[ThreadStatic]
	public static SqlConnection conn;
	/// <summary>
	/// Per-thread command reused by the query methods. Most calls overwrite its CommandText and
	/// CommandType, so one call's settings last only until the next call on the same thread.
	/// </summary>
	[ThreadStatic]
	public static SqlCommand comm;

	/// <summary>
	/// 打开连接
	/// </summary>
	public static void openConnection()
	{
		// The objects are created lazily on a thread's first use. Later calls on that thread reuse
		// the same instances, even after closeConnection has disposed them.
		if (conn == null)
			conn = new SqlConnection();
		if (comm == null)
			comm = new SqlCommand();
		// The string is reassigned and the command rebound whenever the connection is closed,
		// including after closeConnection. An already open connection is left alone, so nested
		// calls such as FillDwList calling GetDataView share one open connection.
		if (conn.State == ConnectionState.Closed)
		{
			//取连接字符串并赋予conn.ConnectionString
			conn.ConnectionString = ConfigurationManager.AppSettings["strConn"];
			comm.Connection = conn;
			try
			{
				conn.Open();
			}
			catch (Exception ex)
			{

				// Only the message is kept; the original exception type and stack trace are not
				// carried over.
				throw new Exception(ex.Message);
			}

		}
	}

	/// <summary>
	/// 关闭数据库连接
	/// </summary>
	public static void closeConnection()
	{
		//关闭数据库连接
		if (conn.State == ConnectionState.Open)
			conn.Close();
		// Both objects stay referenced by the thread-static fields after disposal, and
		// openConnection reuses them. The Open check above lets this method run again on an
		// already closed connection, as happens when FillDwList closes after GetDataView has
		// already done so.
		conn.Dispose();
		comm.Dispose();
	}

	/// <summary>
	///  实现填充datagird或者datalist或者dataview数据集等
	/// </summary>
	public static DataView GetDataView(String strSQL)
	{
		try
		{
			openConnection();
			// The adapter runs on the shared conn. A statement that returns no result set fails at
			// Tables[0] and is rethrown.
			SqlDataAdapter SqlDA = new SqlDataAdapter(strSQL, conn);
			DataSet DS = new DataSet();
			SqlDA.Fill(DS);
			return DS.Tables[0].DefaultView;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}

	}
	/// 下载
	public static void DownLoad(System.Web.UI.Page page, string name)
	{

		// The name is appended straight to the template folder path. When no such file exists, the
		// method returns without writing anything.
		string fileName = page.Server.MapPath("~/Manager/Template/") + name;
		if (File.Exists(fileName))
		{
			FileInfo file = new FileInfo(fileName);
			page.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
			// UrlEncode keeps non-ASCII file names usable in the header. End flushes the file and
			// stops the rest of the page from running.
			page.Response.AddHeader("Content-Disposition", "attachment; filename=" + page.Server.UrlEncode(file.Name));
			page.Response.AddHeader("Content-length", file.Length.ToString());
			page.Response.ContentType = "application/octet-stream";
			page.Response.WriteFile(file.FullName);
			page.Response.End();
		}
	}


	/// <summary>
	/// 执行SQL数组
	/// </summary>
	/// <param name="str">SQL语句集</param>
	/// <returns>如果执行成功返回true，否则返回false</returns>
	public static Boolean ExecuteSqlList(string[] str)
	{
		openConnection();
		// All statements share one transaction on the shared command and run in array order. The
		// first failure rolls back every earlier statement before the exception is rethrown. An
		// empty array commits nothing and returns true, so the method either returns true or
		// throws.
		SqlTransaction ta = conn.BeginTransaction();
		comm.Transaction = ta;
		try
		{
			foreach (string s in str)
			{
				comm.CommandText = s;
				comm.ExecuteNonQuery();
			}
			ta.Commit();
			return true;
		}
		catch (Exception ex)
		{
			ta.Rollback();
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}
	public static Boolean ExecuteSqlList(Array str)
	{
		openConnection();
		SqlTransaction ta = conn.BeginTransaction();
		comm.Transaction = ta;
		try
		{
			// foreach casts each element to string, so a non-string element throws inside the try
			// and triggers the rollback.
			foreach (string s in str)
			{
				comm.CommandText = s;
				comm.ExecuteNonQuery();
			}
			ta.Commit();
			return true;
		}
		catch (Exception ex)
		{
			ta.Rollback();
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}

	//分页取数
	public static DataTable PageIndex(string sql, AspNetPager pager)
	{
		openConnection();
		try
		{
			SqlDataAdapter da = new SqlDataAdapter(sql, conn);
			DataSet ds = new DataSet();
			// Fill keeps a single page of rows. With PageSize 10 and CurrentPageIndex 3, it skips
			// 20 rows and keeps rows 21 to 30 in table temptbl. The earlier rows are still read
			// and discarded.
			da.Fill(ds, pager.PageSize * (pager.CurrentPageIndex - 1), pager.PageSize, "temptbl");
			da.Dispose();
			return ds.Tables["temptbl"];
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}

	/// <summary>
	///  填充下拉框
	/// </summary>
	public static void FillDwList(DropDownList ddlist, String strqry)
	{
		openConnection();
		try
		{
			DataView DV;
			// GetDataView opens and closes the connection itself, so the finally below runs
			// closeConnection a second time.
			DV = GetDataView(strqry);
			// The query's first column supplies the item values and its second column the display
			// text.
			ddlist.DataValueField = DV.Table.Columns[0].Caption;
			ddlist.DataTextField = DV.Table.Columns[1].Caption;
			ddlist.DataSource = DV;
			ddlist.DataBind();
			// A placeholder item with value 0 is appended after the data rows and selected, so a
			// selected value of 0 means nothing was chosen.
			ddlist.Items.Add(new ListItem("选择", "0"));
			ddlist.Text = "0";
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}

	public static void FillSexDw(DropDownList ddlist)
	{
		ddlist.Items.Add(new ListItem("男", "男"));
		ddlist.Items.Add(new ListItem("女", "女"));
		// This is the same value-0 placeholder that FillDwList uses, so callers can test for 0 the
		// same way.
		ddlist.Items.Add(new ListItem("选择", "0"));
		ddlist.Text = "0";
	}

	/// <param name="strSheetName">工表名</param>
	public static DataTable ExcelToDataTable(string strExcelFileName, string strSheetName)
	{
		// Uses the ACE OLE DB provider. The sheet name is wrapped as [name$], which is the form
		// that provider uses for a whole worksheet, and the result table is named after the sheet.
		string strConn = "Provider=Microsoft.ACE.OLEDB.12.0;" + "Data Source=" + strExcelFileName + ";" + "Extended Properties=Excel 12.0;";

		string sql = string.Format("select * from [{0}$]", strSheetName);

		DataSet myDataSet = new DataSet();

		using (OleDbConnection cnnxSource = new OleDbConnection(strConn))
		{
			cnnxSource.Open();
			// The adapter is given the connection string rather than cnnxSource, so it opens its
			// own connection for the fill.
			OleDbDataAdapter adapter = new OleDbDataAdapter(sql, strConn);
			adapter.Fill(myDataSet, strSheetName);
			cnnxSource.Close();
		}

		return myDataSet.Tables[strSheetName];

	}
	public static void FillListBox(ListBox lb, String strqry)
	{
		openConnection();
		try
		{
			DataView DV;
			DV = GetDataView(strqry);
			lb.DataValueField = DV.Table.Columns[0].Caption;
			lb.DataTextField = DV.Table.Columns[1].Caption;
			lb.DataSource = DV;
			lb.DataBind();

		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}
	public static void Upload(FileUpload myFileUpload, string[] allowExtensions, int maxLength, string savePath, string saveName)
	{
		bool isok = false;
		//判断文件路径是否为空，不为空才进行上传
		if (myFileUpload.HasFile)
		{
			// Integer division rounds the size down to whole megabytes. With maxLength 2, a 2.5 MB
			// file gives 2 and is rejected, while a 1.9 MB file gives 1 and passes.
			if (myFileUpload.PostedFile.ContentLength / 1024 / 1024 >= maxLength)
			{
				throw new Exception("只能上传小于2M的文件！");
			}
			// GetExtension keeps the dot and the result is lowercased, so allowExtensions entries
			// must be lowercase and include the dot. The loop also builds the comma-separated list
			// shown in the rejection message.
			string extensionName = System.IO.Path.GetExtension(myFileUpload.FileName).ToLower();
			string strError = "";
			for (int i = 0; i < allowExtensions.Length; i++)
			{
				strError = strError + ((i == allowExtensions.Length - 1) ? allowExtensions[i] : allowExtensions[i] + ",");
				if (extensionName == allowExtensions[i])
					isok = true;
			}

			//对文件的扩展名进行匹配,是否允许上传
			if (isok)
			{
				try
				{
					// An empty saveName keeps the client's file name. savePath is joined by plain
					// concatenation, so it must end with its separator.
					string save = savePath + ((saveName == "") ? myFileUpload.FileName : saveName);
					myFileUpload.SaveAs(save);
				}
				catch (Exception ex)
				{
					throw new Exception(ex.Message);
				}
			}
			else
			{
				throw new Exception("文件格式不符，可以上传的文件格式为：" + strError);
			}
		}
		else
		{
			throw new Exception("请选择要上传的文件！");
		}
	}
	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	public static void ExecuteSql(String sqlstr)
	{
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			comm.ExecuteNonQuery();
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}

	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns>查询结果（ArrayList）</returns>
	public static ArrayList getDataList(String sqlstr)
	{
		ArrayList list = new ArrayList();
		SqlDataReader sdr = null;
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			// Only the first column of each row is collected, converted to text.
			sdr = comm.ExecuteReader();
			while (sdr.Read())
			{
				list.Add(sdr.GetValue(0).ToString());
			}
			return list;
		}
		catch (Exception ex)
		{
			// The finally block also closes the reader and connection, so on failure they are
			// closed twice. closeConnection tolerates this because it checks the state before
			// closing.
			if (sdr != null)
			{
				sdr.Close();
			}
			closeConnection();
			throw new Exception(ex.Message);
		}
		finally
		{
			if (sdr != null)
			{
				sdr.Close();
			}
			closeConnection();
		}
	}

	/// <summary>
	/// 执行Sql语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns>如果影响的行数大于0，则返回true，否则返回false</returns>
	public static Boolean ExecuteUpdate(String sqlstr)
	{
		int val = 0;
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			val = comm.ExecuteNonQuery();
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
		// The result is true only when at least one row was affected; zero rows gives false.
		if (val > 0) return true;
		return false;
	}

	/// <summary>
	/// 获得行
	/// </summary>
	/// <param name="strSQL">Sql语句</param>
	/// <returns>返回一行</returns>
	public static DataRow GetDataRow(String strSQL)
	{
		try
		{
			openConnection();
			SqlDataAdapter SqlDA = new SqlDataAdapter(strSQL, conn);
			DataSet DS = new DataSet();
			SqlDA.Fill(DS);
			// Only the first row is returned, and null is returned instead of an exception when
			// the query yields no rows.
			if (DS.Tables[0].Rows.Count != 0)
				return DS.Tables[0].Rows[0];
			else
				return null;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}

	}

	public static Boolean SearchTable(String strSQL)
	{
		SqlDataReader myre = null;
		try
		{
			openConnection();
			comm.CommandText = strSQL;
			comm.CommandType = CommandType.Text;
			// With CloseConnection, closing the reader also closes conn, leaving closeConnection
			// only the disposal. True means at least one row came back.
			myre = comm.ExecuteReader(CommandBehavior.CloseConnection);
			if (myre.Read())
				return true;
			else
				return false;

		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			if (myre != null)
			{
				myre.Close();
			}
			closeConnection();
		}
	}

	public static String SearchValue(String strSQL)
	{
		SqlDataReader myre = null;
		try
		{
			openConnection();
			comm.CommandText = strSQL;
			comm.CommandType = CommandType.Text;
			myre = comm.ExecuteReader(CommandBehavior.CloseConnection);
			// An empty result and a first value that is empty or NULL all give "", since DBNull
			// converts to an empty string.
			if (myre.Read())
				return myre[0].ToString();
			else
				return "";

		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			if (myre != null)
			{
				myre.Close();
			}
			closeConnection();
		}
	}
	/// <summary>
	/// 返回第一行第一列
	/// </summary>
	/// <param name="sqlstr"></param>
	/// <returns></returns>
	public static object ExecuteScalar(String sqlstr)
	{
		object count = new object();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			// ExecuteScalar yields null when there is no row and DBNull when the first value is
			// NULL, so callers must check for both.
			count = comm.ExecuteScalar();
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
		return count;
	}

	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns>查询结果（SqlDataReader）</returns>
	public static SqlDataReader dataReader(String sqlstr)
	{
		SqlDataReader sdr = null;
		try
		{
			openConnection();
			comm.CommandText = sqlstr;
			comm.CommandType = CommandType.Text;
			// The reader is returned open and the connection is not closed here. Because of
			// CloseConnection, the connection closes when the caller closes the reader, for
			// example through closeDataReader.
			sdr = comm.ExecuteReader(CommandBehavior.CloseConnection);
		}
		catch (Exception ex)
		{
			if (sdr != null)
			{
				sdr.Close();
			}
			closeConnection();
			throw new Exception(ex.Message);
		}
		return sdr;
	}

	/// <summary>
	/// 关闭SqlDataReader
	/// </summary>
	/// <param name="sdr"></param>
	public static void closeDataReader(ref SqlDataReader sdr)
	{
		try
		{
			// Any exception here, including one from a null reader, is swallowed.
			sdr.Close();
			sdr.Dispose();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// 返回DataSet
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns>DataSet</returns>
	public static DataSet dataSet(String sqlstr)
	{
		DataSet ds = new DataSet();
		SqlDataAdapter sda = new SqlDataAdapter();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			// The shared comm becomes the select command, so the fill runs on the thread's
			// connection. Each result set of a batch becomes its own table.
			sda.SelectCommand = comm;
			sda.Fill(ds);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			sda.Dispose();
			closeConnection();
		}
		return ds;
	}

	/// <param name="sqlstr">SQL语句</param>
	public static void dataSet(String sqlstr, ref DataSet ds)
	{
		SqlDataAdapter sda = new SqlDataAdapter();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			sda.SelectCommand = comm;
			// The fill goes into the caller's DataSet, so its existing tables are kept and rows
			// are added to them.
			sda.Fill(ds);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			sda.Dispose();
			closeConnection();
		}
	}

	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns>查询结果（DataTable）</returns>
	public static DataTable dataTable(String sqlstr)
	{
		SqlDataAdapter sda = new SqlDataAdapter();
		DataTable dt = new DataTable();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			sda.SelectCommand = comm;
			// Only the first result set fills the table.
			sda.Fill(dt);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
		return dt;
	}

	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	public static void dataTable(String sqlstr, ref DataTable dt)
	{
		SqlDataAdapter sda = new SqlDataAdapter();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			sda.SelectCommand = comm;
			sda.Fill(dt);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
	}

	/// <summary>
	/// 执行SQL语句
	/// </summary>
	/// <param name="sqlstr">SQL语句</param>
	/// <returns> dataview对象</returns>
	public static DataView dataView(String sqlstr)
	{
		SqlDataAdapter sda = new SqlDataAdapter();
		DataView dv = new DataView();
		DataSet ds = new DataSet();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			sda.SelectCommand = comm;
			sda.Fill(ds);
			dv = ds.Tables[0].DefaultView;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
		return dv;
	}

	/// <summary>
	///  执行SQL语句（支持分页）
	/// </summary>
	/// <param name="sqlstr"></param>
	/// <param name="StartIndex"></param>
	/// <param name="pageSize"></param>
	/// <returns></returns>
	public static DataView dataView(String sqlstr, int StartIndex, int pageSize)
	{
		SqlDataAdapter sda = new SqlDataAdapter();
		DataView dv = new DataView();
		DataSet ds = new DataSet();
		try
		{
			openConnection();
			comm.CommandType = CommandType.Text;
			comm.CommandText = sqlstr;
			sda.SelectCommand = comm;
			// StartIndex is a zero-based row offset: StartIndex 20 with pageSize 10 keeps rows 21
			// to 30 in table pagelist.
			sda.Fill(ds, StartIndex, pageSize, "pagelist");
			dv = ds.Tables["pagelist"].DefaultView;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
		finally
		{
			closeConnection();
		}
		return dv;
	}
}
