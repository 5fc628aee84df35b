<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.IPKI" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Ipki" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<uc:IpkiConfig ID="ipkiConfig" runat="server" /><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
