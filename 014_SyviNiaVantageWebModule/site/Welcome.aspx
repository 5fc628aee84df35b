<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Tabs.Home" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Welcome" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<% RenderBetaInfo(); %>
<% RenderBlocks(); %>
<asp:Panel ID="adminInfoPanel" runat="server">
  <asp:Label ID="Label2" runat="server" Text="" />
  <asp:Label ID="Label3" runat="server" Text="" />
</asp:Panel><br />
</asp:Content>
