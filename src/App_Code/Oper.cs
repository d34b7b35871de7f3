/*
 * Page helpers that register startup alert or script blocks, join SQL conditions into a WHERE
 * clause, and collect the data keys of checked GridView rows as a comma list.
 */
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using System.Collections;
public class Oper
{

	/// <summary>
	/// Both methods register under the same key on the page type, so only the first one registered
	/// per request is rendered. The message is placed inside single quotes.
	/// </summary>
	public static void MessagePop(Page page, string message)
	{
		page.ClientScript.RegisterStartupScript(page.GetType(), "消息", " <script>alert('" + message + "');</script>");
	}

	public static void ExeScript(Page page, string script)
	{
		page.ClientScript.RegisterStartupScript(page.GetType(), "消息", " <script>" + script + ";</script>");
	}

	/// <summary>
	/// An empty list gives ""; ["a=1","b=2"] gives " Where a=1 AND b=2".
	/// </summary>
	public static string concatWhere(ArrayList list)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < list.Count; i++)
		{
			if (i == 0)
				sb.Append(" Where ");
			sb.Append(list[i].ToString());
			if (i != list.Count - 1)
				sb.Append(" AND ");
		}
		return sb.ToString();
	}

	public static string AllSelectItem(GridView Gridview, string checkBoxName, string key)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < Gridview.Rows.Count; i++)
		{
			CheckBox chk = (CheckBox)Gridview.Rows[i].FindControl(checkBoxName);
			if (chk.Checked)
			{
				sb.Append(Gridview.DataKeys[i][key].ToString());
				sb.Append(',');

			}
		}
		string strX = sb.ToString();
		// If keys 3 and 7 are checked the result is "3,7"; if nothing is checked it is "".
		if (strX == "")
			return strX;
		//去掉最后一个字符
		string reString = strX.Substring(0, strX.Length - 1);
		return reString;
	}
}
