<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Change password" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Administrator.ChangePassword" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="Old password" /><br />
<asp:TextBox ID="oldPasswordBox" runat="server" TextMode="Password" /><br />
<asp:Label ID="Label3" runat="server" Text="New password" /><br />
<asp:TextBox ID="newPasswordBox" runat="server" TextMode="Password" /><br />
<asp:Label ID="Label4" runat="server" Text="Verify password" /><br />
<asp:TextBox ID="verifyPasswordBox" runat="server" TextMode="Password" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
<input type="button" value="Change" onclick="<% RenderChangePostback(); %>" />
</asp:Content>
