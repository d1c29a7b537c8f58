<%@ Page Language="C#" AutoEventWireup="true" Inherits="Alipay_Alipay_FanKui" %>
<%@ Register Src="../YX_CheckLogin.ascx" TagName="YX_CheckLogin" TagPrefix="uc1" %>
<%@ Register Src="../Admin_Btm.ascx" TagName="Admin_Btm" TagPrefix="uc2" %>
<html xmlns="http://www.w3.org/1999/xhtml">
<head><title>在线充值管理</title></head>
<body>
    <uc1:YX_CheckLogin ID="chk1" runat="server" />
    <form id="form1" runat="server">
    <asp:Panel ID="Panel1" runat="server">
        <a href="?">全部</a> | <a href="?Stat=reging">未处理</a> | <a href="?Stat=regOk">已处理</a> |
        <a href="?Stat=Payed">支付成功</a> | <a href="?Stat=Paying">未支付</a>
        <asp:DataGrid ID="dg1" runat="server" AutoGenerateColumns="False" Width="100%" OnItemDataBound="dg1_ItemDataBound">
            <Columns>
                <asp:TemplateColumn HeaderText="选择"><ItemTemplate><input type="checkbox" name="YX_CH" value="<%# Eval("yx_id") %>" /></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="编号"><ItemTemplate><%# Eval("yx_id") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="会员"><ItemTemplate><%# GetName(Convert.ToInt32(Eval("yx_userid"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="金额"><ItemTemplate><%# Eval("yx_money") %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="支付状态"><ItemTemplate><%# RelSecces(Convert.ToInt32(Eval("yx_orderidstart"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="处理状态"><ItemTemplate><%# RelStart(Convert.ToInt32(Eval("yx_start"))) %></ItemTemplate></asp:TemplateColumn>
                <asp:TemplateColumn HeaderText="操作"><ItemTemplate><a href="?YX_FS=edit&YX_MID=<%# Eval("yx_id") %>">充值</a> <a href="?YX_FS=del&YX_MID=<%# Eval("yx_id") %>">删除</a></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
        <asp:Button ID="But_edit" runat="server" Text="充值所选" OnClick="But_edit_Click" />
        <asp:Label ID="Label1" runat="server" /> <asp:Label ID="Label2" runat="server" />
        <asp:HyperLink ID="start" runat="server" Text="首页" /> <asp:HyperLink ID="prev" runat="server" Text="上一页" />
        <asp:HyperLink ID="next" runat="server" Text="下一页" /> <asp:HyperLink ID="max" runat="server" Text="尾页" />
        <asp:DropDownList ID="iPage" runat="server" AutoPostBack="True" OnSelectedIndexChanged="sic" />
    </asp:Panel>
    </form>
    <uc2:Admin_Btm ID="Admin_Btm1" runat="server" />
</body>
</html>
