using System;
using System.Web;
using System.Web.UI;

//管理员登录检查：登录页(属于网站其余部分)登录后把随机登录码记入 YX_Admin.yx_key 并留下 Cookie "YX_Admin"
public partial class Admin_YX_CheckLogin : UserControl
{
    protected override void OnInit(EventArgs e)
    {
        HttpCookie admin = Request.Cookies["YX_Admin"];
        DrabeTra.YX_sql sql = new DrabeTra.YX_sql();
        int signed = (admin == null || admin.Value == "") ? 0 : sql.YX_Execint("select count(*) from YX_Admin where yx_key='" + admin.Value.Replace("'", "''") + "'");
        sql.Close();
        if (signed == 0)
        {
            DrabeTra.DrabeTra_fc.Show_Msg("请先登录");
            Response.End();
        }
        base.OnInit(e);
    }
}
