/*
 * Runs SQL text or stored procedures against the connection string read from the constr app
 * setting. Each call builds its own connection and command, attaches the parameters when given,
 * and sets the command timeout from the connection timeout. ExceuteNonQuery and ExecuteScalar
 * close the connection before they return. ExecuteReader leaves the connection open and ties it to
 * the returned reader, so the caller must close that reader to free the connection.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace Supply.FiyatGorHelpers
{
    public class SqlHelper
    {
        /// <summary>
        /// This is read once, when the class is first used. A missing constr key makes ToString
        /// throw, and every later use of SqlHelper fails as well.
        /// </summary>
        protected static readonly string constr = ConfigurationManager.AppSettings["constr"].ToString();

        public static int ExceuteNonQuery(string sqlstr, CommandType type, SqlParameter[] parameters)
        {
            SqlConnection cn = new SqlConnection(constr);
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            cmd.CommandType = type;
            // ConnectionTimeout is in seconds, so a connection string timeout of 30 also gives
            // each command 30 seconds.
            cmd.CommandTimeout = cn.ConnectionTimeout;
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);
            int affected = 0;
            try
            {
                cn.Open();
                affected = cmd.ExecuteNonQuery();
            }
            catch (SqlException se)
            {

                throw se;
            }
            finally{ if (cn.State != ConnectionState.Closed) cn.Close(); }
            return affected;
        }

        public static object ExecuteScalar(string sqlstr, CommandType type, SqlParameter[] parameters)
        {
            SqlConnection cn = new SqlConnection(constr);
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            cmd.CommandType = type;

            cmd.CommandTimeout = cn.ConnectionTimeout;
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);

            object obj = null;
            try
            {
                cn.Open();
                obj = cmd.ExecuteScalar();
            }
            catch (SqlException se)
            {

                throw se;
            }
            finally{ if (cn.State != ConnectionState.Closed) cn.Close(); }
            return obj;
        }

        public static SqlDataReader ExecuteReader(string sqlstr, CommandType type, SqlParameter[] parameters)
        {
            SqlConnection cn = new SqlConnection(constr);
            SqlCommand cmd = new SqlCommand(sqlstr, cn);
            cmd.CommandType = type;

            cmd.CommandTimeout = cn.ConnectionTimeout;
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);

            SqlDataReader dr = null;
            try
            {
                cn.Open();
                // CloseConnection makes closing the reader also close cn, which is why the success
                // path leaves the connection open here.
                dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (SqlException se)
            {
                // When the call fails, no reader exists to close the connection, so it is closed
                // here before the exception is rethrown.
                if (cn.State != ConnectionState.Closed) cn.Close();
                throw se;
            }
            return dr;
        }

    }
}
