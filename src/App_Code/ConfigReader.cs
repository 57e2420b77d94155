/*
 * Reads the database server, login, time format and admin password from the attributes of the
 * DataInfo element in an XML file when an instance is built, then exposes them through read-only
 * properties. Two properties open a connection to the Config database with those values on each
 * get and return one column of the station table. Errors in either step are caught, leaving the
 * affected values null or unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

/// <summary>
/// Each instance reads the settings file when constructed and closes it afterwards.
/// </summary>
public class ConfigReader
{   
    /// <summary>
    /// Being a field initializer, the reader opens the file before the constructor body runs, and
    /// the constructor's finally block closes it, so each instance reads the file once.
    /// </summary>
    System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader("C:\\init.xml");
    private string Srvname;
    private string uid;
    private string pwd;
    private string strTotalPump;
    private string strTimeFormat;
    private string strAdminPwd;
    private string strAgasversion;
	public ConfigReader()
	{
        try
        {
            // A null resolver means the reader does not fetch external resources such as a
            // referenced DTD.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                switch (reader.Name)
                {
                    case "DataInfo":
                        // The Name check also matches a DataInfo end tag, so the node type check
                        // keeps the read to the start element.
                        if (reader.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            // Attributes are taken by position, not name: 0 server, 1 password, 2
                            // user id, 3 time format. If an index is out of range, GetAttribute
                            // throws, the empty catch ends the read, and that field and any later
                            // ones stay null.
                            this.Srvname = reader.GetAttribute(0);
                            this.pwd = reader.GetAttribute(1);
                            this.uid = reader.GetAttribute(2);
                            this.strTimeFormat = reader.GetAttribute(3);
                            // The password that the price change and the communication stop ask for.
                            this.strAdminPwd = reader.GetAttribute(4);
                        }


                        break;




                }

            }
        }
        catch
        {

        }
        finally
        {
            reader.Close();
        }

	}

	public string OutstrTimeFormat
	{
		get
		{
			return  this.strTimeFormat;
		}
	}
	public string  outSrv
	{
			get
		{
			return  this.Srvname;
		}
	}
	public string outAdminPwd
	{
		get
		{
			return  this.strAdminPwd;
		}
	}
	public string  outPwd
	{
		get
		{
			return  this.pwd;
		}
	}
	public string outuid
	{
		get
		{
			return  this.uid;
		}
    }
    public string outstrTotalPump
    {
        get
        {
            try
            {
                
                SqlConnection DbConn = new SqlConnection("user id = " + uid + ";password = " + pwd + ";server=" + Srvname + ";Trusted_Connection=yes;database = Config;connection timeout=60");
                DbConn.Open();
                
                SqlDataReader sqlrdrTemp = null;
                SqlCommand sqlcmdTemp = new SqlCommand("select * from station", DbConn);
                sqlrdrTemp = sqlcmdTemp.ExecuteReader();
                // Each row overwrites the field, so with several station rows the last one read is
                // returned.
                while (sqlrdrTemp.Read())
                {
                    strTotalPump = sqlrdrTemp["TotalPump"].ToString();
                   
                }
                sqlrdrTemp.Dispose();
                sqlcmdTemp.Dispose();
                DbConn.Close();
                DbConn.Dispose();
            }
            catch
            {
            }


            // If the query fails or finds no rows, the value from an earlier successful get is
            // returned, or null if there was none.
            return strTotalPump;
        }
    }
    public string outAgasversion
    {
        get
        {
            try
            {

                SqlConnection DbConn = new SqlConnection("user id = " + uid + ";password = " + pwd + ";server=" + Srvname + ";Trusted_Connection=yes;database = Config;connection timeout=60");
                DbConn.Open();

                SqlDataReader sqlrdrTemp = null;
                SqlCommand sqlcmdTemp = new SqlCommand("select * from station", DbConn);
                sqlrdrTemp = sqlcmdTemp.ExecuteReader();
                while (sqlrdrTemp.Read())
                {
                    strAgasversion = sqlrdrTemp["Version"].ToString();
                }
                sqlrdrTemp.Dispose();
                sqlcmdTemp.Dispose();
                DbConn.Close();
                DbConn.Dispose();
            }
            catch
            {
            }


            // As with the pump count, a failure returns the earlier cached value or null.
            return strAgasversion;
        }
    }
}
