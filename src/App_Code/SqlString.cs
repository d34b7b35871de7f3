using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;



/// <summary>
/// Builds SQL text by concatenation. String values are passed through EscapeSql, while numeric
/// arguments such as cid, score and jine are inserted as given, so callers must pass plain numbers.
/// </summary>
public class SqlString
{
	//用户未登录时跳转页面
	public const string NoLoginToPage = "Manager/AdminLogin.aspx";

	public const string NoLoginMessage = "你还没有登录或登录超时！";

	/// <summary>
	/// 转义字符串值中的单引号
	/// </summary>
	private static string EscapeSql(string value)
	{
		// Doubles quotes, so it's becomes it''s. Null stays null and is concatenated as nothing.
		return value == null ? null : value.Replace("'", "''");
	}

	/// <summary>
	/// 清除学生的报名状态
	/// </summary>
	/// <param name="incid"></param>
	/// <returns></returns>
	public static string DeleteStudentBaoming(string incid) { return "Update StudentInfo set isbaoming =0 where CID in(" + incid + ")"; }
	/// <summary>
	/// 学生报名
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string StudentBaoming(string cid) { return "Update StudentInfo set isbaoming = 1 where CID = " + cid; }

	/// <summary>
	/// 判断学生是否已经报名
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string StudentIsBaoming(string cid) { return "select cid from StudentInfo where isbaoming =1 AND cid =" + cid; }

	#region  StudentInfo表操作


	/// <summary>
	/// 插入学生信息
	/// </summary>
	/// <param name="StudentID"></param>
	/// <param name="collegeID"></param>
	/// <param name="StudentName"></param>
	/// <param name="Sex"></param>
	/// <param name="birthday"></param>
	/// <param name="jiguan"></param>
	/// <param name="HkAddress"></param>
	/// <param name="Phone"></param>
	/// <param name="Shouji"></param>
	/// <param name="beizhu"></param>
	/// <returns></returns>
	public static string InsertStudentInfo(string StudentID, string collegeID, string StudentName, string Sex, string birthday, string jiguan, string HkAddress, string Phone, string Shouji, string beizhu)
	{
		// StudentID is inserted twice, so a new student's initial SPassword equals the student ID.
		return "insert into StudentInfo(StudentID,SPassword,CollegeID,StudentName,Sex,birthday,Jiguan,HkAddress,Phone,Shouji,Beizhu)" +
				"Values('" + EscapeSql(StudentID) + "','" + EscapeSql(StudentID) + "','" + EscapeSql(collegeID) + "','" + EscapeSql(StudentName) + "','" + EscapeSql(Sex) + "','"
				+ EscapeSql(birthday) + "','" + EscapeSql(jiguan) + "','" + EscapeSql(HkAddress) + "','" + EscapeSql(Phone) + "','" + EscapeSql(Shouji) + "','" + EscapeSql(beizhu) + "');";

	}

	/// <summary>
	/// 查询CID根据CID
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string selectCIDOfStudentID(string cid)
	{
		return "select studentID From StudentInfo where CID =" + cid;
	}
	/// <summary>
	/// 查询学生ID是否存在
	/// </summary>
	/// <param name="studentid"></param>
	/// <returns></returns>
	public static string selectStudentIsExist(string studentid)
	{
		return "Select CID From StudentInfo where StudentID = '" + EscapeSql(studentid) + "'";
	}
	/// <summary>
	/// 删除一个学生信息
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string DeleteStudentInfo(string cid)
	{
		return "Delete  From  StudentInfo where CID = " + cid + "";
	}

