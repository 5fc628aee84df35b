<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Register" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Registration.Register" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
<asp:Panel ID="manualPanel" runat="server">
  <asp:Label ID="Label31" runat="server" Text="" />
  <asp:Label ID="manualstring" runat="server" Text="" />
  <asp:Label ID="manualUnlockInfo" runat="server" Text="" />
  <asp:Label ID="Label30" runat="server" Text="" />
  <asp:Label ID="manualEmail" runat="server" Text="" />
</asp:Panel><br />
<asp:Panel ID="submitPanel" runat="server">
  <asp:Label ID="Label1" runat="server" Text="" />
  <asp:Label ID="Label2" runat="server" Text="Name" />
  <asp:TextBox ID="nameBox" runat="server" /><br />
  <asp:Label ID="Label3" runat="server" Text="Company" />
  <asp:TextBox ID="companyBox" runat="server" /><br />
  <asp:Label ID="Label4" runat="server" Text="Email" />
  <asp:TextBox ID="emailBox" runat="server" /><br />
  <asp:Label ID="Label5" runat="server" Text="" />
  <asp:Label ID="Label28" runat="server" Text="res:Options.Registration.Serial" />
  <asp:TextBox ID="serial1Box" runat="server" /><br />
  <asp:TextBox ID="serial2Box" runat="server" /><br />
  <asp:TextBox ID="serial3Box" runat="server" /><br />
  <asp:Button ID="submitButton" runat="server" Text="Submit" OnClick="submitButton_Click" /><br />
</asp:Panel><br />
<asp:Panel ID="unlockPanel" runat="server">
  <asp:Label ID="Label13" runat="server" Text="" />
  <asp:Label ID="Label14" runat="server" Text="" />
  <asp:Label ID="nameLabel" runat="server" Text="" />
  <asp:Label ID="Label15" runat="server" Text="" />
  <asp:Label ID="companyLabel" runat="server" Text="" />
  <asp:Label ID="Label16" runat="server" Text="" />
  <asp:Label ID="emailLabel" runat="server" Text="" />
  <asp:Label ID="Label17" runat="server" Text="" />
  <asp:Label ID="serialLabel" runat="server" Text="" />
  <asp:Button ID="editDetailsButton" runat="server" Text="Edit details" OnClick="editDetailsButton_Click" /><br />
  <asp:Label ID="Label25" runat="server" Text="" />
  <asp:Label ID="Label26" runat="server" Text="res:Options.Registration.UnlockCode" />
  <asp:TextBox ID="unlockBox" runat="server" /><br />
  <asp:Button ID="unlockButton" runat="server" Text="Unlock" OnClick="unlockButton_Click" /><br />
</asp:Panel><br />
</asp:Content>
