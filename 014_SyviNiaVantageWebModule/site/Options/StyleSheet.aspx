<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Style sheet" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Options.StyleSheet" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<uc:OptionsList ID="OptionsList" runat="server" /><br />
<asp:Label ID="currentStyle" runat="server" Text="" /><br />
<asp:LinkButton ID="currentStyleDownloadLinkButton" runat="server" Text="Download the current style sheet" OnClick="currentStyleDownloadLinkButton_Click" /><br />
<asp:RadioButton ID="defaultStyle" runat="server" GroupName="style" Text="Default style" /><br />
<asp:LinkButton ID="defaultDownloadLinkButton" runat="server" Text="Download the default style sheet" OnClick="defaultDownloadLinkButton_Click" /><br />
<asp:RadioButton ID="selectStyle" runat="server" GroupName="style" Text="Custom style" /><br />
<asp:FileUpload ID="fileUploadBrowse" runat="server" /><br />
<asp:Button ID="uploadButton" runat="server" Text="Upload" OnClick="uploadButton_Click" /><br />
<vw:StatusLabel ID="statusLabel" runat="server" /><br />
</asp:Content>
