using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace DrabeTra
{
    public class SolsaLio_DB
    {
        public DataSet Db_ds(string sql, string tableName)
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(sql, ConfigurationManager.ConnectionStrings["YX"].ConnectionString).Fill(ds, tableName);
            return ds;
        }

        //网站地址，末尾不带 "/"
        public string System_Http()
        {
            HttpRequest req = HttpContext.Current.Request;
            return req.Url.GetLeftPart(UriPartial.Authority) + req.ApplicationPath.TrimEnd('/');
        }
    }
}
