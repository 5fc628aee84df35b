<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Error" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<title>Vantage Web Module</title>
<link id="Link1" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Style.ashx" />
<link id="Link2" runat="server" rel="stylesheet" type="text/css" href="~/Styles/Site.css" />
</head>
<body>
<form id="form1" runat="server">
<asp:Image ID="Image1" runat="server" ImageUrl="~/Images/FatalError.png" /><br />
<asp:Label ID="errorLabel" runat="server" Text="" /><br />
<asp:Button ID="okButton" runat="server" Text="res:Generic.OK" OnClick="okButton_Click" /><br />
</form>
</body>
</html>
