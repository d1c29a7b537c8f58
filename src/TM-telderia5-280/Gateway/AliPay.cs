using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Gateway
{
    public class AliPay
    {
        //生成支付宝请求地址：参数按名称排序后加上 key 做 MD5 签名，key 不随请求发送
        public string CreatUrl(string gateway, string service, string partner, string sign_type, string out_trade_no, string subject, string body, string payment_type, string price, string show_url, string buyer_email, string key, string return_url, string _input_charset, string notify_url, string logistics_type, string logistics_fee, string logistics_payment, string receive_name, string receive_address, string receive_zip, string receive_phone, string receive_mobile, string quantity)
        {
            SortedDictionary<string, string> para = new SortedDictionary<string, string>(StringComparer.Ordinal);
            para.Add("service", service);
            para.Add("partner", partner);
            para.Add("out_trade_no", out_trade_no);
            para.Add("subject", subject);
            para.Add("body", body);
            para.Add("payment_type", payment_type);
            para.Add("price", price);
            para.Add("show_url", show_url);
            para.Add("buyer_email", buyer_email);
            para.Add("return_url", return_url);
            para.Add("_input_charset", _input_charset);
            para.Add("notify_url", notify_url);
            para.Add("logistics_type", logistics_type);
            para.Add("logistics_fee", logistics_fee);
            para.Add("logistics_payment", logistics_payment);
            para.Add("receive_name", receive_name);
            para.Add("receive_address", receive_address);
            para.Add("receive_zip", receive_zip);
            para.Add("receive_phone", receive_phone);
            para.Add("receive_mobile", receive_mobile);
            para.Add("quantity", quantity);
            Encoding code = Encoding.GetEncoding(_input_charset);
            StringBuilder prestr = new StringBuilder();
            StringBuilder url = new StringBuilder(gateway);
            foreach (KeyValuePair<string, string> p in para)
            {
                if (!string.IsNullOrEmpty(p.Value))
                {
                    prestr.Append((prestr.Length > 0 ? "&" : "") + p.Key + "=" + p.Value);
                    url.Append(p.Key + "=" + HttpUtility.UrlEncode(p.Value, code) + "&");
                }
            }
            return url + "sign=" + Alipay_Return.GetMD5(prestr + key, _input_charset) + "&sign_type=" + sign_type;
        }
    }
}
