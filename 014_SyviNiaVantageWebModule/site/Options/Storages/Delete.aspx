<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Delete" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Storages.Delete" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Image ID="Image1" runat="server" ImageUrl="~/Images/Blank.png" /><br />
<asp:Label ID="Label1" runat="server" Text="" /><br />
<asp:Label ID="Label2" runat="server" Text="" /><br />
<asp:Label ID="nameLabel" runat="server" Text="" /><br />
<asp:Label ID="Label3" runat="server" Text="" /><br />
<asp:Label ID="schemaLabel" runat="server" Text="" /><br />
<asp:Label ID="Label4" runat="server" Text="" /><br />
<asp:Label ID="attributionLabel" runat="server" Text="" /><br />
<asp:Label ID="Label5" runat="server" Text="" /><br />
<asp:Label ID="dateLabel" runat="server" Text="" /><br />
<asp:Button ID="deleteButton" runat="server" Text="Delete" OnClick="deleteButton_Click" /><br />
<asp:Button ID="cancelButton" runat="server" Text="Cancel" OnClick="cancelButton_Click" /><br />
</asp:Content>
