<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.ManageStorages" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Storages.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<uc:OrganizationFilter ID="organizationFilter" runat="server" /><br />
<vw:WebView ID="storageView" runat="server" /><br />
</asp:Content>
