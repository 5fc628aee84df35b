<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.DynamicReports.Download" %>
