<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Dashboard.aspx.cs" Inherits="ElraTor.Dashboard" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Dashboard</h1>
    <table>
        <thead><tr><th>Id</th><th>Company</th><th>Image</th><th>Title</th><th>Link</th><th>Created at</th><th>Content</th></tr></thead>
        <tbody id="rows"></tbody>
    </table>
    <script>showRows('ArticlesService.asmx/GetAllArticles');</script>
</asp:Content>
