<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.Images.GetIcon" %>
