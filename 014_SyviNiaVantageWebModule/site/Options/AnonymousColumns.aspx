<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Anonymous columns" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.AnonymousColumns" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<asp:Label ID="Label2" runat="server" Text="" /><br />
<asp:Label ID="Label3" runat="server" Text="res:Options.AnonymousColumns.Anonymize" /><br />
<asp:TextBox ID="includesBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
<asp:TextBox ID="excludesBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
