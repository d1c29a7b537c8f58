using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DrabeTra
{
    public class YX_sql
    {
        private SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["YX"].ConnectionString);

        public void Open()
        {
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
        }

        public void Close()
        {
            conn.Close();
        }

        public SqlDataReader Re_dr(string sql)
        {
            Open();
            return new SqlCommand(sql, conn).ExecuteReader();
        }

        public object YX_GetObj(string sql)
        {
            Open();
            return new SqlCommand(sql, conn).ExecuteScalar();
        }

        public int YX_Execint(string sql)
        {
            object obj = YX_GetObj(sql);
            return (obj == null || obj == DBNull.Value) ? 0 : Convert.ToInt32(obj);
        }

        public int YX_ExecSql(string sql)
        {
            Open();
            return new SqlCommand(sql, conn).ExecuteNonQuery();
        }

        public int Executesql(string sql)
        {
            return YX_ExecSql(sql);
        }
    }
}
