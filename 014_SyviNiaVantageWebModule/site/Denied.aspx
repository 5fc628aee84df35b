<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Access denied" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Denied" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Padlock.png" /><br />
<asp:Label ID="deniedFromLabel" runat="server" Text="" /><br />
<asp:Button ID="okButton" runat="server" Text="res:Generic.OK" OnClick="okButton_Click" /><br />
</asp:Content>
