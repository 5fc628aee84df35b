<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Controls.OrganizationFilter" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Label ID="Label1" runat="server" Text="" /><br />
<asp:Panel ID="filterPanel" runat="server">
</asp:Panel><br />
<asp:Panel ID="groupingPanel" runat="server">
</asp:Panel><br />
<% if (IsFiltering()) { %><% RenderClearLink(); %><% } %>
