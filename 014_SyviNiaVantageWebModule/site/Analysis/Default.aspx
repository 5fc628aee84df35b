<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Tabs.Analysis" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Analysis.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="templateDropdown" runat="server"></asp:DropDownList><br />
<asp:Button ID="goFilterButton" runat="server" Text="Go" OnClick="goFilterButton_Click" /><br />
<asp:Panel ID="analysisPanel" runat="server">
  <asp:TreeView ID="analysisTree" runat="server" OnSelectedNodeChanged="analysisTree_SelectedNodeChanged" /><br />
  <asp:Panel ID="aliasButtonPanel" runat="server">
    <img id="Img1" runat="server" src="~/Images/Blank.png" alt="" />
    <asp:Label ID="Label2" runat="server" Text="" />
    <asp:RadioButtonList ID="aliasesList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="aliasesList_SelectedIndexChanged" /><br />
  </asp:Panel><br />
  <asp:Label ID="analysisViewTitleLabel" runat="server" Text="" />
  <asp:Label ID="analysisViewSubTitleLabel" runat="server" Text="" />
  <vw:WebChart ID="dataChart" runat="server" /><br />
  <vw:WebView ID="dataView" runat="server" OnLinkClicked="dataView_LinkClicked" /><br />
</asp:Panel><br />
<asp:Panel ID="errorPanel" runat="server">
  <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Blank.png" />
  <asp:Label ID="errorLabel" runat="server" Text="" />
  <asp:Button ID="errorOkButton" runat="server" Text="res:Generic.OK" OnClick="errorOkButton_Click" /><br />
</asp:Panel><br />
<asp:Panel ID="emptyPanel" runat="server">
  <asp:Label ID="emptyLabel" runat="server" Text="" />
</asp:Panel><br />
</asp:Content>
