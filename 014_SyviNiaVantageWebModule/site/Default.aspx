<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<!DOCTYPE html>
<html>
<head runat="server">
<title>Vantage Web Module</title>
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Style.ashx") %>" />
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Site.css") %>" />
</head>
<body style="background-color: <%= GetLoginBackground() %>">
<form id="form1" runat="server">
<asp:Panel ID="poweredPanel" runat="server">
</asp:Panel><br />
<asp:Panel ID="credentialsPanel" runat="server">
  <asp:Label ID="Label3" runat="server" Text="res:Login.PleaseEnterCredentials" />
  <asp:Label ID="Label1" runat="server" Text="res:Login.Username" />
  <asp:TextBox ID="usernameBox" runat="server" /><br />
  <asp:Label ID="Label2" runat="server" Text="res:Login.Password" />
  <asp:TextBox ID="passwordBox" runat="server" TextMode="Password" /><br />
  <asp:Button ID="loginButton" runat="server" Text="res:Login.Login" OnClick="loginButton_Click" /><br />
  <asp:Label ID="errorLabel" runat="server" Text="" />
</asp:Panel><br />
</form>
</body>
</html>
