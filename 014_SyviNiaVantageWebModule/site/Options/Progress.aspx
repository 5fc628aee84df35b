<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Progress" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Progress" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<vw:WebView ID="progressView" runat="server" /><br />
<asp:Label ID="emptyLabel" runat="server" Text="" /><br />
<asp:Button ID="stopAllButton" runat="server" Text="Stop all" OnClick="stopAllButton_Click" /><br />
</asp:Content>
