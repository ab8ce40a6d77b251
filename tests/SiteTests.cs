// The jobs, through the running site (bash test.sh starts it) over HTTP: its pages, and its services as the pages call them.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>
/// Drives the running site over HTTP: each test posts JSON to a service method through Call, which
/// unwraps the service's "d" field into an array of rows or null. Rows are added under names made
/// distinct by Unique, so runs against the same database don't collide. The lists are then fetched
/// and the added rows are found again by the id their insert answered. Tests share only the static
/// HttpClient and rely on rows they created themselves, apart from the admin account the sign-in
/// test expects, so their order doesn't matter.
/// </summary>
public class SiteTests
{
    static readonly HttpClient Http = new() { BaseAddress = new Uri("http://127.0.0.1:8080/") };

    // Posts the arguments as JSON and answers the rows in "d", or null where the service answered null.
    static async Task<JsonArray?> Call(string method, object arguments)
    {
        var body = new StringContent(JsonSerializer.Serialize(arguments), Encoding.UTF8, "application/json");
        var answer = await Http.PostAsync(method, body);
        answer.EnsureSuccessStatusCode();
        // The services answer {"d": ...} where d holds the rows as a JSON string, so it is parsed
        // a second time, e.g. d = "[{\"id\":5}]" gives an array with one row; a JSON null for d
        // gives null, which the failure test depends on.
        var d = JsonNode.Parse(await answer.Content.ReadAsStringAsync())!["d"];
        return d == null ? null : JsonNode.Parse(d.GetValue<string>())!.AsArray();
    }

    /// <summary>
    /// Appends the first 8 hex digits of a new GUID, e.g. "A" becomes something like "A3f9c0b12".
    /// </summary>
    static string Unique(string name) => name + Guid.NewGuid().ToString("N")[..8];

    [Fact]
    public async Task CompaniesAreAddedEditedAndListed()
    {
        const string service = "Services/CompaniesService.asmx/";
        var first = (await Call(service + "InsertNewCompany", new { iclogo = "a.png", icname = Unique("A"), icstatus = "Active" }))![0]!;
        var second = (await Call(service + "InsertNewCompany", new { iclogo = "b.png", icname = Unique("B"), icstatus = "Active" }))![0]!;
        var name = Unique("Edited");
        // Every field of the first company changes, so the checks below can tell an edited row
        // from the inserted one.
        await Call(service + "UpdateCompany", new { ucid = (int)first["id"]!, uclogo = "c.png", ucname = name, ucstatus = "Inactive" });

        var all = (await Call(service + "GetAllCompanies", new { }))!;
        var edited = all.Single(row => (int)row!["id"]! == (int)first["id"]!)!;
        Assert.Equal(name, (string)edited["name"]!);
        Assert.Equal("Inactive", (string)edited["status"]!);
        // The second company is found by name to show that editing one row leaves the others in
        // the list.
        Assert.Contains(all, row => (string)row!["name"]! == (string)second["name"]!);
    }

    [Fact]
    public async Task UsersAreAddedEditedAndListedWithUniqueUserNames()
    {
        const string service = "Services/UsersService.asmx/";
        object User(string username) => new { iufirstname = "Wendy", iulastname = "Writer", iuusertype = "Writer", iustatus = "Active", iuusername = username, iupassword = "secret" };
        var first = (await Call(service + "InsertNewUser", User(Unique("w"))))![0]!;
        var second = (await Call(service + "InsertNewUser", User(Unique("w"))))![0]!;
        // The user name is sent back as the first insert answered it, so only the name, type and
        // status are edited.
        await Call(service + "UpdateUsers", new { uuid = (int)first["id"]!, uufirstname = "Walter", uulastname = "Writer", uuusertype = "Admin", uustatus = "Active", uuusername = (string)first["username"]!, uupassword = "secret" });

        var all = (await Call(service + "GetAllUsers", new { }))!;
        Assert.Equal("Admin", (string)all.Single(row => (int)row!["id"]! == (int)first["id"]!)!["usertype"]!);
        Assert.Contains(all, row => (string)row!["username"]! == (string)second["username"]!);
        // Inserting a user name that is already taken answers null instead of a row.
        Assert.Null(await Call(service + "InsertNewUser", User((string)second["username"]!)));
    }

    [Fact]
    public async Task ArticlesAreAddedEditedAndListedWhole()
    {
        // 4503 characters ending in "end", so a text cut short anywhere would fail the comparison
        // below.
        var content = new string('x', 4500) + "end";
        object Article(string title, string text) => new { iacompany = "Acme", iaimageurl = "i.png", iatitle = title, ialink = "http://example.com", iacreatedat = "2026-12-01", iaarticlecontent = text };
        var first = (await Call("ArticlesService.asmx/InsertNewArticle", Article(Unique("T"), "short")))![0]!;
        var second = (await Call("ArticlesService.asmx/InsertNewArticle", Article(Unique("T"), content)))![0]!;
        await Call("ArticlesService.asmx/UpdateArticle", new { uaid = (int)first["id"]!, uacompany = "Acme", uaimageurl = "i.png", uatitle = "Edited", ualink = "http://example.com", uacreatedat = "2026-12-02", uaarticlecontent = "changed" });

        var all = (await Call("ArticlesService.asmx/GetAllArticles", new { }))!;
        var edited = all.Single(row => (int)row!["id"]! == (int)first["id"]!)!;
        Assert.Equal("changed", (string)edited["articlecontent"]!);
        // The date must come back in the yyyy-MM-dd form it was sent in, not with a time added.
        Assert.Equal("2026-12-02", (string)edited["createdat"]!);
        Assert.Equal(content, (string)all.Single(row => (int)row!["id"]! == (int)second["id"]!)!["articlecontent"]!);
    }

    [Fact]
    public async Task SignInAnswersTheActiveUserOrNone()
    {
        // Expects an account admin/admin of type Admin to exist already; no test creates it.
        var admin = (await Call("Services/DashboardService.asmx/CheckLoginCredentials", new { lusername = "admin", lpassword = "admin" }))!;
        Assert.Equal("Admin", (string)admin.Single()!["usertype"]!);
        // A wrong password answers an empty array, not null.
        Assert.Empty((await Call("Services/DashboardService.asmx/CheckLoginCredentials", new { lusername = "admin", lpassword = "wrong" }))!);
    }

    [Fact]
    public async Task AFailedCallAnswersNullAndIsLogged()
    {
        // This value can't be read as a date, so the insert fails, and its unique text lets the
        // check find this failure in the log.
        var notADate = Unique("not a date ");
        var answer = await Call("ArticlesService.asmx/InsertNewArticle", new { iacompany = "Acme", iaimageurl = "", iatitle = "Bad", ialink = "", iacreatedat = notADate, iaarticlecontent = "" });
        Assert.Null(answer);
        Assert.Contains(notADate, await Http.GetStringAsync("ErrorLogs.txt"));
    }

    [Fact]
    public async Task EveryPageAnswersWithItsFormOrTable()
    {
        foreach (var (page, mark) in new[] { ("Index.aspx", "id=\"form1\""), ("Dashboard.aspx", "id=\"rows\""),
            ("Companies.aspx", "name=\"logo\""), ("Users.aspx", "name=\"usertype\""), ("WriterDashboard.aspx", "name=\"articlecontent\"") })
        {
            var html = await Http.GetStringAsync(page);
            Assert.Contains(mark, html);
            // Every page except Index.aspx must link to Companies.aspx, and Index.aspx must not.
            Assert.Equal(page != "Index.aspx", html.Contains("href=\"Companies.aspx\""));
        }
    }
}
