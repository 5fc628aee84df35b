<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.Reports.Download" %>
