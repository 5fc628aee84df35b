<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Logout.Logout" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Logout" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Message.png" /><br />
<asp:Label ID="Label1" runat="server" Text="res:Logout.ConfirmLogout" /><br />
<asp:Button ID="logoutButton" runat="server" Text="res:Logout.Logout" OnClick="logoutButton_Click" /><br />
<asp:Button ID="cancelButton" runat="server" Text="res:Generic.Cancel" OnClick="cancelButton_Click" /><br />
</asp:Content>
