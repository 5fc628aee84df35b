<%@ Page Language="C#" MasterPageFile="~/Navigation.master" Title="Task" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.TaskMonitor" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<div id="taskName"></div>
<div id="taskAction"></div>
<div class="progressOuter"><div id="taskBar" class="progressInner"></div></div>
<div id="taskRunning">
  <asp:Button ID="cancelButton" runat="server" Text="Cancel" OnClick="cancelButton_Click" />
</div>
<div id="taskFailed" style="display: none">
  <asp:Label ID="Label1" runat="server" Text="The task did not complete." />
  <div id="taskError"></div>
  <asp:Button ID="failOkButton" runat="server" Text="OK" OnClick="okButton_Click" />
</div>
<script type="text/javascript">monitorTask('<% WriteAjaxUrl(); %>');</script>
</asp:Content>
