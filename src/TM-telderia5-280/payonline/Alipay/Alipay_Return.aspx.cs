using System;
using System.Collections.Specialized;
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
        StringBuilder builder = new StringBuilder(0x20);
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
        string str5 = "";
        string str6 = "";
        string sql2 = "SELECT * FROM YX_Onlinepayment where yx_id=1";
        System.Data.SqlClient.SqlDataReader reader = sql.Re_dr(sql2);
        try
        {
            if (reader.Read())
            {
                str5 = reader[2].ToString();
                str6 = reader[3].ToString();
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
        string s = str6;
        string str3 = str5;
        a_strUrl = a_strUrl + "service=notify_verify&partner=" + s + "&notify_id=" + base.Request.QueryString["notify_id"];
        string str = this.Get_Http(a_strUrl, 0x1d4c0);
        NameValueCollection queryString = base.Request.QueryString;
        string[] allKeys = queryString.AllKeys;
        string[] strArray3 = BubbleSort(allKeys);
        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < strArray3.Length; index++)
        {
            if ((((base.Request.QueryString[strArray3[index]] != "") && (strArray3[index] != "sign")) && (strArray3[index] != "sign_type")))
            {
                if (index == (strArray3.Length - 1))
                {
                    builder.Append(strArray3[index] + "=" + base.Request.QueryString[strArray3[index]]);
                }
                else
                {
                    builder.Append(strArray3[index] + "=" + base.Request.QueryString[strArray3[index]] + "&");
                }
            }
        }
        builder.Append(str3);
        string str4 = GetMD5(builder.ToString(), "utf-8");
        string str7 = base.Request.QueryString["sign"];
        string str8 = base.Request["out_trade_no"].ToString().Replace("'", "''");
        string str9 = base.Request["trade_no"].ToString().Replace("'", "''");
        if ((str4 == str7) && (str == "true"))
        {
            if (base.Request.QueryString["trade_status"] == "WAIT_SELLER_SEND_GOODS")
            {
                sql.Executesql("update YX_OrderForm set YX_OrderStart=2 where yx_orderformid='" + str8 + "'");
            }
            sql.Executesql("update YX_OrderForm set yx_zfborderid='" + str9 + "' where yx_orderformid='" + str8 + "'");
            string sql3 = "select yx_id,yx_proid from YX_OrderForm where yx_orderformid='" + str8 + "'";
            string str10 = "";
            string str11 = "";
            System.Data.SqlClient.SqlDataReader reader2 = sql.Re_dr(sql3);
            if (reader2.Read())
            {
                str10 = reader2["yx_id"].ToString();
                str11 = reader2["yx_proid"].ToString();
            }
            base.Response.Redirect(string.Concat(new object[] { "", cb.System_Http(), "/vipuser/Pay_state_info.aspx?orderid=", str10, "&YX_proID=", str11, "" }));
            reader2.Close();
            reader2.Dispose();
        }
        else
        {
            base.Response.Write("fail");
        }
    }
}
