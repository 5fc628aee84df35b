<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Controls.UploadConfig" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Panel ID="Panel1" runat="server">
  <asp:RadioButton ID="webServiceRadio" runat="server" GroupName="transfer" Text="Web service" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:Label ID="Label1" runat="server" Text="" />
</asp:Panel><br />
<asp:Panel ID="Panel3" runat="server">
  <asp:RadioButton ID="dataPortRadio" runat="server" GroupName="transfer" Text="Data port" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel4" runat="server">
  <asp:Label ID="Label2" runat="server" Text="" />
  <asp:Label ID="Label3" runat="server" Text="res:Options.UploadConfig.DataPort.PortNumber" />
  <asp:TextBox ID="dataPortBox" runat="server" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel5" runat="server">
  <asp:RadioButton ID="fileShareRadio" runat="server" GroupName="transfer" Text="File share" /><br />
</asp:Panel><br />
<asp:Panel ID="Panel6" runat="server">
  <asp:Label ID="Label4" runat="server" Text="" />
  <asp:Label ID="Label5" runat="server" Text="File share location" />
  <asp:TextBox ID="fileShareLocationBox" runat="server" /><br />
</asp:Panel><br />
