<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Performance" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Performance" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:CheckBox ID="enableMultithreadingBox" runat="server" Text="Enable multithreading" /><br />
<asp:Label ID="Label4" runat="server" Text="" /><br />
<asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
