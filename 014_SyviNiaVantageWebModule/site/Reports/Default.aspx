<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Tabs.Reports" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Reports.Default1" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="Label2" runat="server" Text="" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<uc:OrganizationFilter ID="organizationFilter" runat="server" /><br />
<vw:WebView ID="reportsView" runat="server" /><br />
</asp:Content>
