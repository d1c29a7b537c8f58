using System.Web;
using Xunit;

[Collection("site")]
public class PaymentTests
{
    const string Key = "k3y";
    const string Gateway = "http://127.0.0.1:8081/cooperate/gateway.do?";

    static void Seed(int dgoodstype = 2, int dgoodsprice = 0)
    {
        Site.Sql("delete from YX_Onlinepayment; delete from YX_OrderForm;" +
            "insert into YX_Onlinepayment values (1, 0, 'k3y', '2088001', 'shop@yx.com'), (2, 7, '', '', 'buyer@yx.com');" +
            "insert into YX_OrderForm (yx_id, yx_orderformid, yx_proid, yx_proname, yx_sumprice, yx_sumcount, yx_userid, yx_rgoodsuser, yx_rgoodstel," +
            " yx_userpromoble, yx_rgoodsaddr, yx_rgoodscode, yx_dgoodstype, yx_dgoodsprice, YX_OrderStart)" +
            $" values (5, 'YX001', 9, '茶叶', 99.5, 2, 7, '张三', '010-1', '139', '北京', '100000', {dgoodstype}, {dgoodsprice}, 1)");
        lock (AlipayGateway.Confirmed) AlipayGateway.Confirmed.Add("confirmed");
    }

    static string Notify(string tradeStatus, string notifyId = "confirmed", string key = Key, string query = "")
    {
        var fields = new Dictionary<string, string> { ["notify_id"] = notifyId, ["out_trade_no"] = "YX001", ["trade_status"] = tradeStatus, ["sign_type"] = "MD5" };
        fields["sign"] = Site.Sign(fields, key);
        return Site.Get("payonline/Alipay/Alipay_Notify.aspx" + query, out _, new FormUrlEncodedContent(fields));
    }

    static string Return(out HttpResponseMessage response, string key = Key, string tradeStatus = "WAIT_SELLER_SEND_GOODS")
    {
        var fields = new Dictionary<string, string> { ["notify_id"] = "confirmed", ["out_trade_no"] = "YX001", ["trade_no"] = "2026121100001", ["trade_status"] = tradeStatus, ["sign_type"] = "MD5" };
        fields["sign"] = Site.Sign(fields, key);
        return Site.Get("payonline/Alipay/Alipay_Return.aspx?" + string.Join("&", fields.Select(f => f.Key + "=" + f.Value)), out response);
    }

    [Fact]
    public void Return_with_a_wrong_sign_fails()
    {
        Seed();
        Assert.StartsWith("fail", Return(out _, "other key"));
        Assert.Equal(1L, Site.Sql("select YX_OrderStart from YX_OrderForm"));
    }

    [Theory]
    [InlineData(2, 0, "EMS", "SELLER_PAY")]
    [InlineData(1, 8, "POST", "BUYER_PAY")]
    public void StandardPay_redirects_to_the_gateway_with_the_signed_order(int dgoodstype, int dgoodsprice, string logisticsType, string logisticsPayment)
    {
        Seed(dgoodstype, dgoodsprice);
        Site.Get("payonline/Alipay/StandardPay.aspx?yx_id=5&YX_proID=9", out var response);
        var location = response.Headers.Location!.ToString();
        Assert.StartsWith(Gateway, location);
        var query = HttpUtility.ParseQueryString(location.Substring(Gateway.Length));
        var fields = query.AllKeys.ToDictionary(k => k!, k => query[k]!);
        Assert.Equal("trade_create_by_buyer", fields["service"]);
        Assert.Equal("2088001", fields["partner"]);
        Assert.Equal("YX001", fields["out_trade_no"]);
        Assert.Equal("99.5", fields["price"]);
        Assert.Equal("2", fields["quantity"]);
        Assert.Equal("buyer@yx.com", fields["buyer_email"]);
        Assert.Equal(logisticsType, fields["logistics_type"]);
        Assert.Equal(dgoodsprice.ToString(), fields["logistics_fee"]);
        Assert.Equal(logisticsPayment, fields["logistics_payment"]);
        Assert.Equal(Site.Url + "payonline/Alipay/Alipay_Return.aspx", fields["return_url"]);
        Assert.Equal(Site.Url + "payonline/Alipay/Alipay_Notify.aspx", fields["notify_url"]);
        Assert.False(fields.ContainsKey("key"));
        Assert.Equal(Site.Sign(fields, Key), fields["sign"]);
    }

    [Theory]
    [InlineData("WAIT_SELLER_SEND_GOODS", "success", 2)]
    [InlineData("WAIT_BUYER_CONFIRM_GOODS", "success", 3)]
    [InlineData("TRADE_FINISHED", "success", 4)]
    [InlineData("TRADE_CLOSED", "success", 6)]
    [InlineData("TRADE_PENDING", "fail", 1)]
    public void Notify_sets_the_order_state_from_trade_status(string tradeStatus, string body, long orderStart)
    {
        Seed();
        Assert.Equal(body, Notify(tradeStatus));
        Assert.Equal(orderStart, Site.Sql("select YX_OrderStart from YX_OrderForm"));
    }

    [Fact]
    public void Notify_changes_nothing_with_a_changed_sign_or_unconfirmed_by_the_gateway()
    {
        Seed();
        Assert.NotEqual("success", Notify("TRADE_FINISHED", key: "other key"));
        Assert.NotEqual("success", Notify("TRADE_FINISHED", notifyId: "never issued"));
        Assert.Equal(1L, Site.Sql("select YX_OrderStart from YX_OrderForm"));
    }

    [Fact]
    public void Notify_marks_the_signed_order_not_one_named_in_the_query_string()
    {
        Seed();
        Site.Sql("insert into YX_OrderForm (yx_id, yx_orderformid, YX_OrderStart) values (6, 'YX002', 1)");
        Assert.Equal("success", Notify("WAIT_SELLER_SEND_GOODS", query: "?out_trade_no=YX002"));
        Assert.Equal(2L, Site.Sql("select YX_OrderStart from YX_OrderForm where yx_id=5"));
        Assert.Equal(1L, Site.Sql("select YX_OrderStart from YX_OrderForm where yx_id=6"));
    }

    [Fact]
    public void Return_marks_the_order_paid_once_paid_and_sends_to_the_pay_state_page()
    {
        Seed();
        Return(out var unpaid, tradeStatus: "WAIT_BUYER_PAY");
        Assert.Equal(Site.Url + "vipuser/Pay_state_info.aspx?orderid=5&YX_proID=9", unpaid.Headers.Location!.ToString());
        Assert.Equal(1L, Site.Sql("select YX_OrderStart from YX_OrderForm"));
        Return(out var response);
        Assert.Equal(Site.Url + "vipuser/Pay_state_info.aspx?orderid=5&YX_proID=9", response.Headers.Location!.ToString());
        Assert.Equal(2L, Site.Sql("select YX_OrderStart from YX_OrderForm"));
        Assert.Equal("2026121100001", Site.Sql("select yx_zfborderid from YX_OrderForm"));
    }
}
