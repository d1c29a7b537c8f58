<%@ Page Language="C#" AutoEventWireup="true" Inherits="Alipay_Return" %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>支付宝返回</title></head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
