<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Report" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Reports.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="reportPanel" runat="server">
  <asp:TreeView ID="templateTree" runat="server" /><br />
  <asp:Panel ID="reportCoverPanel" runat="server">
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/Blank.png" />
    <asp:Label ID="reportTitleLabel" runat="server" Text="" />
    <asp:Label ID="reportDescriptionLabel" runat="server" Text="" />
    <asp:Label ID="reportDatesIncludedTitleLabel" runat="server" Text="" />
    <asp:Label ID="reportDatesIncludedLabel" runat="server" Text="" />
    <asp:Label ID="reportAttributedTitleLabel" runat="server" Text="" />
    <asp:Label ID="reportAttributedLabel" runat="server" Text="" />
    <asp:Label ID="reportGeneratedApp" runat="server" Text="" />
    <asp:Label ID="reportPublishLabel" runat="server" Text="" />
  </asp:Panel><br />
  <asp:Panel ID="reportTablePanel" runat="server">
    <asp:Label ID="tableTitleLabel" runat="server" Text="" />
    <vw:WebChart ID="dataChart" runat="server" /><br />
    <vw:WebTrendGraph ID="trendGraph" runat="server" /><br />
    <vw:WebView ID="dataView" runat="server" /><br />
  </asp:Panel><br />
  <asp:Panel ID="reportDescriptionPanel" runat="server">
    <asp:Label ID="descriptionTitleLabel" runat="server" Text="" />
    <asp:Label ID="descriptionLabel" runat="server" Text="" />
  </asp:Panel><br />
</asp:Panel><br />
<asp:Panel ID="errorPanel" runat="server">
  <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Blank.png" />
  <asp:Label ID="errorLabel" runat="server" Text="" />
  <asp:Button ID="errorOkButton" runat="server" Text="res:Generic.OK" OnClick="errorOkButton_Click" /><br />
</asp:Panel><br />
</asp:Content>
