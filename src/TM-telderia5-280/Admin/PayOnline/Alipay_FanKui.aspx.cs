using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public partial class Alipay_Alipay_FanKui : Page
{
    private string flag = "";
    private string id = "";
    private string money = "";
    private DrabeTra.YX_sql Exc_sql = new DrabeTra.YX_sql();
    private string sql = "";
    private int startorderid;
    private string userid = "";

    protected void But_edit_Click(object sender, EventArgs e)
    {
        string str = HttpContext.Current.Request.Form["YX_CH"];
        try
        {
            this.Exc_sql.Open();
            if ((str == null) || (str == ""))
            {
                DrabeTra.DrabeTra_fc.Show_Msg("请选择项");
            }
            else
            {
                char[] separator = new char[] { ',' };
                string[] strArray = str.Split(separator);
                for (int i = 0; i < strArray.Length; i++)
                {
                    int itemId;
                    if (!int.TryParse(strArray[i], out itemId))
                    {
                        continue;
                    }
                    this.startorderid = this.Exc_sql.YX_Execint("select yx_orderidstart from yx_worth where yx_id=" + itemId + " and yx_start=0");
                    if (this.startorderid == 20)
                    {
                        this.sql = "update YX_Worth set yx_start=1 where yx_id=" + itemId + "";
                        this.Exc_sql.YX_ExecSql(this.sql);
                        this.sql = "select yx_userid from YX_Worth where yx_id=" + itemId + "";
                        this.userid = this.Exc_sql.YX_GetObj(this.sql).ToString();
                        this.sql = "select yx_money from YX_Worth where yx_id=" + itemId + "";
                        this.money = this.Exc_sql.YX_GetObj(this.sql).ToString();
                        this.sql = "update YX_UserInfo set yx_money=yx_money+" + this.money + " where yx_userid=" + this.userid + "";
                        this.Exc_sql.YX_ExecSql(this.sql);
                    }
                }
                DrabeTra.DrabeTra_fc.Show_Msg("自动过滤不合条件的充值,操作成功!", "?");
            }
        }
        catch (Exception)
        {
            DrabeTra.DrabeTra_fc.Show_Msg("操作失败");
        }
        finally
        {
            this.Exc_sql.Close();
        }
    }

    public string GetName(int uid)
    {
        string str = "";
        this.Exc_sql.Open();
        object obj2 = this.Exc_sql.YX_GetObj("select yx_user from YX_UserInfo where yx_userid=" + uid + "");
        if (obj2 != null)
        {
            str = obj2.ToString();
        }
        return str;
    }

    private void bind()
    {
        try
        {
            string selectCommandText = "";
            this.Exc_sql.Open();
            string stat = HttpContext.Current.Request["Stat"];
            switch (stat)
            {
                case "reging":
                    selectCommandText = "select * from YX_Worth where yx_start=0  order by yx_id desc";
                    break;

                case "regOk":
                    selectCommandText = "select * from YX_Worth where yx_start=1 and yx_orderidstart=20 order by yx_id desc";
                    break;

                case "Payed":
                    selectCommandText = "select * from YX_Worth where yx_orderidstart=20 order by yx_id desc";
                    break;

                case "Paying":
                    selectCommandText = "select * from YX_Worth where yx_start=0 and yx_orderidstart=0 order by yx_id desc";
                    break;

                default:
                    selectCommandText = "select * from YX_Worth order by yx_id desc";
                    break;
            }
            this.dg1.DataSource = this.datalistbind(new DrabeTra.SolsaLio_DB().Db_ds(selectCommandText, "YX_Shop"));
            this.dg1.DataBind();
        }
        catch (Exception exception)
        {
            base.Response.Write(exception.Message);
        }
        finally
        {
            this.Exc_sql.Close();
        }
    }

    private PagedDataSource datalistbind(DataSet dst)
    {
        PagedDataSource source = new PagedDataSource();
        source.DataSource = dst.Tables[0].DefaultView;
        source.AllowPaging = true;
        source.PageSize = 20;
        int num = (HttpContext.Current.Request["iPage"] != null) ? Convert.ToInt32(HttpContext.Current.Request["iPage"]) : 1;
        source.CurrentPageIndex = num - 1;
        this.Label1.Text = "当前页：第" + num.ToString() + "/" + source.PageCount + "页";
        this.Label2.Text = "共有" + source.DataSourceCount + "条记录　" + source.PageSize + "/页";
        if (!source.IsFirstPage)
        {
            this.prev.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=" + (Convert.ToInt32(num) - 1) + "&Stat=" + base.Request["Stat"];
        }
        this.start.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=1&Stat=" + base.Request["Stat"];
        if (!source.IsLastPage)
        {
            this.next.NavigateUrl = base.Request.CurrentExecutionFilePath + "?ipage=" + (Convert.ToInt32(num) + 1) + "&Stat=" + base.Request["Stat"];
        }
        this.max.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=" + source.PageCount + "&Stat=" + base.Request["Stat"];
        if (!this.IsPostBack)
        {
            for (int i = 1; i < (source.PageCount + 1); i++)
            {
                this.iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        return source;
    }

    protected void dg1_ItemDataBound(object sender, DataGridItemEventArgs e)
    {
        if (e.Item.ItemIndex != -1)
        {
            e.Item.Attributes.Add("bgcolor", "#EFFFDA");
            e.Item.Attributes.Add("onMouseOver=this.style.backgroundColor", "#DBE3FA");
            e.Item.Attributes.Add("onMouseOut=this.style.backgroundColor", "#F6F6F6");
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        this.flag = HttpContext.Current.Request["YX_FS"];
        int recordId;
        this.id = int.TryParse(HttpContext.Current.Request["YX_MID"], out recordId) ? recordId.ToString() : "0";
        if (!this.IsPostBack)
        {
            if (this.flag == "del")
            {
                this.Exc_sql.Open();
                this.sql = "delete from YX_Worth where yx_id=" + this.id + "";
                this.Exc_sql.YX_ExecSql(this.sql);
                this.Exc_sql.Close();
                DrabeTra.DrabeTra_fc.Show_Msg("操作成功", "?");
            }
            else if (this.flag == "edit")
            {
                this.Exc_sql.Open();
                this.startorderid = this.Exc_sql.YX_Execint("select yx_orderidstart from yx_worth where yx_id=" + this.id + " and yx_start=0");
                if (this.startorderid == 20)
                {
                    this.sql = "update YX_Worth set yx_start=1 where yx_id=" + this.id + "";
                    this.Exc_sql.YX_ExecSql(this.sql);
                    this.sql = "select yx_userid from YX_Worth where yx_id=" + this.id + "";
                    this.userid = this.Exc_sql.YX_GetObj(this.sql).ToString();
                    this.sql = "select yx_money from YX_Worth where yx_id=" + this.id + "";
                    this.money = this.Exc_sql.YX_GetObj(this.sql).ToString();
                    this.sql = "update YX_UserInfo set yx_money=yx_money+" + this.money + " where yx_userid=" + this.userid + "";
                    this.Exc_sql.YX_ExecSql(this.sql);
                    DrabeTra.DrabeTra_fc.Show_Msg("操作成功", "?");
                }
                else if (this.startorderid == 30)
                {
                    DrabeTra.DrabeTra_fc.Show_Msg("客户支付失败,无法充值");
                }
                else if (this.startorderid == 0)
                {
                    DrabeTra.DrabeTra_fc.Show_Msg("不在处理范围");
                }
                this.Exc_sql.Close();
            }
            else if ((this.flag == null) || (this.flag == ""))
            {
                this.bind();
            }
        }
    }

    public string RelSecces(int cg)
    {
        string str2 = "";
        if (cg == 0)
        {
            return "未支付";
        }
        if (cg == 20)
        {
            return "<font color=red>支付成功</font>";
        }
        if (cg == 30)
        {
            str2 = "<font color=Orange>支付失败</font>";
        }
        return str2;
    }

    public string RelStart(int zt)
    {
        if (zt == 0)
        {
            return "未处理";
        }
        return "<font color=red>已处理</font>";
    }

    protected void sic(object sender, EventArgs e)
    {
        string selectCommandText = "";
        string stat = HttpContext.Current.Request["Stat"];
        switch (stat)
        {
            case "reging":
                selectCommandText = "select * from YX_Worth where yx_start=0  order by yx_id desc";
                break;

            case "regOk":
                selectCommandText = "select * from YX_Worth where yx_start=1 and yx_orderidstart=20 order by yx_id desc";
                break;

            case "Payed":
                selectCommandText = "select * from YX_Worth where yx_start=0 and yx_orderidstart=20 order by yx_id desc";
                break;

            case "Paying":
                selectCommandText = "select * from YX_Worth where yx_start=0 and yx_orderidstart=0 order by yx_id desc";
                break;

            default:
                selectCommandText = "select * from YX_Worth order by yx_id desc";
                break;
        }
        DataSet dataSet = new DrabeTra.SolsaLio_DB().Db_ds(selectCommandText, "loginfo");
        PagedDataSource source = new PagedDataSource();
        source.DataSource = dataSet.Tables[0].DefaultView;
        source.AllowPaging = true;
        source.PageSize = 20;
        int num = (this.iPage.SelectedValue != null) ? Convert.ToInt32(this.iPage.SelectedValue) : 1;
        source.CurrentPageIndex = num - 1;
        this.Label1.Text = "当前页：第" + num.ToString() + "/" + source.PageCount + "页";
        this.Label2.Text = "共有" + source.DataSourceCount + "条记录　" + source.PageSize + "/页";
        if (!source.IsFirstPage)
        {
            this.prev.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=" + (Convert.ToInt32(num) - 1) + "&Stat=" + base.Request["Stat"];
        }
        this.start.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=1&Stat=" + base.Request["Stat"];
        if (!source.IsLastPage)
        {
            this.next.NavigateUrl = base.Request.CurrentExecutionFilePath + "?ipage=" + (Convert.ToInt32(num) + 1) + "&Stat=" + base.Request["Stat"];
        }
        this.max.NavigateUrl = base.Request.CurrentExecutionFilePath + "?iPage=" + source.PageCount + "&Stat=" + base.Request["Stat"];
        if (!this.IsPostBack)
        {
            for (int i = 1; i < (source.PageCount + 1); i++)
            {
                this.iPage.Items.Add(new ListItem(i.ToString() + "页", i.ToString()));
            }
        }
        this.dg1.DataSource = source;
        this.dg1.DataBind();
    }

    protected DropDownList iPage;
    protected Label Label1;
    protected Label Label2;
    protected DataGrid dg1;
    protected Admin_Admin_Btm Admin_Btm1;
    protected Button But_edit;

    protected Admin_YX_CheckLogin chk1;

    protected HtmlForm form1; 
    protected HyperLink max;
    protected HyperLink next;
    protected Panel Panel1;
    protected HyperLink prev;
    protected HyperLink start;
}
