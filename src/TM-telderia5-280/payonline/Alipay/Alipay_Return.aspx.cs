using System;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Alipay_Return : Page
{
    protected HtmlForm form1;

    public static string GetMD5(string s, string _input_charset)
    {
        MD5 md = new MD5CryptoServiceProvider();
        byte[] buffer = md.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(s));
        StringBuilder builder = new StringBuilder(32);
        for (int i = 0; i < buffer.Length; i++)
        {
            builder.Append(buffer[i].ToString("x").PadLeft(2, '0'));
        }
        return builder.ToString();
    }

    public static string[] BubbleSort(string[] r)
    {
        for (int i = 0; i < r.Length; i++)
        {
            bool flag = false;
            for (int j = r.Length - 2; j >= i; j--)
            {
                if (string.CompareOrdinal(r[j + 1], r[j]) < 0)
                {
                    string s = r[j + 1];
                    r[j + 1] = r[j];
                    r[j] = s;
                    flag = true;
                }
            }
            if (!flag)
            {
                break;
            }
        }
        return r;
    }

    public string Get_Http(string a_strUrl, int timeout)
    {
        try
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(a_strUrl);
            request.Timeout = timeout;
            Stream responseStream = ((HttpWebResponse) request.GetResponse()).GetResponseStream();
            StreamReader reader = new StreamReader(responseStream, Encoding.Default);
            StringBuilder builder = new StringBuilder();
            while (-1 != reader.Peek())
            {
                builder.Append(reader.ReadLine());
            }
            return builder.ToString();
        }
        catch (Exception exception)
        {
            return ("错误：" + exception.Message);
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        DrabeTra.YX_sql sql = new DrabeTra.YX_sql();
        DrabeTra.SolsaLio_DB cb = new DrabeTra.SolsaLio_DB();
        string key = "";
        string partner = "";
        string sql2 = "SELECT * FROM YX_Onlinepayment where yx_id=1";
        System.Data.SqlClient.SqlDataReader reader = sql.Re_dr(sql2);
        try
        {
            if (reader.Read())
            {
                key = reader[2].ToString();
                partner = reader[3].ToString();
            }
        }
        catch (Exception exception)
        {
            base.Response.Write("查询系统支付宝信息时出错！" + exception.Message);
        }
        finally
        {
            reader.Close();
        }
        string a_strUrl = System.Configuration.ConfigurationManager.AppSettings["AlipayGateway"];
        a_strUrl = a_strUrl + "service=notify_verify&partner=" + partner + "&notify_id=" + base.Request.QueryString["notify_id"];
        string responseTxt = this.Get_Http(a_strUrl, 120000);
        string[] sortedKeys = BubbleSort(base.Request.QueryString.AllKeys);
        StringBuilder prestr = new StringBuilder();
        for (int index = 0; index < sortedKeys.Length; index++)
        {
            if ((((base.Request.QueryString[sortedKeys[index]] != "") && (sortedKeys[index] != "sign")) && (sortedKeys[index] != "sign_type")))
            {
                if (index == (sortedKeys.Length - 1))
                {
                    prestr.Append(sortedKeys[index] + "=" + base.Request.QueryString[sortedKeys[index]]);
                }
                else
                {
                    prestr.Append(sortedKeys[index] + "=" + base.Request.QueryString[sortedKeys[index]] + "&");
                }
            }
        }
        prestr.Append(key);
        string mysign = GetMD5(prestr.ToString(), "utf-8");
        string sign = base.Request.QueryString["sign"];
        string out_trade_no = base.Request["out_trade_no"].Replace("'", "''");
        string trade_no = base.Request["trade_no"].Replace("'", "''");
        if ((mysign == sign) && (responseTxt == "true"))
        {
            if (base.Request.QueryString["trade_status"] == "WAIT_SELLER_SEND_GOODS")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=2 where yx_orderformid='" + out_trade_no + "'");
            }
            sql.Executesql("update YX_OrderForm set yx_zfborderid='" + trade_no + "' where yx_orderformid='" + out_trade_no + "'");
            string sql3 = "select yx_id,yx_proid from YX_OrderForm where yx_orderformid='" + out_trade_no + "'";
            string orderid = "";
            string proid = "";
            System.Data.SqlClient.SqlDataReader reader2 = sql.Re_dr(sql3);
            if (reader2.Read())
            {
                orderid = reader2["yx_id"].ToString();
                proid = reader2["yx_proid"].ToString();
            }
            base.Response.Redirect(cb.System_Http() + "/vipuser/Pay_state_info.aspx?orderid=" + orderid + "&YX_proID=" + proid);
            reader2.Close();
            reader2.Dispose();
        }
        else
        {
            base.Response.Write("fail");
        }
    }
}
