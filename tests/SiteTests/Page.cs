/*
 * Acts as a browser client for Default.aspx over one shared HttpClient. Each response is parsed by
 * Load, which replaces both the stored HTML and the form fields that the next post will send back.
 * Set changes a field before a post. Click and Event add the control that raised the postback, and
 * Post merges it in only for that request. Label, Value and Rows read results out of the last page
 * by regular expressions.
 */
using System.Net;
using System.Text.RegularExpressions;
using MySqlConnector;

// Default.aspx as a browser drives it: each post sends back the form fields of the page it got
// (__VIEWSTATE, __EVENTVALIDATION, text boxes, ticked boxes, chosen options).
public class Page
{
    static readonly HttpClient Http = new() { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    readonly Dictionary<string, string> fields = new();
    string html = "";

    public static async Task<Page> Open()
    {
        var page = new Page();
        page.Load(await Http.GetStringAsync("Default.aspx"));
        return page;
    }

    public void Set(string name, string value) => fields[name] = value;

    /// <summary>
    /// ASP.NET identifies the clicked submit button by its name being present in the form, so any
    /// value works.
    /// </summary>
    public Task Click(string button) => Post(new() { [button] = "1" });

    /// <summary>
    /// Imitates a script postback: the page's event handling reads the target control and argument
    /// from these two hidden fields.
    /// </summary>
    public Task Event(string target, string argument) =>
        Post(new() { ["__EVENTTARGET"] = target, ["__EVENTARGUMENT"] = argument });

    public string Label => Text(Regex.Match(html, "<span id=\"Label2\">(.*?)</span>", RegexOptions.Singleline).Groups[1].Value);

    public string Value(string id) => Text(Attribute(Regex.Match(html, $"<input [^>]*id=\"{id}\"[^>]*>").Value, "value"));

    // The rows of a GridView, header left out, each as its cells joined by '|'.
    public List<string> Rows(string grid) =>
        Regex.Matches(Regex.Match(html, $"<table[^>]*id=\"{grid}\"[\\s\\S]*?</table>").Value, "<tr>([\\s\\S]*?)</tr>")
            .Skip(1)
            .Select(row => string.Join("|", Regex.Matches(row.Groups[1].Value, "<td>(.*?)</td>").Select(cell => Text(cell.Groups[1].Value))))
            .ToList();

    async Task Post(Dictionary<string, string> extra)
    {
        // Works on a copy, so a button name or event target is not kept in the fields for the
        // following post.
        var form = new Dictionary<string, string>(fields);
        foreach (var (name, value) in extra) form[name] = value;
        var response = await Http.PostAsync("Default.aspx", new FormUrlEncodedContent(form));
        response.EnsureSuccessStatusCode();
        Load(await response.Content.ReadAsStringAsync());
    }

    void Load(string text)
    {
        html = text;
        // Fields are rebuilt from each new page, so values set before a post survive only if the
        // server renders them back.
        fields.Clear();
        foreach (Match input in Regex.Matches(html, "<input [^>]*>"))
        {
            var type = Attribute(input.Value, "type");
            // Unticked checkboxes are left out, as a browser omits them, so the server sees them
            // as unchecked.
            if (type == "text" || type == "hidden" || type == "password")
                fields[Attribute(input.Value, "name")] = Text(Attribute(input.Value, "value"));
            else if (type == "checkbox" && input.Value.Contains("checked"))
                fields[Attribute(input.Value, "name")] = "on";
        }
        // The pattern matches only when name is the first attribute of the select tag. If no
        // option is marked selected, the first option is used, as a browser would submit it.
        foreach (Match select in Regex.Matches(html, "<select name=\"(\\w+)\"[\\s\\S]*?</select>"))
        {
            var chosen = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            fields[select.Groups[1].Value] = chosen.Success ? chosen.Groups[1].Value
                : Regex.Match(select.Value, "<option value=\"([^\"]*)\"").Groups[1].Value;
        }
    }

    /// <summary>
    /// The leading whitespace keeps, for example, "value" from matching inside a longer attribute
    /// name. A missing attribute gives an empty string.
    /// </summary>
    static string Attribute(string tag, string name) => Regex.Match(tag, $"\\s{name}=\"([^\"]*)\"").Groups[1].Value;

    static string Text(string html) => WebUtility.HtmlDecode(html).Trim();
}

// The MariaDB databases behind the SQL Server stand-in, for seeding and reading rows.
public static class Db
{
    public static string Run(string database, string sql, params object?[] values)
    {
        using var connection = new MySqlConnection("Server=127.0.0.1;Port=3307;User ID=root;Database=" + database);
        connection.Open();
        using var command = new MySqlCommand(sql, connection);
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
        return Convert.ToString(command.ExecuteScalar()) ?? "";
    }

    public static void Insert(string database, string table, params object?[] values) =>
        Run(database, $"INSERT INTO {table} VALUES ({string.Join(",", values.Select((_, i) => "@p" + i))})", values);
}
