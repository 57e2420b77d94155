/*
 * Runs each site job end to end through Page against the live site. Tests that read data first
 * empty or reset their tables and then seed them through Db, so the expected grids depend only on
 * the rows the test wrote. Dates come back as yyyy/MM/dd HH:mm:ss text, so expected cells are
 * written in that form.
 */
using Xunit;

// Each job through the running site (./site.sh test starts it), on rows seeded into MariaDB.
public class SiteTests
{
    const string Day = "2026/11/02";
    const string Service = "StationService";

    static async Task<Page> View(string button)
    {
        var page = await Page.Open();
        await page.Click(button);
        return page;
    }

    /// <summary>
    /// Takes one cell from each grid row by splitting on '|'. This relies on no cell text
    /// containing that character.
    /// </summary>
    static IEnumerable<string> Column(Page page, string grid, int index) => page.Rows(grid).Select(row => row.Split('|')[index]);

    [Fact]
    public async Task J0_label_shows_pump_count_and_version_from_station()
    {
        // Nothing is seeded here, so this test depends on station data already in the database.
        Assert.Equal("TotalPump:4. Agas version :1.0", (await Page.Open()).Label);
    }

    [Fact]
    public async Task View_button_opens_its_view_with_today_in_its_date_box()
    {
        var page = await View("Button4");
        // The date box should show today's date in yyyy/MM/dd form, the format the site writes.
        Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), page.Value("TextBox4"));
    }

    [Fact]
    public async Task Calendar_pick_fills_its_date_box()
    {
        var page = await View("Button2");
        await page.Click("Button5");
        var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        // The ASP.NET Calendar postback argument is a whole number of days counted from
        // 2000/01/01, so this picks the first of the current month.
        await page.Event("Calendar1", (first - new DateTime(2000, 1, 1)).Days.ToString());
        Assert.Equal(first.ToString("yyyy/MM/dd"), page.Value("TextBox1"));
    }

    [Fact]
    public async Task J1_event_log_of_a_day_newest_first_all_or_flag_4_only()
    {
        Db.Run(Service, "DELETE FROM EventLog");
        Db.Insert(Service, "EventLog", Day + " 08:00:00", "start", 1);
        Db.Insert(Service, "EventLog", Day + " 09:00:00", "alarm", 4);
        Db.Insert(Service, "EventLog", Day + " 10:00:00", "stop", 2);
        // A flag-4 row on the next day checks that the day filter excludes it even when the flag
        // filter is on.
        Db.Insert(Service, "EventLog", "2026/11/03 09:00:00", "next day", 4);
        var page = await View("Button2");
        page.Set("TextBox1", Day);
        await page.Click("Button6");
        Assert.Equal(new[] { Day + " 10:00:00|stop|2", Day + " 09:00:00|alarm|4", Day + " 08:00:00|start|1" }, page.Rows("GridView1"));

        // Ticking CheckBox1 narrows the result to flag 4, which leaves only the 09:00 row.
        page.Set("CheckBox1", "on");
        await page.Click("Button6");
        Assert.Equal(new[] { Day + " 09:00:00|alarm|4" }, page.Rows("GridView1"));
    }

    [Fact]
    public async Task J2_error_log_newest_first_and_a_failing_statement_shows_in_label()
    {
        Db.Run(Service, "DELETE FROM ErrorLog");
        Db.Insert(Service, "ErrorLog", "2026/11/01 08:00:00", "old");
        Db.Insert(Service, "ErrorLog", Day + " 08:00:00", "new");
        Assert.Equal(new[] { Day + " 08:00:00|new", "2026/11/01 08:00:00|old" }, (await View("Button3")).Rows("GridView2"));

        // Renaming the table makes the site's query fail, so MariaDB's "doesn't exist" text
        // reaches the label. The finally block restores the table name for the other tests.
        Db.Run(Service, "RENAME TABLE ErrorLog TO ErrorLogAway");
        try
        {
            Assert.Contains("ErrorLog' doesn't exist", (await View("Button3")).Label);
        }
        finally
        {
            Db.Run(Service, "RENAME TABLE ErrorLogAway TO ErrorLog");
        }
    }

    [Fact]
    public async Task J3_sales_between_two_times_all_pumps_or_one_all_or_status_1()
    {
        Db.Run(Service, "DELETE FROM UnitLog");
        Db.Insert(Service, "UnitLog", Day + " 05:00:00", 1, 25000, 1, 25000, 1, 1, 1);
        Db.Insert(Service, "UnitLog", Day + " 07:00:00", 1, 25000, 2, 50000, 2, 1, 2);
        Db.Insert(Service, "UnitLog", Day + " 08:00:00", 2, 25000, 3, 75000, 3, 0, 3);
        Db.Insert(Service, "UnitLog", Day + " 10:00:00", 2, 25000, 4, 100000, 4, 1, 4);
        var page = await View("Button4");
        page.Set("TextBox4", Day);
        page.Set("TextBox9", "06:00");
        page.Set("TextBox10", "09:00");
        await page.Click("Button7");
        // The window is 06:00 to 09:00, so the rows at 05:00 and 10:00 are dropped and the two
        // rows in between are listed newest first.
        Assert.Equal(new[] { Day + " 08:00:00|2|25000|3|75000|3", Day + " 07:00:00|1|25000|2|50000|2" }, page.Rows("GridView3"));

        page.Set("TextBox19", "2");
        await page.Click("Button7");
        // Pump 2 leaves only the 08:00 row, whose sixth cell is 3.
        Assert.Equal(new[] { "3" }, Column(page, "GridView3", 5));

        page.Set("TextBox19", "");
        page.Set("CheckBox2", "on");
        await page.Click("Button7");
        // With the pump cleared and CheckBox2 ticked, only the 07:00 row remains: it has a 1 in
        // the seventh seeded column, while the 08:00 row has 0.
        Assert.Equal(new[] { "2" }, Column(page, "GridView3", 5));

        page.Set("TextBox9", "6h");
        await page.Click("Button7");
        // An unparseable start time such as "6h" is not refused quietly: the parse error text is
        // shown in the label.
        Assert.Contains("DateTimeParse", page.Label);
    }

    [Fact]
    public async Task J4_price_list_and_a_scheduled_price()
    {
        Db.Run("Config", "UPDATE Price SET EffectTime = NULL, StatusCode = 0");
        var page = await View("Button1");
        Assert.Equal(new[] { "1", "2", "3", "4" }, Column(page, "GridView4", 0));
        page.Set("DropDownList2", "A92");
        page.Set("TextBox2", "26000");
        page.Set("TextBox3", "2026/12/14 06:00:00");
        page.Set("TextBox5", "qlch");
        await page.Click("Button8");
        // The third price row, A92, takes the new price and effect time, and its status becomes 1.
        Assert.Equal("3|A92|26000|2026/12/14 06:00:00|1", page.Rows("GridView4")[2]);
    }

    [Theory]
    [InlineData("sai", "2026/12/14 06:00:00", "26000", "Password không đúng")]
    [InlineData("qlch", "14/12/2026 06:00", "26000", "Thời gian hiệu lực không đúng")]
    [InlineData("qlch", "2026/12/14 06:00:00", "9998", "Đơn giá không hợp lệ")]
    [InlineData("qlch", "2026/12/14 06:00:00", "100000", "Đơn giá không hợp lệ")]
    public async Task J4_price_refused(string password, string effectTime, string price, string message)
    {
        Db.Run("Config", "UPDATE Price SET StatusCode = 0");
        var page = await View("Button1");
        page.Set("TextBox2", price);
        page.Set("TextBox3", effectTime);
        page.Set("TextBox5", password);
        await page.Click("Button8");
        Assert.Equal(message, page.Label);
        // A MAX(StatusCode) of 0 after the refused attempt shows that no price row was changed.
        Assert.Equal("0", Db.Run("Config", "SELECT MAX(StatusCode) FROM Price"));
    }

    [Fact]
    public async Task J5_stop_pump_communication_with_the_password()
    {
        Db.Run("Config", "UPDATE flag SET HaveChangeParameter = 0");
        var page = await View("Button1");
        page.Set("TextBox5", "sai");
        await page.Click("Button19");
        Assert.Equal("Password không đúng!", page.Label);
        // After a wrong password the flag must stay 0. The correct password then sets it to 9.
        Assert.Equal("0", Db.Run("Config", "SELECT HaveChangeParameter FROM flag"));

        page.Set("TextBox5", "qlch");
        await page.Click("Button19");
        Assert.Equal("Đã ngắt truyền thông cột bơm PECO5!", page.Label);
        Assert.Equal("9", Db.Run("Config", "SELECT HaveChangeParameter FROM flag"));
    }

    [Fact]
    public async Task J6_tank_log_of_a_day_all_tanks_or_the_one_shown_on_every_list()
    {
        Db.Run(Service, "DELETE FROM TankLog");
        Db.Insert(Service, "TankLog", Day + " 08:00:00", 1, 1, 100, 10, 1000, 25, 0, "A95");
        Db.Insert(Service, "TankLog", Day + " 09:00:00", 2, 2, 120, 20, 1200, 26, 0, "DO");
        Db.Insert(Service, "TankLog", "2026/11/03 09:00:00", 2, 2, 110, 20, 1100, 26, 0, "DO");
        var page = await View("Button9");
        page.Set("TextBox6", Day);
        await page.Click("Button13");
        Assert.Equal(new[] { Day + " 09:00:00|2|2|120|20|1200|26|0|DO", Day + " 08:00:00|1|1|100|10|1000|25|0|A95" }, page.Rows("GridView5"));

        page.Set("DropDownList3", "2");
        await page.Click("Button13");
        Assert.Equal(new[] { "2" }, Column(page, "GridView5", 1));
        // Clicking a second time checks that the chosen tank survives a postback that re-renders
        // the list.
        await page.Click("Button13");
        Assert.Equal(new[] { "2" }, Column(page, "GridView5", 1));
    }

    [Fact]
    public async Task J7_totalizer_log_of_a_day_all_pumps_or_one()
    {
        Db.Run(Service, "DELETE FROM TotalLog");
        Db.Insert(Service, "TotalLog", Day + " 08:00:00", 1, 10, 1000.5);
        Db.Insert(Service, "TotalLog", Day + " 09:00:00", 2, 11, 2000);
        Db.Insert(Service, "TotalLog", "2026/11/03 09:00:00", 1, 12, 1100);
        var page = await View("Button10");
        page.Set("TextBox7", Day);
        await page.Click("Button15");
        Assert.Equal(new[] { Day + " 09:00:00|2|11|2000", Day + " 08:00:00|1|10|1000.5" }, page.Rows("GridView6"));

        page.Set("DropDownList4", "1");
        await page.Click("Button15");
        Assert.Equal(new[] { "1" }, Column(page, "GridView6", 1));
    }

    [Fact]
    public async Task J8_pos_log_of_a_day_one_pump_or_all_on_0()
    {
        Db.Run(Service, "DELETE FROM PosLog");
        Db.Insert(Service, "PosLog", Day + " 08:00:00", 1, "paid");
        Db.Insert(Service, "PosLog", Day + " 09:00:00", 2, "card");
        Db.Insert(Service, "PosLog", "2026/11/03 09:00:00", 2, "next day");
        var page = await View("Button16");
        page.Set("TextBox8", Day);
        page.Set("DropDownList5", "2");
        await page.Click("Button18");
        Assert.Equal(new[] { Day + " 09:00:00|2|card" }, page.Rows("GridView7"));

        page.Set("DropDownList5", "0");
        await page.Click("Button18");
        // Choosing 0 lists both pumps of the day, newest first, and still drops the next-day row.
        Assert.Equal(new[] { "2", "1" }, Column(page, "GridView7", 1));
    }

    [Fact]
    public async Task J9_reconcile_one_pump_between_two_times_and_pump_0_refused()
    {
        Db.Run(Service, "DELETE FROM TotalLog");
        Db.Run(Service, "DELETE FROM UnitLog");
        Db.Insert(Service, "TotalLog", Day + " 05:00:00", 1, 5, 900);
        Db.Insert(Service, "TotalLog", Day + " 06:30:00", 1, 10, 1000.5);
        Db.Insert(Service, "TotalLog", Day + " 08:30:00", 1, 20, 1250.7554);
        Db.Insert(Service, "TotalLog", Day + " 08:30:00", 2, 20, 5000);
        Db.Insert(Service, "UnitLog", Day + " 07:00:00", 1, 25000, 100.1, 0, 1, 1, 12);
        Db.Insert(Service, "UnitLog", Day + " 08:00:00", 1, 25000, 150.155, 0, 2, 1, 18);
        Db.Insert(Service, "UnitLog", Day + " 09:00:00", 1, 25000, 5, 0, 3, 1, 25);
        Db.Insert(Service, "UnitLog", Day + " 08:00:00", 2, 25000, 7, 0, 4, 1, 15);
        var page = await View("Button20");
        page.Set("TextBox11", Day);
        page.Set("TextBox12", "06:00");
        page.Set("TextBox13", "09:00");
        page.Set("TextBox18", "1");
        await page.Click("Button22");
        // Only pump 1 rows from 06:00 up to, but not including, 09:00 count. The sales sum is
        // 100.1 + 150.155 = 250.255, and the 09:00 row worth 5 is left out. The totalizer runs
        // from 1000.5 at 06:30 to 1250.7554 at 08:30. The fourth box expects 250.255, which equals
        // the sales sum and also the totalizer difference 250.2554 rounded to three decimals.
        Assert.Equal(new[] { "250.255", "1000.5", "1250.7554", "250.255" },
            new[] { "TextBox14", "TextBox15", "TextBox16", "TextBox17" }.Select(page.Value));

        page.Set("TextBox18", "0");
        await page.Click("Button22");
        Assert.Equal("Chua chon voi", page.Label);

        page.Set("TextBox18", "");
        await page.Click("Button22");
        // An empty pump box fails integer parsing, and the format error message appears in the
        // label.
        Assert.Contains("Input string was not in a correct format", page.Label);
    }

    [Fact]
    public async Task J10_average_temperature_of_one_tank_between_two_times()
    {
        Db.Run(Service, "DELETE FROM TankLog");
        Db.Insert(Service, "TankLog", Day + " 08:00:00", 1, 1, 100, 10, 1000, 25, 0, "A95");
        Db.Insert(Service, "TankLog", Day + " 09:00:00", 1, 1, 100, 10, 1000, 27, 0, "A95");
        Db.Insert(Service, "TankLog", Day + " 12:00:00", 1, 1, 100, 10, 1000, 40, 0, "A95");
        Db.Insert(Service, "TankLog", Day + " 08:30:00", 2, 2, 120, 20, 1200, 10, 0, "DO");
        var page = await View("Button24");
        page.Set("txtTimeStart", Day + " 07:00:00");
        page.Set("txtTimeFinish", Day + " 10:00:00");
        page.Set("txtTankChoice", "1");
        await page.Click("Button23");
        // Only tank 1 between 07:00 and 10:00 counts, so the average is (25 + 27) / 2 = 26. The
        // 12:00 reading of 40 and the tank 2 row are excluded.
        Assert.Equal("26", page.Value("txtNhietdoTB"));
    }
}
