<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Change name" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Administrator.ChangeName" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="Username" /><br />
<asp:TextBox ID="usernameBox" runat="server" /><br />
<asp:Label ID="Label2" runat="server" Text="Password" /><br />
<asp:TextBox ID="passwordBox" runat="server" TextMode="Password" /><br />
<asp:Button ID="nameChangeButton" runat="server" Text="res:Options.Administrator.ChangeName.Change" OnClick="nameChangeButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