	public static string DeleteInStudentInfo(string whereIn)
	{
		// whereIn is a comma list such as "3,7,12". An empty list produces "in()" and fails, so
		// callers must check for empty first.
		return "Delete  From StudentInfo where CID in(" + whereIn + ")";
	}
	/// <summary>
	/// 修改学生信息
	/// </summary>
	/// <param name="StudentID"></param>
	/// <param name="CollegeID"></param>
	/// <param name="StudentName"></param>
	/// <param name="Sex"></param>
	/// <param name="birthday"></param>
	/// <param name="jiguan"></param>
	/// <param name="HkAddress"></param>
	/// <param name="Phone"></param>
	/// <param name="Shouji"></param>
	/// <param name="beizhu"></param>
	/// <param name="CID"></param>
	/// <returns></returns>
	public static string UpdateStudentInfo(string StudentID, string CollegeID, string StudentName, string Sex, string birthday, string jiguan, string HkAddress,
		string Phone, string Shouji, string beizhu, string CID)
	{
		string Update = "Update StudentInfo Set StudentID='{0}',CollegeID='{1}',StudentName='{2}',Sex='{3}',birthday='{4}',Jiguan='{5}',HkAddress='{6}',Phone='{7}'," +
				"Shouji='{8}',Beizhu='{9}' where CID ={10}";
		return string.Format(Update, EscapeSql(StudentID), EscapeSql(CollegeID), EscapeSql(StudentName), EscapeSql(Sex), EscapeSql(birthday), EscapeSql(jiguan), EscapeSql(HkAddress), EscapeSql(Phone), EscapeSql(Shouji), EscapeSql(beizhu), CID);
	}
	/// <summary>
	/// 查询查找的数据
	/// </summary>
	/// <param name="where"></param>
	/// <returns></returns>
	public static string SelectStudentInfo(string where)
	{
		// where must be empty or begin with " Where ", in the form concatWhere builds.
		return "Select CID,StudentID,CollegeID,StudentName,Sex,birthday,Jiguan,HkAddress,Phone,Shouji,Beizhu From StudentInfo " + where;
	}
	/// <summary>
	/// 查询查找的数量
	/// </summary>
	/// <param name="where"></param>
	/// <returns></returns>
	public static string SelectStudentInfoCount(string where)
	{
		return "Select count(*) From StudentInfo " + where;
	}

	/// <summary>
	/// 查询要修改的学生信息
	/// </summary>
	/// <param name="CID"></param>
	/// <returns></returns>
	public static string SelectUpdateStudentInfo(string CID)
	{
		// int.Parse throws FormatException on non-numeric CID before any SQL is built.
		return "Select StudentID,CollegeID,StudentName,Sex,birthday,Jiguan,HkAddress,Phone,Shouji,Beizhu,Img From StudentInfo where CID = " + int.Parse(CID) + "";
	}

	/// <summary>
	/// 学生登录
	/// </summary>
	/// <param name="StudentId"></param>
	/// <param name="spassword"></param>
	/// <returns></returns>
	public static string StudentLogin(string StudentId, string spassword)
	{
		return "Select CID from StudentInfo where StudentID ='" + EscapeSql(StudentId) + "' AND SPassword='" + EscapeSql(spassword) + "'";
	}

	/// <summary>
	/// 修改学生登录密码
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="password"></param>
	/// <returns></returns>
	public static string UpdateLoginPassword(string cid, string password)
	{
		return "Update StudentInfo set SPassword='" + EscapeSql(password) + "' where CID =" + cid;
	}

	/// <summary>
	/// 修改学生头像
	/// </summary>
	/// <param name="img">头像名称</param>
	/// <param name="cid">学生的cid</param>
	/// <returns></returns>
	public static string UpdateStudentImg(string img, string cid)
	{
		return "Update StudentInfo Set Img ='" + EscapeSql(img) + "' where CID  =" + cid;
	}
	#endregion
	#region Score表的操作（studentID和score学生分数）

	/// <summary>
	/// 查询查找的数据
	/// </summary>
	/// <param name="where"></param>
	/// <returns></returns>
	public static string selectScore(string where)
	{
		return "Select CID,studentID,score From StudentScore " + where;
	}
	/// <summary>
	/// 查询查找的数量
	/// </summary>
	/// <param name="where"></param>
	/// <returns></returns>
	public static string selectScoreCount(string where)
	{
		return "Select Count(*) From StudentScore " + where;
	}
	/// <summary>
	/// 删除成绩信息
	/// </summary>
	/// <param name="inCid"></param>
	/// <returns></returns>
	public static string DeleteScoreInCid(string inCid)
	{
		return "Delete from StudentScore where cid in(" + inCid + ")";
	}
	/// <summary>
	/// 修改学生成绩
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="studentID"></param>
	/// <param name="score"></param>
	/// <returns></returns>
	public static string UpdateScore(string cid, string studentID, string score)
	{
		return "Update StudentScore set StudentID='" + EscapeSql(studentID) + "',score=" + score + " where CID =" + cid;
	}

