using System;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web.UI;

public partial class Alipay_Notify : Page
{
    public static string GetMD5(string s)
    {
        MD5 md = new MD5CryptoServiceProvider();
        byte[] buffer = md.ComputeHash(Encoding.GetEncoding("utf-8").GetBytes(s));
        StringBuilder builder = new StringBuilder(32);
        for (int i = 0; i < buffer.Length; i++)
        {
            builder.Append(buffer[i].ToString("x").PadLeft(2, '0'));
        }
        return builder.ToString();
    }

    public static string[] BubbleSort(string[] R)
    {
        for (int i = 0; i < R.Length; i++)
        {
            bool flag = false;
            for (int j = R.Length - 2; j >= i; j--)
            {
                if (string.CompareOrdinal(R[j + 1], R[j]) < 0)
                {
                    string s = R[j + 1];
                    R[j + 1] = R[j];
                    R[j] = s;
                    flag = true;
                }
            }
            if (!flag)
            {
                break;
            }
        }
        return R;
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
        a_strUrl = a_strUrl + "service=notify_verify&partner=" + partner + "&notify_id=" + base.Request.Form["notify_id"];
        string responseTxt = this.Get_Http(a_strUrl, 120000);
        string[] sortedKeys = BubbleSort(base.Request.Form.AllKeys);
        string prestr = "";
        for (int index = 0; index < sortedKeys.Length; index++)
        {
            if ((((base.Request.Form[sortedKeys[index]] != "") && (sortedKeys[index] != "sign")) && (sortedKeys[index] != "sign_type")))
            {
                if (index == (sortedKeys.Length - 1))
                {
                    prestr = prestr + sortedKeys[index] + "=" + base.Request.Form[sortedKeys[index]];
                }
                else
                {
                    prestr = prestr + sortedKeys[index] + "=" + base.Request.Form[sortedKeys[index]] + "&";
                }
            }
        }
        prestr = prestr + key;
        string mysign = GetMD5(prestr);
        string sign = base.Request.Form["sign"];
        string out_trade_no = base.Request.Form["out_trade_no"].Replace("'", "''");
        if ((mysign == sign) && (responseTxt == "true"))
        {
            if (base.Request.Form["trade_status"] == "WAIT_SELLER_SEND_GOODS")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=2 where yx_orderformid='" + out_trade_no + "'");
                base.Response.Write("success");
            }
            else if (base.Request.Form["trade_status"] == "WAIT_BUYER_CONFIRM_GOODS")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=3 where yx_orderformid='" + out_trade_no + "'");
                base.Response.Write("success");
            }
            else if (base.Request.Form["trade_status"] == "TRADE_FINISHED")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=4 where yx_orderformid='" + out_trade_no + "'");
                base.Response.Write("success");
            }
            else if (base.Request.Form["trade_status"] == "TRADE_CLOSED")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=6 where yx_orderformid='" + out_trade_no + "'");
                base.Response.Write("success");
            }
            else
            {
                base.Response.Write("fail");
            }
        }
    }
}
