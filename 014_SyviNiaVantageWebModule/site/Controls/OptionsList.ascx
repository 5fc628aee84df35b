<%@ Control Language="C#" AutoEventWireup="true" Inherits="SyviNia.Vantage.WebModule.Controls.OptionsList" %>
<div class="optionsList">
<img id="Img1" runat="server" src="~/Images/Options.png" alt="" /> <asp:Label ID="Label3" runat="server" Text="res:Options.WebModule" /><br />
<% WriteOptionsLink("Options.ModuleName", "/Options/Default.aspx", "/Images/Options.png"); %><br />
<% WriteOptionsLink("Options.Administrator.Title", "/Options/Administrator/", "/Images/User.png"); %><br />
<% WriteOptionsLink("Options.AuthSystem", "/Options/Authentication.aspx", "/Images/Padlock.png"); %><br />
<% WriteOptionsLink("Users and permissions", "/Options/Users.aspx", "/Images/User.png"); %><br />
<% WriteOptionsLink("Options.IPKI", "/Options/Ipki.aspx", "/Images/Padlock.png"); %><br />
<img id="Img3" runat="server" src="~/Images/Storage.png" alt="" /> <asp:Label ID="Label2" runat="server" Text="res:Options.Data" /><br />
<% WriteOptionsLink("Options.ManageStorages", "/Options/Storages/", "/Images/Storage.png"); %><br />
<% WriteOptionsLink("Options.UploadConfiguration", "/Options/Upload.aspx", "/Images/Storage.png"); %><br />
<% WriteOptionsLink("Options.AnonymousColumns", "/Options/AnonymousColumns.aspx", "/Images/User.png"); %><br />
<% WriteOptionsLink("Import from LDAP", "/Options/ImportLDAP.aspx", "/Images/Department.png"); %><br />
<img id="Img13" runat="server" src="~/Images/Reports32.png" alt="" /> <asp:Label ID="Label13" runat="server" Text="res:Options.AdminSettings" /><br />
<% WriteOptionsLink("Options.ReportLogo", "/Options/Report.aspx", "/Images/reports.png"); %><br />
<% WriteOptionsLink("Options.StyleSheet", "/Options/StyleSheet.aspx", "/Images/PageGraph.png"); %><br />
<% WriteOptionsLink("Options.WelcomeScreen", "/Options/WelcomeScreen.aspx", "/Images/Message.png"); %><br />
<% WriteOptionsLink("Options.ProxySettings", "/Options/Proxy.aspx", "/Images/Options.png"); %><br />
<% WriteOptionsLink("Options.Performance", "/Options/Performance.aspx", "/Images/Options.png"); %><br />
<img id="Img2" runat="server" src="~/Images/Maintenance.png" alt="" /> <asp:Label ID="Label1" runat="server" Text="res:Options.Maintenance" /><br />
<% WriteOptionsLink("Options.Maintenance", "/Options/Maintenance.aspx", "/Images/Maintenance.png"); %><br />
<% WriteOptionsLink("Options.MonitorUserTasks", "/Options/Progress.aspx", "/Images/Loading16.gif"); %><br />
<% WriteOptionsLink("Options.ApplicationLog", "/Options/ViewApplog.aspx", "/Images/PageSearch.png"); %><br />
<img id="Img15" runat="server" src="~/Images/Padlock.png" alt="" /> <asp:Label ID="Label5" runat="server" Text="res:Options.Registration" /><br />
<% WriteOptionsLink("Options.Registration", "/Options/Registration/Default.aspx", "/Images/Padlock.png"); %><br />
</div>
