<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Report" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.Report" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="Label1" runat="server" Text="res:Options.ReportLogo.Description" /><br />
<asp:Label ID="Label2" runat="server" Text="res:Options.ReportLogo.Current" /><br />
<asp:Image ID="logoImage" runat="server" ImageUrl="~/Options/LogoImage.ashx" /><br />
<asp:FileUpload ID="fileUploadBrowse" runat="server" /><br />
<asp:Button ID="uploadButton" runat="server" Text="Upload" OnClick="uploadButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
