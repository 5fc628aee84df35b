<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.TaskMonitorData" %>
