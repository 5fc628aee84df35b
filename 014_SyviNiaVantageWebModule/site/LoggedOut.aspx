<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.LoggedOut" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<!DOCTYPE html>
<html>
<head runat="server">
<title>Vantage Web Module</title>
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Style.ashx") %>" />
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Site.css") %>" />
</head>
<body>
<form id="form1" runat="server">
<asp:Label ID="Label1" runat="server" Text="res:Logout.LoggedOut" /><br />
<asp:Button ID="againButton" runat="server" Text="res:Logout.LoginAgain" OnClick="againButton_Click" /><br />
</form>
</body>
</html>
