<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.Log.ViewTitle" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.ViewApplog" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Panel ID="Panel1" runat="server">
  <asp:Label ID="Label4" runat="server" Text="" />
  <asp:Label ID="Label1" runat="server" Text="" />
  <asp:HyperLink ID="filterLink" runat="server" NavigateUrl="#" Text="Filter" /><br />
  <asp:Label ID="Label5" runat="server" Text="" />
  <asp:HyperLink ID="clearLink" runat="server" NavigateUrl="#" Text="Clear" /><br />
  <asp:Label ID="Label13" runat="server" Text="" />
  <asp:HyperLink ID="Hyperlink1" runat="server" NavigateUrl="#" Text="res:Options.Log.Options" /><br />
  <asp:Label ID="Label6" runat="server" Text="" />
  <asp:Label ID="Label9" runat="server" Text="" />
</asp:Panel><br />
<asp:Panel ID="Panel3" runat="server">
  <asp:CheckBox ID="LoggingBox" runat="server" Text="res:Options.Log.On" /><br />
  <asp:Label ID="Label19" runat="server" Text="Logging period" />
  <asp:TextBox ID="LoggingPeriodBox" runat="server" Text="7" /><br />
  <asp:Label ID="Label15" runat="server" Text="" />
  <asp:CompareValidator ID="CompareValidator" runat="server" ControlToValidate="LoggingPeriodBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Enter a whole number" /><br />
</asp:Panel><br />
<asp:Button ID="saveButton" runat="server" Text="res:Generic.Save" OnClick="saveButton_Click" /><br />
<asp:Label ID="Label12" runat="server" Text="" /><br />
<asp:Panel ID="Panel4" runat="server">
  <asp:Label ID="Label10" runat="server" Text="" />
  <asp:Button ID="clearButton" runat="server" Text="res:Options.Log.Clear" OnClick="ClearButton_Click" /><br />
  <asp:Label ID="Label11" runat="server" Text="" />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:CheckBox ID="filterFatalBox" runat="server" Checked="true" Text="res:Options.Log.Fatal" /><br />
  <asp:CheckBox ID="filterErrorBox" runat="server" Checked="true" Text="res:Options.Log.Error" /><br />
  <asp:CheckBox ID="filterWarningBox" runat="server" Checked="true" Text="res:Options.Log.Warning" /><br />
  <asp:CheckBox ID="filterInfoBox" runat="server" Checked="true" Text="res:Options.Log.Info" /><br />
  <asp:CheckBox ID="filterDebugBox" runat="server" Text="res:Options.Log.Debug" /><br />
  <asp:CheckBox ID="filterSecurityBox" runat="server" Checked="true" Text="res:Options.Log.Security" /><br />
  <asp:Label ID="Label2" runat="server" Text="res:Options.Log.DayLimitLeft" />
  <asp:TextBox ID="filterDaysBox" runat="server" Text="7" /><br />
  <asp:Label ID="Label3" runat="server" Text="res:Options.Log.DayLimitRight" />
  <asp:CompareValidator ID="CompareValidator1" runat="server" ControlToValidate="filterDaysBox" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Enter a whole number" /><br />
</asp:Panel><br />
<asp:Button ID="refreshButton" runat="server" Text="res:Generic.Refresh" OnClick="refreshButton_Click" /><br />
<vw:WebView ID="logView" runat="server" /><br />
</asp:Content>
