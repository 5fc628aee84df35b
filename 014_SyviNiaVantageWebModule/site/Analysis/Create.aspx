<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Create" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Analysis.Create" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="DatePanel" runat="server">
  <asp:Label ID="Label1" runat="server" Text="" />
  <asp:Label ID="Label4" runat="server" Text="" />
  <asp:Calendar ID="startCalendar" runat="server" /><br />
  <asp:Label ID="Label5" runat="server" Text="" />
  <asp:Calendar ID="endCalendar" runat="server" /><br />
  <asp:Label ID="schemaLabel" runat="server" Text="" />
  <asp:DropDownList ID="schemaBox" runat="server"></asp:DropDownList><br />
  <asp:Button ID="createAnalysisButton" runat="server" Text="Create analysis" OnClick="createAnalysisButton_Click" /><br />
</asp:Panel><br />
<asp:Panel ID="MessagePanel" runat="server">
  <asp:Label ID="Label3" runat="server" Text="" />
</asp:Panel><br />
</asp:Content>
