<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Tabs.DynamicReports" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.DynamicReports.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<% WriteTemplateList(); %>
<asp:DropDownList ID="templateDropdown" runat="server" AutoPostBack="true" OnSelectedIndexChanged="templateDropdown_SelectedIndexChanged"></asp:DropDownList><br />
<asp:Label ID="OrgFilterLabel" runat="server" Text="" /><br />
<vw:OrganisationSelector ID="orgFilter" runat="server" /><br />
<asp:Button ID="goFilterButton" runat="server" Text="res:DynamicReports.Go" OnClick="goFilterButton_Click" /><br />
<img id="Img1" runat="server" src="~/Images/Blank.png" alt="" /><br />
<img id="Img2" runat="server" src="~/Images/Blank.png" alt="" /><br />
<img id="Img3" runat="server" src="~/Images/Blank.png" alt="" /><br />
<img id="Img4" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Panel ID="reportPanel" runat="server">
  <asp:TreeView ID="templateTree" runat="server" /><br />
  <asp:Panel ID="coverPanel" runat="server">
    <asp:Image ID="Image2" runat="server" ImageUrl="~/Images/Blank.png" />
    <asp:Label ID="reportTitleLabel" runat="server" Text="" />
    <asp:Label ID="reportDescriptionLabel" runat="server" Text="" />
    <asp:Label ID="reportDatesIncludedTitleLabel" runat="server" Text="" />
    <asp:Label ID="reportDatesIncludedLabel" runat="server" Text="" />
    <asp:Label ID="reportGeneratedApp" runat="server" Text="" />
    <asp:Label ID="reportPublishLabel" runat="server" Text="" />
  </asp:Panel><br />
  <asp:Panel ID="dataPanel" runat="server">
    <vw:WebChart ID="dataChart" runat="server" /><br />
    <vw:WebTrendGraph ID="trendGraph" runat="server" /><br />
    <vw:WebView ID="dataView" runat="server" /><br />
  </asp:Panel><br />
</asp:Panel><br />
<asp:Panel ID="errorPanel" runat="server">
  <asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Blank.png" />
  <asp:Label ID="errorLabel" runat="server" Text="" />
  <asp:Button ID="errorOkButton" runat="server" Text="res:Generic.OK" /><br />
</asp:Panel><br />
<asp:Panel ID="emptyPanel" runat="server">
  <asp:Label ID="emptyLabel" runat="server" Text="" />
</asp:Panel><br />
</asp:Content>
