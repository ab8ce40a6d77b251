<%@ WebService Language="C#" Class="ElraTor.Services.CompaniesService" %>
