<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.ModuleName" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<p><% Res("Options.AdminSettings"); %> - <% Version(); %></p>
</asp:Content>
