<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="WriterDashboard.aspx.cs" Inherits="ElraTor.WriterDashboard" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Articles</h1>
    <table>
        <thead><tr><th>Id</th><th>Company</th><th>Image</th><th>Title</th><th>Link</th><th>Created at</th><th>Content</th></tr></thead>
        <tbody id="rows"></tbody>
    </table>
    <form id="editForm">
        <label>Id (empty: new) <input name="id" readonly /></label>
        <label>Company <select name="company"></select></label>
        <label>Image URL <input name="imageurl" /></label>
        <label>Title <input name="title" /></label>
        <label>Link <input name="link" /></label>
        <label>Created at <input name="createdat" type="date" /></label>
        <label>Content <textarea name="articlecontent"></textarea></label>
        <button>Save</button> <button type="reset">New</button>
    </form>
    <script>
        callService('Services/CompaniesService.asmx/GetAllCompanies', {}, function (companies) {
            (companies || []).forEach(function (company) { editForm.company.add(new Option(company.name)); });
        });
        editPage('ArticlesService.asmx/', 'GetAllArticles', 'InsertNewArticle', 'UpdateArticle', 'a');
    </script>
</asp:Content>
