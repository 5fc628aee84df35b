<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Profile" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Profile" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="nameLabel" runat="server" Text="" /><br />
<asp:Label ID="usernameLabel" runat="server" Text="" /><br />
<asp:Label ID="emailLabel" runat="server" Text="" /><br />
<asp:Label ID="groupLabel" runat="server" Text="" /><br />
<asp:Label ID="managerLabel" runat="server" Text="" /><br />
<asp:Label ID="subordinatesLabel" runat="server" Text="" /><br />
</asp:Content>
