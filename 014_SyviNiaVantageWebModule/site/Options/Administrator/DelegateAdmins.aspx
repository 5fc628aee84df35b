<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Delegate admins" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Administrator.DelegateAdmins" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<asp:Label ID="Label2" runat="server" Text="res:Options.Administrator.DelegateAdmins.Users" /><br />
<asp:TextBox ID="delegateAdminBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
