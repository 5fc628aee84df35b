<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Welcome screen" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.WelcomeScreen" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:TextBox ID="htmlBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
</asp:Content>
