<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Initial.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
<title>Vantage Web Module</title>
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Style.ashx") %>" />
<link rel="stylesheet" type="text/css" href="<%= ResolveUrl("~/Styles/Site.css") %>" />
</head>
<body>
<form id="form1" runat="server">
<asp:Panel ID="wizardPanel" runat="server">
  <asp:Panel ID="frontPage" runat="server">
    <asp:Label ID="Label1" runat="server" Text="res:Options.Initial.Title" />
    <asp:Label ID="Label2" runat="server" Text="res:Options.Initial.NotConfigured" />
  </asp:Panel><br />
  <asp:Panel ID="authenticationPage" runat="server">
    <asp:Label ID="Label3" runat="server" Text="res:Options.Initial.Auth.Title" />
    <asp:Label ID="Label4" runat="server" Text="res:Options.Initial.Auth.Subtitle" />
    <asp:RadioButton ID="builtinRadio" runat="server" GroupName="auth" Text="res:Options.Auth.Inbuilt" /><br />
    <asp:Label ID="Label5" runat="server" Text="res:Options.Auth.Inbuilt.Description" />
    <asp:RadioButton ID="integratedRadio" runat="server" GroupName="auth" Text="res:Options.Auth.IIS" /><br />
    <asp:Label ID="Label6" runat="server" Text="res:Options.Auth.IIS.Description" />
    <asp:RadioButton ID="ipkiRadio" runat="server" GroupName="auth" Text="res:Options.Auth.IPKI" /><br />
    <asp:Label ID="Label7" runat="server" Text="res:Options.Auth.IPKI.Description" />
  </asp:Panel><br />
  <asp:Panel ID="builtinAdminPage" runat="server">
    <asp:Label ID="Label8" runat="server" Text="res:Options.Initial.Inbuilt.Title" />
    <asp:Label ID="Label9" runat="server" Text="res:Options.Initial.Inbuilt.Subtitle" />
    <asp:Label ID="Label10" runat="server" Text="res:Options.Initial.Inbuilt.Username" />
    <asp:TextBox ID="adminUsernameBox" runat="server" /><br />
    <asp:Label ID="Label11" runat="server" Text="res:Options.Initial.Inbuilt.Password" />
    <asp:TextBox ID="passwordBox" runat="server" TextMode="Password" /><br />
    <asp:Label ID="Label12" runat="server" Text="res:Options.Initial.Inbuilt.VerifyPassword" />
    <asp:TextBox ID="verifyPasswordBox" runat="server" TextMode="Password" /><br />
  </asp:Panel><br />
  <asp:Panel ID="ipkiPage" runat="server">
    <asp:Label ID="Label14" runat="server" Text="res:Options.Initial.IPKI.Title" />
    <asp:Label ID="Label15" runat="server" Text="res:Options.Initial.IPKI.Subtitle" />
    <asp:Label ID="Label13" runat="server" Text="res:Options.Initial.IPKI.Description" />
    <uc:IpkiConfig ID="ipkiConfig" runat="server" /><br />
  </asp:Panel><br />
  <asp:Panel ID="delegateAdminPage" runat="server">
    <asp:Label ID="Label16" runat="server" Text="res:Options.Initial.DelegateAdmin.Title" />
    <asp:Label ID="Label17" runat="server" Text="res:Options.Initial.DelegateAdmin.Subtitle" />
    <asp:Panel ID="delegateInfoIntegratedPanel" runat="server">
      <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/InfoBalloon.png" />
      <asp:Label ID="Label18" runat="server" Text="res:Options.Initial.DelegateAdmin.RequireQualified" />
    </asp:Panel><br />
    <asp:Panel ID="delegateInfoIPKIPanel" runat="server">
      <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/InfoBalloon.png" />
      <asp:Label ID="Label19" runat="server" Text="res:Options.Initial.DelegateAdmin.IPKI" />
    </asp:Panel><br />
    <asp:TextBox ID="delegateAdminBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
  </asp:Panel><br />
  <asp:Panel ID="summaryPage" runat="server">
    <asp:Label ID="Label20" runat="server" Text="res:Options.Initial.Summary.Title" />
    <asp:Label ID="Label21" runat="server" Text="res:Options.Initial.Summary.Subtitle" />
    <asp:Label ID="Label22" runat="server" Text="res:Options.Initial.Summary.ClickFinish" />
    <% RenderSummary(); %>
  </asp:Panel><br />
</asp:Panel><br />
<asp:Panel ID="Panel1" runat="server">
  <asp:Label ID="errorLabel" runat="server" Text="" />
  <asp:Button ID="backButton" runat="server" Text="res:Generic.Back" OnClick="backButton_Click" /><br />
  <asp:Button ID="nextButton" runat="server" Text="res:Generic.Next" OnClick="nextButton_Click" /><br />
</asp:Panel><br />
</form>
</body>
</html>
