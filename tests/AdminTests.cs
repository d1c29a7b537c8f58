using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class AdminTests
{
    const string Page = "Admin/PayOnline/Alipay_FanKui.aspx";

    // rows: (yx_id, yx_userid, yx_money, yx_orderidstart, yx_start); members 7 zhang (10) and 8 li (0)
    static void Seed(params (int, int, int, int, int)[] rows)
    {
        Site.Sql("delete from YX_Worth; delete from YX_UserInfo; insert into YX_UserInfo values (7, 'zhang', 10), (8, 'li', 0);" +
            string.Concat(rows.Select(r => $"insert into YX_Worth values {r};")));
    }

    static int Rows(string html) => Regex.Matches(html, "name=\"YX_CH\"").Count;

    static object? Worth(int id, string column) => Site.Sql($"select {column} from YX_Worth where yx_id={id}");

    static double Money(int user) => Convert.ToDouble(Site.Sql($"select yx_money from YX_UserInfo where yx_userid={user}"));

    [Fact]
    public void List_shows_members_filters_by_Stat_and_pages_by_20()
    {
        Seed(Enumerable.Range(1, 25).Select(i => (i, 7 + i % 2, i, i % 2 == 0 ? 20 : 0, 0)).ToArray());
        var html = Site.Get(Page, out _);
        Assert.Equal(20, Rows(html));
        Assert.Contains("zhang", html);
        Assert.Contains("li", html);
        Assert.Contains("共有25条记录", html);
        Assert.Equal(12, Rows(Site.Get(Page + "?Stat=Payed", out _)));
        var second = Site.PostBack(Page, ("__EVENTTARGET", "iPage"), ("iPage", "2"));
        Assert.Equal(5, Rows(second));
        Assert.Contains("当前页：第2/2页", second);
    }

    [Fact]
    public void Delete_removes_the_recharge()
    {
        Seed((1, 7, 50, 20, 0), (2, 7, 30, 0, 0));
        Assert.Contains("操作成功", Site.Get(Page + "?YX_FS=del&YX_MID=1", out _));
        Assert.Null(Worth(1, "yx_id"));
        Assert.Equal(2L, Worth(2, "yx_id"));
    }

    [Fact]
    public void Credit_one_adds_only_a_paid_unprocessed_recharge()
    {
        Seed((1, 7, 50, 20, 0), (2, 7, 30, 30, 0), (3, 7, 40, 20, 1));
        Assert.Contains("操作成功", Site.Get(Page + "?YX_FS=edit&YX_MID=1", out _));
        Assert.Equal(1L, Worth(1, "yx_start"));
        Assert.Equal(60, Money(7));
        Assert.Contains("客户支付失败,无法充值", Site.Get(Page + "?YX_FS=edit&YX_MID=2", out _));
        Assert.Contains("不在处理范围", Site.Get(Page + "?YX_FS=edit&YX_MID=3", out _));
        Assert.Contains("不在处理范围", Site.Get(Page + "?YX_FS=edit&YX_MID=1", out _));
        Assert.Equal(0L, Worth(2, "yx_start"));
        Assert.Equal(60, Money(7));
    }

    [Fact]
    public void Credit_ticked_adds_the_paid_unprocessed_ones()
    {
        Seed((1, 7, 50, 20, 0), (2, 7, 30, 30, 0), (3, 8, 5, 20, 0), (4, 8, 100, 20, 1));
        var html = Site.PostBack(Page, ("But_edit", "充值所选"), ("YX_CH", "1"), ("YX_CH", "2"), ("YX_CH", "3"), ("YX_CH", "4"));
        Assert.Contains("自动过滤不合条件的充值,操作成功!", html);
        Assert.Equal(60, Money(7));
        Assert.Equal(5, Money(8));
        Assert.Equal(0L, Worth(2, "yx_start"));
        Assert.Contains("请选择项", Site.PostBack(Page, ("But_edit", "充值所选")));
    }

    [Fact]
    public void Without_the_sign_in_cookie_or_with_an_unknown_key_the_page_is_refused()
    {
        Seed((1, 7, 50, 20, 0));
        var html = Site.Http.GetStringAsync(Site.Url + Page + "?YX_FS=del&YX_MID=1").Result;
        Assert.Contains("请先登录", html);
        Assert.DoesNotContain("dg1", html);
        Assert.Contains("请先登录", Site.Get(Page + "?YX_FS=del&YX_MID=1", out _, adminKey: "admin"));
        Assert.Equal(1L, Worth(1, "yx_id"));
    }
}
