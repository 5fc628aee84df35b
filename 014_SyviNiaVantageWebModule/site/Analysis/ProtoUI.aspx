<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Proto ui" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Analysis.ProtoUI" %>
<%@ Register TagPrefix="vw" Namespace="SyviNia.Vantage.WebModule.Controls" Assembly="SyviNia.Vantage.WebModule" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
<img id="Img1" runat="server" src="~/Images/Blank.png" alt="" /><br />
</asp:Content>
