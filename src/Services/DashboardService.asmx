<%@ WebService Language="C#" Class="ElraTor.Services.DashboardService" %>
