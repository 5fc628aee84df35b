<%@ Application Language="C#" Inherits="SyviNia.Vantage.WebModule.Global" %>
