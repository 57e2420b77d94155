/*
 * Code-behind for a Web Forms page that lists log tables from the StationService database and
 * changes prices and a parameter flag in the Config database. A MultiView holds the screens.
 * Navigation buttons switch the active view and prefill its date box with today's date. Calendar
 * buttons show a Calendar that writes a yyyy/MM/dd date back and then hides itself. Each query
 * handler builds its own connection string from the fields Page_Load fills on every request, binds
 * a SqlDataReader to a GridView or reads aggregates into text boxes, and catches any exception
 * into Label2.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;

public partial class _Default : System.Web.UI.Page 
{
    /// <summary>
    /// Supplies the database login, server name, time format, pump count, version text and admin
    /// password that the handlers read. A new page object, and so a new reader, is made for each
    /// request.
    /// </summary>
    ConfigReader ReadConfig = new ConfigReader();
    string strVoichon1;
    string strVoichon2;
    string strBechon1;
    string strVoichon3;
    /// <summary>
    /// Holds the Flag filter for Button6_Click. Empty means no filter; otherwise its text is placed
    /// into the event-log query.
    /// </summary>
    string streventlogflag;
    string strUid;
    string strPwd;
    string strSqlServer;
    string strTimeFormat;
    int TotalPump;
    string value;
    string strloaihang;
    int NewPrice;
    DateTime datetime;
    /// <summary>
    /// Starts false on every request because each request gets a new page object. Button8_Click
    /// sets it on any failed check and writes the price only while it stays false.
    /// </summary>
    Boolean HaveError;
    ListItem li = new ListItem();

    /// <summary>
    /// start through MinAYDate hold the working values of Button22_Click. They are not kept between
    /// requests, so each click recomputes them from the database.
    /// </summary>
    string start;
    string finish;
    string starttime;
    string finishtime;
    double sumlog;
    double finistotal;
    double starttotal;
    int MaxAYDate;
    int MinAYDate;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before the event handler on every request, including postbacks, so these
        // fields are filled before any handler builds its connection string.
        streventlogflag = "";
        strUid = ReadConfig.outuid;
        strPwd = ReadConfig.outPwd;
        strSqlServer = ReadConfig.outSrv;
        strTimeFormat = ReadConfig.OutstrTimeFormat;
        // If the configured pump count is text that is not a number, Convert.ToInt32 throws here,
        // outside any try block, so the page fails before any handler runs.
        TotalPump = Convert.ToInt32(ReadConfig.outstrTotalPump);
        // Label2 is the page's status line. This text stays until a handler replaces it with a
        // validation message, a result or an exception text.
        Label2.Text = "TotalPump:" + TotalPump.ToString() + ". Agas version :" + ReadConfig.outAgasversion;
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // Shows view 0 without running a query; the event log loads only when Button6_Click runs.
        MultiView1.ActiveViewIndex = 0;
    }
    protected void Button5_Click(object sender, EventArgs e)
    {
        // Only shows the calendar. Calendar1_SelectionChanged hides it once a day is picked, and
        // Button6_Click hides it when a query runs.
        if (!Calendar1.Visible)
        {
            Calendar1.Visible = true;
        }
    }
    protected void Calendar1_SelectionChanged(object sender, EventArgs e)
    {
        // Button6_Click appends " 00:00:00" and " 23:59:59" to this yyyy/MM/dd text, which gives a
        // one-day window.
        TextBox1.Text = Calendar1.SelectedDate.ToString("yyyy/MM/dd");
        Calendar1.Visible = false;
    }
    protected void Button6_Click(object sender, EventArgs e)
    {
        try
        {
            // CheckBox1 is read here at click time; its CheckedChanged handler stores nothing.
            if (CheckBox1.Checked)
            {
                streventlogflag = "4";
            }
            else
            {
                streventlogflag = "";
            }

            Calendar1.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            SqlCommand myCommand1;
            // Each click opens its own connection, built from the fields Page_Load filled. The
            // same string appears in every query handler, with the database name changed to Config
            // for the price and flag handlers.
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();

            // An empty flag lists every event of the day. With CheckBox1 ticked, only rows whose
            // Flag is 4 are listed.
            if (streventlogflag == "")
            {
                myCommand = new SqlCommand("select Time, Description,Flag from EventLog Where time between @start and @finish Order by Time DESC", MyConnection);
                // The day is passed as text. For a date D the window runs from D 00:00:00 to D
                // 23:59:59, and BETWEEN includes both ends. Text that SQL Server cannot read as a
                // date fails at ExecuteReader and lands in the catch block.
                myCommand.Parameters.AddWithValue("@start", TextBox1.Text + " 00:00:00");
                myCommand.Parameters.AddWithValue("@finish", TextBox1.Text + " 23:59:59");
                myReader = myCommand.ExecuteReader();
                // DataBind reads the forward-only reader to its end while the connection is still
                // open. For that reason the reader is disposed only after binding and before the
                // connection closes.
                GridView1.DataSource = myReader;
                GridView1.DataBind();
                myReader.Dispose();
                myCommand.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
            }
            else
            {

                // The flag is placed into the query text. Above, it is set only to empty or 4, and
                // the empty case never reaches this branch.
                myCommand1 = new SqlCommand("select Time, Description,Flag from EventLog Where Flag = " + streventlogflag + " and  time between @start and @finish Order by Time DESC", MyConnection);
                myCommand1.Parameters.AddWithValue("@start", TextBox1.Text + " 00:00:00");
                myCommand1.Parameters.AddWithValue("@finish", TextBox1.Text + " 23:59:59");
                myReader = myCommand1.ExecuteReader();
                GridView1.DataSource = myReader;
                GridView1.DataBind();
                myReader.Dispose();
                myCommand1.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
            }
        }
        catch (Exception ex)
        {
            // Any failure, from opening the connection to binding, replaces the status line with
            // the exception's message and stack trace.
            Label2.Text = ex.Message + ex.StackTrace;
        }
    }
    protected void Button3_Click(object sender, EventArgs e)
    {

        try
        {
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();
            // Lists the whole ErrorLog table, newest first, with no date filter.
            myCommand = new SqlCommand("select * from ErrorLog Order by Time DESC", MyConnection);

            myReader = myCommand.ExecuteReader();
            GridView2.DataSource = myReader;
            GridView2.DataBind();
            myReader.Dispose();
            myCommand.Dispose();

            MyConnection.Close();
            MyConnection.Dispose();
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace;
        }
        // Runs after the try block, so view 1 is shown even when the query failed.
        MultiView1.ActiveViewIndex = 1;
    }
    protected void Button4_Click(object sender, EventArgs e)
    {
        MultiView1.ActiveViewIndex = 2;
        // Prefills today's date in the yyyy/MM/dd form that Calendar2 also writes, so a query can
        // run without opening the calendar.
        TextBox4.Text = DateTime.Now.ToString("yyyy/MM/dd");
    }
    protected void Button7_Click(object sender, EventArgs e)
    {
        string date = TextBox4.Text;

        // Joins the date with the start and end times typed in TextBox9 and TextBox10. For a date
        // D with 06:00 and 14:00, the window is D 06:00 to D 14:00.
        string startstr = date + " " + TextBox9.Text;
        string finishstr = date + " " + TextBox10.Text;

        try
        {
            // Convert.ToDateTime parses with the server's current culture. Text it cannot read
            // throws before any connection opens and goes to the catch block.
            DateTime start = Convert.ToDateTime(startstr);
            DateTime finish = Convert.ToDateTime(finishstr);

            Calendar2.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;

            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();

            // Two choices give four query texts. CheckBox2 adds status = 1, and a non-empty
            // TextBox19 limits the rows to that pump number.
            if (CheckBox2.Checked)
            {
                if (TextBox19.Text == "")
                {
                    myCommand = new SqlCommand("select Time,PumpNo,SalePrice,Volume,Amount,trace from UnitLog Where time between @start and @finish and status = 1 Order by Time DESC", MyConnection);
                }
                else
                {
                    myCommand = new SqlCommand("select Time,PumpNo,SalePrice,Volume,Amount,trace from UnitLog Where PumpNo = @pumpNo and time between @start and @finish and status = 1 Order by Time DESC", MyConnection);
                }
            }
            else
            {
                if (TextBox19.Text == "")
                {
                    myCommand = new SqlCommand("select Time,PumpNo,SalePrice,Volume,Amount,trace from UnitLog Where time between @start and @finish Order by Time DESC", MyConnection);
                }
                else
                {
                    myCommand = new SqlCommand("select Time,PumpNo,SalePrice,Volume,Amount,trace from UnitLog Where PumpNo = @pumpNo and time between @start and @finish Order by Time DESC", MyConnection);
                }
            }
            // Start and finish are sent as DateTime values here, unlike the other views, which
            // send date text.
            myCommand.Parameters.AddWithValue("@start", start);
            myCommand.Parameters.AddWithValue("@finish", finish);
            // @pumpNo is added in all four cases. In the two texts without a pump filter it is
            // declared but not referenced by the query.
            myCommand.Parameters.AddWithValue("@pumpNo", TextBox19.Text);
            myReader = myCommand.ExecuteReader();
            GridView3.DataSource = myReader;
            GridView3.DataBind();
            myReader.Dispose();
            myCommand.Dispose();

            MyConnection.Close();
            MyConnection.Dispose();
        }
        catch (Exception ex)
        {
            // This catch also adds the exception's Source to the status line.
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Loads the current price table before switching to view 3, so the grid is already filled
        // when the view appears.
        ShowBtn();
        MultiView1.ActiveViewIndex = 3;
    }
    protected void Button8_Click(object sender, EventArgs e)
    {
        try
        {
            // Nothing is checked or written unless TextBox5 matches the admin password from the
            // configuration. Button19_Click uses the same box and the same check.
            if (TextBox5.Text == ReadConfig.outAdminPwd)
            {
                value = TextBox3.Text;
                // The effect time must match the configured strTimeFormat exactly, read with the
                // invariant culture. A mismatch sets HaveError, but the later checks still run.
                if (DateTime.TryParseExact(value, strTimeFormat, CultureInfo.InvariantCulture,
                                    DateTimeStyles.NoCurrentDateDefault, out datetime) == false)
                {
                    HaveError = true;
                    Label2.Text = "Thời gian hiệu lực không đúng";
                }
                strloaihang = DropDownList2.SelectedItem.Value.ToString();
                if (strloaihang == null)
                {
                    HaveError = true;
                    Label2.Text = "Chưa chọn loại hàng";
                }
                // Convert.ToInt32 throws on a price that is not a whole number. That skips the
                // update and shows the exception text instead of a validation message.
                NewPrice = Convert.ToInt32(TextBox2.Text);
                // The accepted range is 9999 to 99999 inclusive: 9998 and 100000 set HaveError,
                // while 9999 and 99999 pass. When several checks fail, the message written last is
                // the one shown.
                if (NewPrice < 9999)
                {
                    HaveError = true;
                    Label2.Text = "Đơn giá không hợp lệ";
                }
                if (NewPrice > 99999)
                {
                    HaveError = true;
                    Label2.Text = "Đơn giá không hợp lệ";
                }
                // The update runs only when every check passed; any failed check leaves the Price
                // table unchanged.
                if (!HaveError)
                {
                    SqlConnection MyConnection;
                    SqlDataReader myReader = null;
                    SqlCommand myCommand;
                    MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                                "password = " + strPwd + ";server=" +
                                                strSqlServer +
                                                ";Trusted_Connection=yes;" +
                                                "database=Config; " +
                                                "connection timeout=30");
                    MyConnection.Open();
                    // Sets the new price, the effect time and StatusCode 1 on every row of the
                    // chosen product. The effect time is sent as the text typed in TextBox3, not
                    // as the parsed DateTime.
                    myCommand = new SqlCommand("UPDATE Price SET NewPrice = '" + NewPrice.ToString() + "' , EffectTime = @effectTime, StatusCode = 1 Where ProductCode = @productCode", MyConnection);
                    myCommand.Parameters.AddWithValue("@effectTime", value);
                    myCommand.Parameters.AddWithValue("@productCode", strloaihang);
                    // ExecuteReader runs the UPDATE. Its reader returns no rows and the affected
                    // count is not read, so a product code that matches nothing gives no message.
                    myReader = myCommand.ExecuteReader();

                    myReader.Dispose();
                    myCommand.Dispose();

                    MyConnection.Close();
                    MyConnection.Dispose();
                    // Reloads GridView4 so the grid shows the new values; when a check failed, the
                    // grid is not reloaded.
                    ShowBtn();
                }
            }
            else
            {
                Label2.Text = "Password không đúng";
            }
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    /// <summary>
    /// Reads the whole Price table, ordered by PumpId, from the Config database into GridView4. It
    /// is called when view 3 opens and after a price update, and it reports errors on the status
    /// line like the other handlers.
    /// </summary>
    protected void ShowBtn()
    {
        try
        {
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=Config; " +
                                        "connection timeout=30");
            MyConnection.Open();
            myCommand = new SqlCommand("select * from Price Order by PumpId ", MyConnection);
            myReader = myCommand.ExecuteReader();
            GridView4.DataSource = myReader;
            GridView4.DataBind();
            myReader.Dispose();
            myCommand.Dispose();

            MyConnection.Close();
            MyConnection.Dispose();
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace;
        }

    }
    protected void Calendar2_SelectionChanged(object sender, EventArgs e)
    {
        // TextBox4 is the date that Button7_Click joins with the two time boxes.
        TextBox4.Text = Calendar2.SelectedDate.ToString("yyyy/MM/dd");
        Calendar2.Visible = false;
    }
    protected void Button11_Click(object sender, EventArgs e)
    {
        // Calendar2 stays shown until a day is picked or Button7_Click runs.
        if (!Calendar2.Visible)
        {
            Calendar2.Visible = true;
        }
    }
    protected void Button9_Click(object sender, EventArgs e)
    {
        // Shows view 4 and fills TextBox6, the date read by Button13_Click1, with today's date.
        MultiView1.ActiveViewIndex = 4;
        TextBox6.Text = DateTime.Now.ToString("yyyy/MM/dd");
    }
    protected void TextBox4_TextChanged(object sender, EventArgs e)
    {

    }
    protected void Button12_Click1(object sender, EventArgs e)
    {
        if (!Calendar3.Visible)
        {
            Calendar3.Visible = true;
        }
    }

    protected void Button13_Click1(object sender, EventArgs e)
    {
        // The date text is joined with fixed times below, so the query always covers the whole
        // day.
        string date = TextBox6.Text;
        try
        {
            Calendar3.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            SqlCommand myCommand1;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();
            // The tank shown in DropDownList3. A value of 0 means all tanks.
            strBechon1 = DropDownList3.SelectedItem.Value.ToString();
            // The null test comes before Convert.ToInt32. A value that is not a number throws
            // there and goes to the catch block.
            if (strBechon1 == null || Convert.ToInt32(strBechon1) == 0)
            {
                myCommand = new SqlCommand("select Time,TankNo,WaterLevel,TotalLevel,WaterVolume,TotalVolume,Temperature,TankEmpty, Type from TankLog Where time between @start and @finish Order by Time DESC", MyConnection);
                // These are the same one-day bounds, sent as text, that the event-log query uses.
                myCommand.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand.ExecuteReader();
                GridView5.DataSource = myReader;
                GridView5.DataBind();
                myReader.Dispose();
                myCommand.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
            }
            else
            {
                myCommand1 = new SqlCommand("select Time,TankNo,WaterLevel,TotalLevel,WaterVolume,TotalVolume,Temperature,TankEmpty, Type from TankLog Where TankNo = @tankNo and time between @start and @finish Order by Time DESC", MyConnection);
                myCommand1.Parameters.AddWithValue("@tankNo", strBechon1);
                myCommand1.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand1.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand1.ExecuteReader();
                GridView5.DataSource = myReader;
                GridView5.DataBind();
                myReader.Dispose();
                myCommand1.Dispose();
                MyConnection.Close();
                MyConnection.Dispose();
            }
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void Calendar3_SelectionChanged(object sender, EventArgs e)
    {
        TextBox6.Text = Calendar3.SelectedDate.ToString("yyyy/MM/dd");
        Calendar3.Visible = false;
    }
    protected void DropDownList3_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new page object serves each request, so this value lasts only for the postback that
        // raises the event. Button13_Click1 reads DropDownList3 again itself.
        strBechon1 = DropDownList3.SelectedItem.Value.ToString();
    }
    protected void Button10_Click(object sender, EventArgs e)
    {
        MultiView1.ActiveViewIndex = 5;
        // Fills TextBox7, the date read by Button15_Click1, with today's date.
        TextBox7.Text = DateTime.Now.ToString("yyyy/MM/dd");
    }
    protected void DropDownList4_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Lasts only for this request; Button15_Click1 reads DropDownList4 again when it runs.
        strVoichon2 = DropDownList4.SelectedItem.Value.ToString();
    }
    protected void Button15_Click1(object sender, EventArgs e)
    {
        string date = TextBox7.Text;
        try
        {
            Calendar4.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            SqlCommand myCommand1;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();
            // Same rule as the tank filter: 0 lists all pumps. Convert.ToInt32 throws on a value
            // that is not a number.
            strVoichon2 = DropDownList4.SelectedItem.Value.ToString();
            if (strVoichon2 == null || Convert.ToInt32(strVoichon2) == 0)
            {
                myCommand = new SqlCommand("select * from TotalLog Where time between @start and @finish Order by Time DESC", MyConnection);
                myCommand.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand.ExecuteReader();
                GridView6.DataSource = myReader;
                GridView6.DataBind();
                myReader.Dispose();
                myCommand.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
            }
            else
            {
                // The totalizer log is filtered on its PumpNo column, as in the unit log.
                myCommand1 = new SqlCommand("select * from TotalLog Where PumpNo = @pumpNo and time between @start and @finish Order by Time DESC", MyConnection);
                myCommand1.Parameters.AddWithValue("@pumpNo", strVoichon2);
                myCommand1.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand1.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand1.ExecuteReader();
                GridView6.DataSource = myReader;
                GridView6.DataBind();
                myReader.Dispose();
                myCommand1.Dispose();
                MyConnection.Close();
                MyConnection.Dispose();
            }
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void Button14_Click1(object sender, EventArgs e)
    {
        if (!Calendar4.Visible)
        {
            Calendar4.Visible = true;
        }
    }
    protected void Calendar4_SelectionChanged1(object sender, EventArgs e)
    {
        TextBox7.Text = Calendar4.SelectedDate.ToString("yyyy/MM/dd");
        Calendar4.Visible = false;
    }
    /// <summary>
    /// This does the same as DropDownList4_SelectedIndexChanged. Button15_Click1 reads the pump
    /// filter from DropDownList4 itself, whichever handler the markup wires up.
    /// </summary>
    protected void DropDownList4_SelectedIndexChanged1(object sender, EventArgs e)
    {
        strVoichon2 = DropDownList4.SelectedItem.Value.ToString();
    }
    protected void Button16_Click(object sender, EventArgs e)
    {
        MultiView1.ActiveViewIndex = 6;
        // Fills TextBox8, the date read by Button18_Click, with today's date.
        TextBox8.Text = DateTime.Now.ToString("yyyy/MM/dd");
    }
    protected void Button17_Click(object sender, EventArgs e)
    {
        if (!Calendar5.Visible)
        {
            Calendar5.Visible = true;
        }
    }
    protected void Button18_Click(object sender, EventArgs e)
    {
        string date = TextBox8.Text;
        try
        {
            Calendar5.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            SqlCommand myCommand1;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();
            // As in the tank and totalizer views, 0 lists every pump.
            strVoichon3 = DropDownList5.SelectedItem.Value.ToString();
            if (strVoichon3 == null || Convert.ToInt32(strVoichon3) == 0)
            {
                myCommand = new SqlCommand("select * from PosLog Where time between @start and @finish Order by Time DESC", MyConnection);
                myCommand.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand.ExecuteReader();
                GridView7.DataSource = myReader;
                GridView7.DataBind();
                myReader.Dispose();
                myCommand.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
            }
            else
            {
                // PosLog is filtered on its PumpId column, whereas the unit and totalizer logs use
                // PumpNo.
                myCommand1 = new SqlCommand("select * from PosLog Where PumpId = @pumpId and time between @start and @finish Order by Time DESC", MyConnection);
                myCommand1.Parameters.AddWithValue("@pumpId", strVoichon3);
                myCommand1.Parameters.AddWithValue("@start", date + " 00:00:00");
                myCommand1.Parameters.AddWithValue("@finish", date + " 23:59:59");
                myReader = myCommand1.ExecuteReader();
                GridView7.DataSource = myReader;
                GridView7.DataBind();
                myReader.Dispose();
                myCommand1.Dispose();
                MyConnection.Close();
                MyConnection.Dispose();
            }
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void DropDownList5_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Lasts only for this request; Button18_Click reads DropDownList5 again itself.
        strVoichon3 = DropDownList5.SelectedItem.Value.ToString();
    }
    protected void Calendar5_SelectionChanged(object sender, EventArgs e)
    {
        TextBox8.Text = Calendar5.SelectedDate.ToString("yyyy/MM/dd");
        Calendar5.Visible = false;
    }
    protected void Button19_Click(object sender, EventArgs e)
    {
        try
        {
            if (TextBox5.Text == ReadConfig.outAdminPwd)
            {
                SqlConnection MyConnection;
                SqlDataReader myReader = null;
                SqlCommand myCommand;
                MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                            "password = " + strPwd + ";server=" +
                                            strSqlServer +
                                            ";Trusted_Connection=yes;" +
                                            "database=Config; " +
                                            "connection timeout=30");
                MyConnection.Open();
                // The UPDATE has no WHERE clause, so it sets HaveChangeParameter to 9 on every row
                // of the flag table in Config.
                myCommand = new SqlCommand("update flag set HaveChangeParameter = 9 ", MyConnection);
                myReader = myCommand.ExecuteReader();
                myReader.Dispose();
                myCommand.Dispose();

                MyConnection.Close();
                MyConnection.Dispose();
                // This message is shown only when the update ran without an exception.
                Label2.Text = "Đã ngắt truyền thông cột bơm PECO5!";
            }
            else
            {
                Label2.Text = "Password không đúng!";
            }
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void Button20_Click(object sender, EventArgs e)
    {
        MultiView1.ActiveViewIndex = 7;
        // Fills TextBox11, the date Button22_Click joins with TextBox12 and TextBox13, with
        // today's date.
        TextBox11.Text = DateTime.Now.ToString("yyyy/MM/dd");
    }
    protected void Button21_Click(object sender, EventArgs e)
    {
        if (!Calendar6.Visible)
        {
            Calendar6.Visible = true;
        }
    }
    protected void Button22_Click(object sender, EventArgs e)
    {
        // The pump number is typed into TextBox18. The window is the date joined with the start
        // and end times, for example D 06:00 to D 14:00.
        strVoichon2 = TextBox18.Text;
        start = TextBox11.Text + " " + TextBox12.Text;
        finish = TextBox11.Text + " " + TextBox13.Text;
        try
        {
            // A pump of 0 shows a message and returns before any connection opens. Text that is
            // not a number throws in Convert.ToInt32 and goes to the catch block. In both cases
            // Calendar6 stays as it was, since it is hidden only after this check.
            if (strVoichon2 == null || Convert.ToInt32(strVoichon2) == 0)
            {
                Label2.Text = "Chua chon voi";
                return;
            }

            Calendar6.Visible = false;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();

            // One connection serves five commands in turn. Each reader is disposed before the next
            // ExecuteReader because this connection string does not enable multiple active result
            // sets.
            myCommand = new SqlCommand("select Max(AYDate) from TotalLog Where PumpNo = " + strVoichon2 + " and time <= @finish and time >= @start", MyConnection);
            myCommand.Parameters.AddWithValue("@start", start);
            myCommand.Parameters.AddWithValue("@finish", finish);
            myReader = myCommand.ExecuteReader();
            // MAX always returns one row, so HasRows is true even for an empty window. The value
            // is then NULL, its ToString is empty, and Convert.ToInt32 throws, which sends the
            // click to the catch block with no totals shown.
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    MaxAYDate = Convert.ToInt32(myReader[0].ToString());
                }
            }
            myReader.Dispose();
            myCommand.Dispose();

            myCommand = new SqlCommand("select MIN(AYDate) from TotalLog Where PumpNo = " + strVoichon2 + " and time >= @start and time <= @finish", MyConnection);
            myCommand.Parameters.AddWithValue("@start", start);
            myCommand.Parameters.AddWithValue("@finish", finish);
            myReader = myCommand.ExecuteReader();
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    MinAYDate = Convert.ToInt32(myReader[0].ToString());
                }
            }
            myReader.Dispose();
            myCommand.Dispose();

            // Reads the pump's TotalVolume at the last AYDate in the window. If several rows share
            // that AYDate, the loop keeps the last one read.
            myCommand = new SqlCommand("select TotalVolume from TotalLog Where PumpNo = " + strVoichon2 + " and AYDate = " + MaxAYDate + "", MyConnection);
            myReader = myCommand.ExecuteReader();
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    finistotal = Convert.ToDouble(myReader[0].ToString());
                }
            }
            myReader.Dispose();
            myCommand.Dispose();

            // Reads the same value at the first AYDate, giving the reading at the start of the
            // window.
            myCommand = new SqlCommand("select TotalVolume from TotalLog Where PumpNo = " + strVoichon2 + " and AYDate = " + MinAYDate + "", MyConnection);
            myReader = myCommand.ExecuteReader();
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    starttotal = Convert.ToDouble(myReader[0].ToString());
                }
            }
            myReader.Dispose();
            myCommand.Dispose();

            // Sums Volume over the pump's UnitLog rows whose AYDate lies between the two values,
            // both ends included. Here the range is by AYDate, not by time. If no rows match, SUM
            // is NULL and the conversion throws as above.
            myCommand = new SqlCommand("select SUM(Volume) from UnitLog Where PumpNo = " + strVoichon2 + " and AYDate >= " + MinAYDate + " and AYDate <= " + MaxAYDate + " ", MyConnection);
            myReader = myCommand.ExecuteReader();
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    sumlog = Convert.ToDouble(myReader[0].ToString());
                    // The sum also goes to the status line, replacing the version text set in
                    // Page_Load.
                    Label2.Text = sumlog.ToString();
                }
            }
            myReader.Dispose();
            myCommand.Dispose();

            MyConnection.Close();
            MyConnection.Dispose();

            TextBox14.Text = sumlog.ToString();
            TextBox15.Text = starttotal.ToString();
            TextBox16.Text = finistotal.ToString();
            // The total difference is rounded to three decimals to drop binary noise. For example,
            // 1250.7 - 1000.25 gives 250.45000000000005, which is shown as 250.45 next to the
            // logged sum in TextBox14.
            TextBox17.Text = Convert.ToString(Math.Round((finistotal - starttotal), 3));
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void Calendar6_SelectionChanged(object sender, EventArgs e)
    {
        TextBox11.Text = Calendar6.SelectedDate.ToString("yyyy/MM/dd");
        Calendar6.Visible = false;
    }
    protected void Button23_Click(object sender, EventArgs e)
    {
        // Takes two full timestamps and a tank number as typed, with no parsing on the page; SQL
        // Server does the date conversion.
        string start = txtTimeStart.Text;
        string finish = txtTimeFinish.Text;
        string tankchoice = txtTankChoice.Text;
        // The result box is cleared first, so a failed or empty query leaves it blank.
        txtNhietdoTB.Text = "";

        try
        {

            double tempdatabasestation;
            SqlConnection MyConnection;
            SqlDataReader myReader = null;
            SqlCommand myCommand;
            MyConnection = new SqlConnection("user id = " + strUid + ";" +
                                        "password = " + strPwd + ";server=" +
                                        strSqlServer +
                                        ";Trusted_Connection=yes;" +
                                        "database=StationService; " +
                                        "connection timeout=30");
            MyConnection.Open();
            myCommand = new SqlCommand("select AVG(Temperature) from TankLog Where TankNo = @tankNo and time between @start and @finish", MyConnection);
            myCommand.Parameters.AddWithValue("@tankNo", tankchoice);
            myCommand.Parameters.AddWithValue("@start", start);
            myCommand.Parameters.AddWithValue("@finish", finish);
            myReader = myCommand.ExecuteReader();
            // AVG returns one row. With no matching rows its value is NULL, the conversion throws,
            // and the box stays empty while the status line shows the exception.
            if (myReader.HasRows)
            {
                while (myReader.Read())
                {
                    tempdatabasestation = Convert.ToDouble(myReader[0].ToString());
                    txtNhietdoTB.Text = tempdatabasestation.ToString();
                }
            }
            myReader.Dispose();
            myCommand.Dispose();
            MyConnection.Close();
            MyConnection.Dispose();
        }
        catch (Exception ex)
        {
            Label2.Text = ex.Message + ex.StackTrace + ex.Source;
        }
    }
    protected void txtTimeStart_TextChanged(object sender, EventArgs e)
    {

    }
    protected void Button24_Click(object sender, EventArgs e)
    {
        MultiView1.ActiveViewIndex = 8;
        // Both boxes start at the same current time to the second. This gives a window of zero
        // length until one of them is edited.
        txtTimeStart.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        txtTimeFinish.Text = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
    }
    protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
    {

    }
}
