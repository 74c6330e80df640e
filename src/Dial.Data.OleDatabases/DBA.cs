namespace Dial.Data.OleDatabases
{
    using System.Data;

    /// <summary>
    /// Queries the luminaire database through the open connection that the calling program owns.
    /// </summary>
    public class DBA
    {
        private readonly IDbConnection _connection;

        public DBA(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Runs the SQL with the values bound in their order to the parameters @p0, @p1, ...
        /// </summary>
        public DataTable Query(string sql, params object[] values)
        {
            using (IDbCommand command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    parameter.ParameterName = "@p" + i;
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }

                DataTable table = new DataTable();
                using (IDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }
    }
}
