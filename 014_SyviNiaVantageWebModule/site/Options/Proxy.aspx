<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Proxy" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Proxy" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:RadioButton ID="proxyNoneRadio" runat="server" GroupName="proxy" Text="res:Options.Proxy.ProxyNone" /><br />
<asp:RadioButton ID="proxyAuthNoneRadio" runat="server" GroupName="proxyAuth" Text="res:Options.Proxy.AuthNone" /><br />
<asp:RadioButton ID="proxyDefaultRadio" runat="server" GroupName="proxy" Text="res:Options.Proxy.ProxyDefault" /><br />
<asp:RadioButton ID="proxyAuthAutoRadio" runat="server" GroupName="proxyAuth" Text="res:Options.Proxy.AuthAuto" /><br />
<asp:RadioButton ID="proxySpecifiedRadio" runat="server" GroupName="proxy" Text="res:Options.Proxy.ProxySpecified" /><br />
<asp:RadioButton ID="proxyAuthManualRadio" runat="server" GroupName="proxyAuth" Text="res:Options.Proxy.AuthManual" /><br />
<asp:Panel ID="Panel1" runat="server">
  <asp:Label ID="Label1" runat="server" Text="Proxy host" />
  <asp:TextBox ID="proxyHostBox" runat="server" /><br />
  <asp:Label ID="Label2" runat="server" Text="Proxy port" />
  <asp:TextBox ID="proxyPortBox" runat="server" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:Label ID="Label3" runat="server" Text="Proxy username" />
  <asp:TextBox ID="proxyUsernameBox" runat="server" /><br />
  <asp:Label ID="Label4" runat="server" Text="Proxy password" />
  <asp:TextBox ID="proxyPasswordBox" runat="server" TextMode="Password" /><br />
  <asp:Label ID="Label5" runat="server" Text="Proxy domain" />
  <asp:TextBox ID="proxyDomainBox" runat="server" /><br />
</asp:Panel><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
