<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Help" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Help.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
</asp:Content>
