<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.Administrator.Title" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Administrator.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<img id="Img1" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Label ID="Label3" runat="server" Text="" /><br />
<a id="A2" runat="server" href="ChangeName.aspx"><img id="Img3" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label4" runat="server" Text="res:Options.Administrator.ChangeUsername" /></a><br />
<a id="A3" runat="server" href="ChangePassword.aspx"><img id="Img4" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label5" runat="server" Text="res:Options.Administrator.ChangePassword" /></a><br />
<img id="Img6" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Label ID="Label6" runat="server" Text="" /><br />
<a id="A4" runat="server" href="DelegateAdmins.aspx"><img id="Img5" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label7" runat="server" Text="res:Options.Administrator.DelegateAdmins" /></a><br />
<img id="Img7" runat="server" src="~/Images/Blank.png" alt="" /><br />
<asp:Label ID="Label2" runat="server" Text="" /><br />
<a id="A6" runat="server" href="../Authentication.aspx"><img id="Img9" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label1" runat="server" Text="res:Options.AuthSystem" /></a><br />
</asp:Content>
