<%@ Page Language="C#" AutoEventWireup="true" Inherits="StandardPay" %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>支付宝支付</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
