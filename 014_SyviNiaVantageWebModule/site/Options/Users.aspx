<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Users" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Users" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="treeModeCombo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="treeModeCombo_SelectedIndexChanged"><asp:ListItem Value="grouping" Text="Grouping" /><asp:ListItem Value="hierarchy" Text="Hierarchy" /></asp:DropDownList><br />
<asp:TreeView ID="usersTree" runat="server" OnSelectedNodeChanged="usersTree_SelectedNodeChanged" /><br />
<asp:Panel ID="permissionsPanel" runat="server">
  <asp:Image ID="editImage" runat="server" ImageUrl="~/Images/Blank.png" />
  <asp:Label ID="editLabel" runat="server" Text="" />
  <asp:Panel ID="userPanel" runat="server">
    <asp:LinkButton ID="managerLink" runat="server" Text="Manager" /><br />
    <asp:Label ID="managerLabel" runat="server" Text="" />
    <asp:Button ID="editManagerButton" runat="server" Text="Edit manager" OnClick="editManagerButton_Click" /><br />
    <asp:Panel ID="subordinatesPanel" runat="server">
</asp:Panel><br />
    <asp:TextBox ID="associatedNamesBox" runat="server" TextMode="MultiLine" Rows="6" Columns="50" /><br />
    <asp:Label ID="distinguishedNameLabel" runat="server" Text="" />
  </asp:Panel><br />
  <vw:PermissionRadio ID="PermissionRadio25" runat="server" GroupName="Web Module" Mode="Allow" Text="Web Module: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio26" runat="server" GroupName="Web Module" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio27" runat="server" GroupName="Web Module" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio1" runat="server" GroupName="Report" Mode="Allow" Text="Report: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio8" runat="server" GroupName="Report" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio15" runat="server" GroupName="Report" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio2" runat="server" GroupName="Report.Delete" Mode="Allow" Text="Report.Delete: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio9" runat="server" GroupName="Report.Delete" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio16" runat="server" GroupName="Report.Delete" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio3" runat="server" GroupName="Report.Export" Mode="Allow" Text="Report.Export: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio10" runat="server" GroupName="Report.Export" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio17" runat="server" GroupName="Report.Export" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio4" runat="server" GroupName="Dynamic Report" Mode="Allow" Text="Dynamic Report: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio11" runat="server" GroupName="Dynamic Report" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio18" runat="server" GroupName="Dynamic Report" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio5" runat="server" GroupName="Analysis" Mode="Allow" Text="Analysis: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio12" runat="server" GroupName="Analysis" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio19" runat="server" GroupName="Analysis" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio6" runat="server" GroupName="Analysis.Create" Mode="Allow" Text="Analysis.Create: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio13" runat="server" GroupName="Analysis.Create" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio20" runat="server" GroupName="Analysis.Create" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio7" runat="server" GroupName="Analysis.Delete" Mode="Allow" Text="Analysis.Delete: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio14" runat="server" GroupName="Analysis.Delete" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio21" runat="server" GroupName="Analysis.Delete" Mode="Deny" Text="Deny" /><br />
  <vw:PermissionRadio ID="PermissionRadio22" runat="server" GroupName="Identify Users" Mode="Allow" Text="Identify Users: Allow" /><br />
  <vw:PermissionRadio ID="PermissionRadio23" runat="server" GroupName="Identify Users" Mode="Inherit" Text="Inherit" /><br />
  <vw:PermissionRadio ID="PermissionRadio24" runat="server" GroupName="Identify Users" Mode="Deny" Text="Deny" /><br />
  <asp:CheckBox ID="childInheritBox" runat="server" Text="Apply to children" /><br />
  <asp:Button ID="saveButton" runat="server" Text="Save" OnClick="saveButton_Click" /><br />
</asp:Panel><br />
</asp:Content>
