// Stand-in for the Alipay gateway (Web.config AlipayGateway): answers service=notify_verify
// with "false", so nothing counts as paid, unless a test's own code has put that notify_id
// into Confirmed. No payment pages, no notices of its own.
using System.Net;
using System.Text;

public static class AlipayGateway
{
    public const string Prefix = "http://127.0.0.1:8081/cooperate/";
    public static readonly HashSet<string> Confirmed = new();

    public static void Start()
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(Prefix);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                var context = listener.GetContext();
                var query = context.Request.QueryString;
                bool verified;
                lock (Confirmed) verified = query["service"] == "notify_verify" && Confirmed.Contains(query["notify_id"] ?? "");
                var answer = Encoding.UTF8.GetBytes(verified ? "true" : "false");
                context.Response.OutputStream.Write(answer);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }
}
