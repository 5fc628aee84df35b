<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.Styles.Style" %>
