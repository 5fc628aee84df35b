<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="res:Options.Registration.Title" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Registration.Default" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="regActionLabel" runat="server" Text="" /><br />
<a id="A1" runat="server" href="Register.aspx"><img id="Img2" runat="server" src="~/Images/Blank.png" alt="" />
  <asp:Label ID="Label1" runat="server" Text="res:Options.Registration.Register" /></a><br />
</asp:Content>
