/*
 * Runs a SQL query on the configured connection and returns the resulting rows as a DataTable.
 */
using System.Data;
using System.Data.SqlClient;

public class rs
{
    public DataTable getvalue(string sql)
    {
        DataTable dt = new DataTable();
        new SqlDataAdapter(sql, common.connect()).Fill(dt);
        return dt;
    }
}
