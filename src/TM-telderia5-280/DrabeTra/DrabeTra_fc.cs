using System.Web;

namespace DrabeTra
{
    public class DrabeTra_fc
    {
        public static void Show_Msg(string msg)
        {
            HttpContext.Current.Response.Write("<script>alert('" + msg + "');</script>");
        }

        public static void Show_Msg(string msg, string url)
        {
            HttpContext.Current.Response.Write("<script>alert('" + msg + "');location.href='" + url + "';</script>");
        }
    }
}
