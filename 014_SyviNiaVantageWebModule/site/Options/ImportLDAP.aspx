<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Import from LDAP" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.ImportLDAP" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Panel ID="Panel1" runat="server">
  <asp:TextBox ID="serverBox" runat="server" /><br />
  <asp:TextBox ID="usernameBox" runat="server" /><br />
  <asp:TextBox ID="passwordBox" runat="server" TextMode="Password" /><br />
  <asp:TextBox ID="rootDnBox" runat="server" /><br />
  <asp:TextBox ID="ldapQueryBox" runat="server" /><br />
  <asp:TextBox ID="userNameAttrBox" runat="server" /><br />
  <asp:TextBox ID="assocAttrBox" runat="server" /><br />
  <asp:RadioButton ID="groupingAttrNameRadio" runat="server" GroupName="grouping" Text="Grouping attribute name" /><br />
  <asp:TextBox ID="groupingAttrNameBox" runat="server" /><br />
  <asp:RadioButton ID="groupingParentAttrNameRadio" runat="server" GroupName="grouping" Text="Grouping attribute name of the parent" /><br />
  <asp:TextBox ID="groupingParentAttrNameBox" runat="server" /><br />
  <asp:TextBox ID="zeroGroupAttrBox" runat="server" /><br />
  <asp:TextBox ID="managerAttrBox" runat="server" /><br />
  <asp:Button ID="previewButton" runat="server" Text="Preview" OnClick="previewButton_Click" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:TreeView ID="importPreview" runat="server" /><br />
  <asp:Button ID="importButton" runat="server" Text="Import" OnClick="importButton_Click" /><br />
</asp:Panel><br />
</asp:Content>
