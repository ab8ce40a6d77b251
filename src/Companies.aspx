<%@ Page Language="C#" MasterPageFile="~/Site1.Master" AutoEventWireup="true" CodeBehind="Companies.aspx.cs" Inherits="ElraTor.Companies" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h1>Companies</h1>
    <table>
        <thead><tr><th>Id</th><th>Logo</th><th>Name</th><th>Status</th></tr></thead>
        <tbody id="rows"></tbody>
    </table>
    <form id="editForm">
        <label>Id (empty: new) <input name="id" readonly /></label>
        <label>Logo <input name="logo" /></label>
        <label>Name <input name="name" /></label>
        <label>Status <select name="status"><option>Active</option><option>Inactive</option></select></label>
        <button>Save</button> <button type="reset">New</button>
    </form>
    <script>editPage('Services/CompaniesService.asmx/', 'GetAllCompanies', 'InsertNewCompany', 'UpdateCompany', 'c');</script>
</asp:Content>
