<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Controls.IpkiConfig" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Panel ID="ipkiFieldSelectPanel" runat="server">
  <asp:RadioButton ID="ipkiSelectRadio" runat="server" GroupName="ipki" Text="res:Ipki.SelectFromList" /><br />
  <asp:Label ID="Label1" runat="server" Text="res:Ipki.SelectFromListName" />
  <asp:DropDownList ID="ipkiFieldSelectBox" runat="server"></asp:DropDownList><br />
</asp:Panel><br />
<asp:Panel ID="ipkiFieldNoSelectPanel" runat="server">
  <asp:RadioButton ID="RadioButton2" runat="server" GroupName="ipki" Text="res:Ipki.SelectFromList" /><br />
  <asp:Panel ID="Panel3" runat="server">
    <asp:Image ID="Image3" runat="server" ImageUrl="~/Images/Blank.png" />
    <asp:Label ID="Label2" runat="server" Text="" />
  </asp:Panel><br />
</asp:Panel><br />
<asp:Panel ID="Panel2" runat="server">
  <asp:RadioButton ID="ipkiSpecifyRadio" runat="server" GroupName="ipki" Text="res:Ipki.SpecifyField" /><br />
  <asp:Label ID="Label3" runat="server" Text="res:Ipki.SpecifyFieldName" />
  <asp:TextBox ID="ipkiFieldSpecifyBox" runat="server" /><br />
</asp:Panel><br />
<asp:Panel ID="ipkiExtensionPanel" runat="server">
  <asp:RadioButton ID="ipkiExtensionRadio" runat="server" GroupName="ipki" Text="res:Ipki.X509ExtField" /><br />
  <asp:Panel ID="Panel1" runat="server">
    <asp:Label ID="Label4" runat="server" Text="res:Ipki.X509OID" />
    <asp:TextBox ID="ipkiExtensionOidBox" runat="server" /><br />
    <asp:CheckBox ID="ipkiExtensionFieldCheckbox" runat="server" Text="res:Ipki.UseX509" /><br />
    <asp:TextBox ID="ipkiExtensionFieldBox" runat="server" /><br />
  </asp:Panel><br />
</asp:Panel><br />