	/// <summary>
	/// 查询学生分数（Score）根据CID
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string SelectStudentScore(string cid)
	{
		// The subquery may match at most one student, or SQL Server raises an error.
		return "Select Score From StudentScore where StudentID=(Select StudentID From StudentInfo where CID = " + cid + ")";
	}
	#endregion

	public static string selectTongji()
	{
		// Returns one count per college in the column named data.
		return "select collegeID,count(*) as data From  StudentInfo   group by collegeID";
	}

	/// <summary>
	/// 查询学生的学费
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public static string Selectyue(string cid)
	{
		return "Select jine From shoufei where studentID =(select studentID from StudentInfo where cid =" + cid + ")";
	}


	#region  查询收费信息
	/// <summary>
	/// 查询收费
	/// </summary>
	/// <param name="where"></param>
	/// <returns></returns>
	public static string SelectShouFei(string where)
	{
		return "Select CID,studentID,jine From ShouFei " + where;
	}

	public static string SelectShouFeiCount(string where)
	{
		return "Select Count(*) From ShouFei " + where;
	}
	#endregion

	#region 插入收费信息
	/// <summary>
	/// 插入收费记录
	/// </summary>
	/// <param name="StudentID"></param>
	/// <param name="jine"></param>
	/// <returns></returns>
	public static string InsertShouFei(string StudentID, string jine)
	{
		return "Insert into ShouFei(StudentID,jine) Values('" + EscapeSql(StudentID) + "'," + jine + ")";
	}

	/// <summary>
	/// 修改收费表金额（累加）
	/// </summary>
	/// <param name="studentID">学生学号</param>
	/// <param name="newjine"> 要添加的金额</param>
	/// <returns></returns>
	public static string UpdateNewShouFei(string studentID, string newjine)
	{
		// Adds to the existing balance, for example 100 + 50 gives 150. The subquery must find
		// exactly one ShouFei row for the student: more than one raises an error, and none yields
		// NULL.
		return "Update ShouFei set jine=(select jine From Shoufei where studentID ='" + EscapeSql(studentID) + "')+" + newjine + " where studentID ='" + EscapeSql(studentID) + "'";
	}
	/// <summary>
	/// 查询收费表里面是否存在学生学号
	/// </summary>
	/// <param name="StudentID"></param>
	/// <returns></returns>
	public static string SelectIsExistStudentShouFei(string StudentID)
	{
		return "Select CID From ShouFei where StudentID = '" + EscapeSql(StudentID) + "'";
	}
	#endregion

	#region  修改收费金额
	/// <summary>
	/// 修改收费表金额
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="jine"></param>
	/// <returns></returns>
	public static string UpdateShoufei(string cid, string jine)
	{
		return "Update ShouFei set jine=" + jine + " where CID = " + cid;
	}
	#endregion

	#region 删除收费信息
	/// <summary>
	/// 删除收费
	/// </summary>
	/// <param name="inCID">cid IN（1，2）</param>
	/// <returns></returns>
	public static string DeleteShoufei(string inCID)
	{
		return "Delete  From ShouFei  where CID in(" + inCID + ")";
	}
	#endregion

	/// <summary>
	/// 修改报名费用15
	/// </summary>
	/// <param name="studentid"></param>
	/// <returns></returns>
	public static string InsertStudentEnrollShoufei(string studentid)
	{
		// Deducts 15 from the balance without checking it first, so the balance can go below zero.
		// If no row exists for the student, nothing changes.
		return "update ShouFei set jine= jine -15  where studentID = '" + EscapeSql(studentid) + "'";
	}

	#region 用户登录

	/// <summary>
	/// 查询登录用户
	/// </summary>
	/// <param name="username"></param>
	/// <param name="password"></param>
	/// <returns></returns>
	public static string selectAdminLogin(string username, string password)
	{
		return "Select CID from Admin where username='" + EscapeSql(username) + "' AND password='" + EscapeSql(password) + "'";
	}
	#endregion

	#region 修改用户登录密码

	/// <summary>
	/// 修改登录密码
	/// </summary>
	/// <param name="password"></param>
	/// <returns></returns>
	public static string UpdateAdminLoginPassword(string password)
	{
		// Always changes the Admin row whose CID is 1.
		return "Update Admin set password='" + EscapeSql(password) + "' where CID = 1";
	}
	#endregion

}
