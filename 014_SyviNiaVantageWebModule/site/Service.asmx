<%@ WebService Language="C#" Class="SyviNia.Vantage.WebModule.Service" %>
