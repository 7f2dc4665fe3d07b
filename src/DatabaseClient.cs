/*
 * Wraps one MySqlConnection, opened in the constructor, and one reused MySqlCommand. Each query
 * method sets CommandText, runs it, then clears the parameters, so a parameter only ever serves
 * one query. Callers take one from DatabaseManager.GetClient inside a using; Dispose closes the
 * connection.
 */
using System;
using System.Data;
using MySqlConnector;

namespace DorriVo.Storage
{
    /// <summary>
    /// One open connection. Parameters added with AddParamWithValue belong to the next query
    /// only. A missing row or a NULL reads as 0 or "".
    /// </summary>
    internal class DatabaseClient : IDisposable
    {
        private readonly MySqlConnection Connection;
        private readonly MySqlCommand Command;

        internal DatabaseClient(MySqlConnection Connection)
        {
            this.Connection = Connection;
            Connection.Open();
            Command = Connection.CreateCommand();
        }

        internal void AddParamWithValue(string Name, object Value)
        {
            // The name is given without "@", so "id" fills "@id" in the SQL.
            Command.Parameters.AddWithValue("@" + Name, Value);
        }

        internal void ExecuteQuery(string Query)
        {
            Command.CommandText = Query;
            Command.ExecuteNonQuery();
            Command.Parameters.Clear();
        }

        internal DataTable ReadDataTable(string Query)
        {
            Command.CommandText = Query;
            DataTable Table = new DataTable();
            using (MySqlDataReader Reader = Command.ExecuteReader())
            {
                // Load reads every row before the reader is disposed, which leaves the connection
                // free for the next command on it.
                Table.Load(Reader);
            }
            Command.Parameters.Clear();
            return Table;
        }

        internal DataRow query_assoc(string Query)
        {
            DataTable Table = ReadDataTable(Query);
            // Only the first row is returned; further rows are ignored.
            return Table.Rows.Count > 0 ? Table.Rows[0] : null;
        }

        internal string query_string(string Query)
        {
            Command.CommandText = Query;
            object Value = Command.ExecuteScalar();
            Command.Parameters.Clear();
            // ExecuteScalar gives null when there is no row and DBNull for a NULL column; DBNull
            // prints as "", so both become "".
            return Value == null ? "" : Value.ToString();
        }

        internal int ReadInt32(string Query)
        {
            int Value;
            // A failed parse leaves 0, so "" and "abc" give 0 and "12" gives 12.
            int.TryParse(query_string(Query), out Value);
            return Value;
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
