<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Authentication" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Authentication" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label4" runat="server" Text="" /><br />
<asp:RadioButton ID="builtinRadio" runat="server" GroupName="auth" Text="res:Options.Auth.Inbuilt" /><br />
<asp:Panel ID="Panel1" runat="server">
  <asp:Label ID="Label13" runat="server" Text="" />
  <asp:Label ID="Label14" runat="server" Text="Username" />
  <asp:TextBox ID="usernameBox" runat="server" /><br />
  <asp:Label ID="Label15" runat="server" Text="Password" />
  <asp:TextBox ID="passwordBox" runat="server" TextMode="Password" /><br />
  <asp:RadioButton ID="integratedRadio" runat="server" GroupName="auth" Text="res:Options.Auth.IIS" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:Label ID="Label16" runat="server" Text="" />
  <asp:Label ID="Label17" runat="server" Text="" />
  <asp:Label ID="Label18" runat="server" Text="res:Options.Administrator.DelegateAdmins.Users" />
  <asp:TextBox ID="delegateAdminBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
  <asp:RadioButton ID="ipkiRadio" runat="server" GroupName="auth" Text="res:Options.Auth.IPKI" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel3" runat="server">
  <asp:Label ID="Label19" runat="server" Text="" />
  <uc:IpkiConfig ID="ipkiConfig" runat="server" /><br />
</asp:Panel><br />
<asp:Button ID="changeButton" runat="server" Text="Change" OnClick="changeButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
<vw:WarningLabel ID="builtinReminderPanel" runat="server">
  <asp:Label ID="Label6" runat="server" Text="" />
</vw:WarningLabel><br />
<vw:WarningLabel ID="integratedReminderPanel" runat="server">
  <asp:Label ID="Label7" runat="server" Text="" />
</vw:WarningLabel><br />
<vw:WarningLabel ID="ipkiReminderPanel" runat="server">
  <asp:Label ID="Label8" runat="server" Text="" />
</vw:WarningLabel><br />
</asp:Content>
