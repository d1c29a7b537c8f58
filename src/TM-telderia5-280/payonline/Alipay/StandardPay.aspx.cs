using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DrabeTra;
using System.Data.SqlClient;

public partial class StandardPay : System.Web.UI.Page
{
    protected HtmlForm form1;

    DrabeTra.YX_sql Exsql = new DrabeTra.YX_sql();

    protected void Page_Load(object sender, EventArgs e)
    {
        string key = "";
        string partner = "";
        string scbuyeremail = "";
        string productname = "";
        string sumprice = "";
        string productdescription = "";
        string logistics_fee = "";
        string out_trade_no = "";
        string buyersw = "";
        string logistics_type = "";
        string logistics_payment = "";
        string receive_name = "";
        string receive_address = "";
        string receive_zip = "";
        string receive_phone = "";
        string receive_mobile = "";
        decimal total_fee = 0;
        try
        {
            //打开数据库连接
            Exsql.Open();
         }
        catch (Exception Exsqlex)
         {
             Response.Write("数据库连接失败！" + Exsqlex.Message);
         }


        int orderid = 0;
        if (Request["yx_id"] != null && Request["yx_id"] != "")
        {
            orderid = Convert.ToInt32(Request["yx_id"]);
        }
        else
        {
            DrabeTra_fc.Show_Msg("参数错误");
        }
        int mid = 0;
        if (Request["YX_proID"] != null && Request["YX_proID"] != "")
        {
            mid = Convert.ToInt32(Request["YX_proID"]);
        }
        else
        {
            DrabeTra_fc.Show_Msg("参数错误");
        }
        //查询数据库订单信息
        string sql = "select * from yx_orderform where yx_id=" + orderid + "";
        SqlDataReader osqldr = Exsql.Re_dr(sql);
        if (osqldr.Read())
        {
            //商品名称
            productname = osqldr["yx_proname"].ToString() + osqldr["yx_orderformid"].ToString();
            //订单总价
            sumprice = osqldr["yx_sumprice"].ToString();
            //合计数量
            productdescription = osqldr["yx_sumcount"].ToString();
            //网站订单号
            out_trade_no = osqldr["yx_orderformid"].ToString();
             //购买者ID
            buyersw = osqldr["yx_userid"].ToString();
            //收货人姓名
            receive_name = osqldr["yx_rgoodsuser"].ToString();
            //收货人电话
            receive_phone = osqldr["yx_rgoodstel"].ToString();
            //收货人手机
            receive_mobile = osqldr["yx_userpromoble"].ToString();
            //收货人地址
            receive_address = osqldr["yx_rgoodsaddr"].ToString();
            //收货人邮编
            receive_zip = osqldr["yx_rgoodscode"].ToString();
            //物流类型
            if (Convert.ToInt32(osqldr["yx_dgoodstype"]) == 2)
            {
                logistics_type = "EMS";
            }
            else
            {
                logistics_type = "POST";
            }
            //物流费用
            logistics_fee = osqldr["yx_dgoodsprice"].ToString();
            //物流费用支付方式
            if (logistics_fee == "0")
            {
                logistics_payment = "SELLER_PAY";
            }
            else
            {
                logistics_payment = "BUYER_PAY";
            }
        }
        osqldr.Close();
        osqldr.Dispose();
        Exsql.Close();

        //打开数据库连接
        Exsql.Open();
        //查询平台信息
        string sqlsw = "SELECT * FROM YX_Onlinepayment where yx_id=1";
        SqlDataReader sw=Exsql.Re_dr(sqlsw);
        try
        {
        if (sw.Read())
        {
            key = sw[2].ToString();
            partner = sw[3].ToString();

        }
        }
        catch (Exception ex)
        {
            Response.Write("查询系统支付宝信息时出错！" + ex.Message);
        }
        finally //调用Close()关闭DataReader对象
        {
            sw.Close();
        }
        //定义查询会员支付宝帐户的sql语句
        string sqlswuser = "SELECT * FROM YX_Onlinepayment where yx_userid=" + buyersw + "";
        SqlDataReader swuser = Exsql.Re_dr(sqlswuser);
        try
        {
            if (swuser.Read())
            {
                //会员支付宝帐户
                scbuyeremail = swuser["yx_adiUser"].ToString();
            }
        }
        catch (Exception swuserex)
        {
            Response.Write("查询用户支付宝信息时出错！" + swuserex.Message);
        }
        finally //调用Close()关闭DataReader对象
        {
            swuser.Close();
        }
        //关闭数据库连接
        Exsql.Close();

        DrabeTra.DrabeTra_CMS cmsc = new DrabeTra.DrabeTra_CMS();

        //订单总价
        if (!string.IsNullOrEmpty(sumprice))
        {
            total_fee = Convert.ToDecimal(sumprice);
        }
        string gateway = System.Configuration.ConfigurationManager.AppSettings["AlipayGateway"];
        string service = "trade_create_by_buyer";
        string sign_type = "MD5";
        string body = productname;
        string payment_type = "1";
        string show_url = Server.UrlEncode(cmsc.Hope_Sitwww + "showproduct.aspx?yx_mid=" + mid.ToString());
        string return_url = cmsc.Hope_Sitwww + "payonline/Alipay/Alipay_Return.aspx";
        string notify_url = cmsc.Hope_Sitwww + "payonline/Alipay/Alipay_Notify.aspx";
        string _input_charset = "utf-8";

        //建立请求
        Gateway.AliPay ali = new Gateway.AliPay();
        string sHtml = ali.CreatUrl(gateway, service, partner, sign_type, out_trade_no, productname, body, payment_type, total_fee.ToString(), show_url, scbuyeremail, key, return_url, _input_charset, notify_url, logistics_type, logistics_fee, logistics_payment, receive_name, receive_address, receive_zip, receive_phone, receive_mobile, productdescription);
        Response.Redirect(sHtml);
    }
}
