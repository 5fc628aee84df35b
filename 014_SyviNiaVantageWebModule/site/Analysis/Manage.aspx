<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Manage" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Analysis.Manage" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="Label3" runat="server" Text="" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<uc:OrganizationFilter ID="organizationFilter" runat="server" /><br />
<vw:WebView ID="analysisView" runat="server" /><br />
</asp:Content>
