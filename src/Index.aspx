<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Index.aspx.cs" Inherits="ElraTor.Index" %>
<!DOCTYPE html>
<html>
<head>
    <title>ElraTor: sign in</title>
    <script src="site.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <h1>ElraTor</h1>
        <label>User name <input name="lusername" /></label>
        <label>Password <input name="lpassword" type="password" /></label>
        <button>Sign in</button>
        <p id="message"></p>
    </form>
    <script>
        document.getElementById('form1').onsubmit = function () {
            callService('Services/DashboardService.asmx/CheckLoginCredentials',
                { lusername: this.lusername.value, lpassword: this.lpassword.value }, function (rows) {
                    if (rows != null && rows.length > 0)
                        location = rows[0].usertype == 'Admin' ? 'Dashboard.aspx' : 'WriterDashboard.aspx';
                    else
                        showMessage(rows == null ? 'Sign-in failed.' : 'Wrong user name or password.');
                });
            return false;
        };
    </script>
</body>
</html>
