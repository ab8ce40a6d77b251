<%@ WebService Language="C#" Class="ElraTor.Services.UsersService" %>
