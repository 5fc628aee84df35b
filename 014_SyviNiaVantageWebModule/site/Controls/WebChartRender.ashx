<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.Controls.Chart" %>
