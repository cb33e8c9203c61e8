<%@ Page Language="C#" AutoEventWireup="true" Inherits="Travel_TravelAdvanceReset" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Travel Advance</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
</form>
</body>
</html>
