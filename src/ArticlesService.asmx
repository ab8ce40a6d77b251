<%@ WebService Language="C#" Class="ElraTor.ArticlesService" %>
