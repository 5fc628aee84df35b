<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Maintenance.Title" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Maintenance" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<asp:Label ID="maintenanceLogLabel" runat="server" Text="" /><br />
<img id="ImgDataLocation" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Label ID="dataLocationLabel" runat="server" Text="" /><br />
<asp:Label ID="maintenanceDataLocationLabel" runat="server" Text="" /><br />
<img id="Img1" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Label ID="Label2" runat="server" Text="" /><br />
<vw:TogglePanel ID="TogglePanel1" runat="server" ToggleText="res:Maintenance.Data.Purge" ToggleImage="~/Images/treePlus.gif">
  <asp:Label ID="Label3" runat="server" Text="" />
  <asp:CheckBox ID="purgeAnalysesBox" runat="server" Text="Purge analyses" /><br />
  <asp:CheckBox ID="purgeReportsBox" runat="server" Text="Purge reports" /><br />
  <asp:CheckBox ID="purgeStoragesBox" runat="server" Text="Purge storages" /><br />
  <asp:Label ID="Label4" runat="server" Text="" />
  <asp:Button ID="purgeButton" runat="server" Text="res:Maintenance.Data.Purge.Button" OnClick="purgeButton_Click" /><br />
</vw:TogglePanel><br />
<vw:TogglePanel ID="TogglePanel2" runat="server" ToggleText="res:Maintenance.Data.Erase" ToggleImage="~/Images/treePlus.gif">
  <asp:Label ID="Label5" runat="server" Text="" />
  <asp:CheckBox ID="eraseAnalysesBox" runat="server" Text="Erase analyses" /><br />
  <asp:CheckBox ID="eraseReportsBox" runat="server" Text="Erase reports" /><br />
  <asp:CheckBox ID="eraseStoragesBox" runat="server" Text="Erase storages" /><br />
  <asp:Button ID="eraseButton" runat="server" Text="res:Maintenance.Data.Erase.Button" OnClick="eraseButton_Click" /><br />
  <img id="Img2" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label6" runat="server" Text="" />
  <img id="Img3" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label7" runat="server" Text="" />
</vw:TogglePanel><br />
<vw:TogglePanel ID="TogglePanel3" runat="server" ToggleText="res:Maintenance.Server" ToggleImage="~/Images/treePlus.gif">
</vw:TogglePanel><br />
<a id="A2" runat="server" href="Maintenance.aspx?op=resetinitwizard"><img id="Img4" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label10" runat="server" Text="res:Maintenance.Server.ResetInitial" /></a><br />
<a id="A3" runat="server" href="ViewApplog.aspx"><img id="Img5" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label11" runat="server" Text="res:Maintenance.Server.ViewAppLog" /></a><br />
</asp:Content>
