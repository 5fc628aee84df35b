<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="View" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Analysis.View" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="analysisPanel" runat="server">
  <asp:TreeView ID="analysisTree" runat="server" OnSelectedNodeChanged="AnalysisTree_SelectedNodeChanged" /><br />
  <asp:Panel ID="aliasButtonPanel" runat="server">
    <img id="Img1" runat="server" src="~/Images/Blank.png" alt="" />
    <asp:Label ID="Label2" runat="server" Text="" />
    <asp:RadioButtonList ID="aliasesList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="AliasesList_SelectedIndexChanged" /><br />
  </asp:Panel><br />
  <asp:Label ID="analysisViewTitleLabel" runat="server" Text="" />
  <asp:Label ID="analysisViewSubTitleLabel" runat="server" Text="" />
  <vw:WebChart ID="dataChart" runat="server" /><br />
  <vw:WebView ID="dataView" runat="server" OnLinkClicked="DataView_LinkClicked" /><br />
</asp:Panel><br />
<asp:Panel ID="errorPanel" runat="server">
  <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Blank.png" />
  <asp:Label ID="errorLabel" runat="server" Text="" />
  <asp:Button ID="errorOkButton" runat="server" Text="res:Generic.OK" OnClick="ErrorOkButton_Click" /><br />
</asp:Panel><br />
</asp:Content>
