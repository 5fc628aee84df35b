<%@ WebHandler Language="C#" Class="SyviNia.Vantage.WebModule.Options.LogoImage" %>
