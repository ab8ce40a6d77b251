<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Users.aspx.cs" Inherits="ElraTor.Users" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Users</h1>
    <table>
        <thead><tr><th>Id</th><th>First name</th><th>Last name</th><th>User type</th><th>Status</th><th>User name</th><th>Password</th></tr></thead>
        <tbody id="rows"></tbody>
    </table>
    <form id="editForm">
        <label>Id (empty: new) <input name="id" readonly /></label>
        <label>First name <input name="firstname" /></label>
        <label>Last name <input name="lastname" /></label>
        <label>User type <select name="usertype"><option>Admin</option><option>Writer</option></select></label>
        <label>Status <select name="status"><option>Active</option><option>Inactive</option></select></label>
        <label>User name <input name="username" /></label>
        <label>Password <input name="password" /></label>
        <button>Save</button> <button type="reset">New</button>
    </form>
    <script>editPage('Services/UsersService.asmx/', 'GetAllUsers', 'InsertNewUser', 'UpdateUsers', 'u');</script>
</asp:Content>
