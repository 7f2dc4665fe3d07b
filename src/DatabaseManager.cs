/*
 * Builds the MySQL connection string once from the settings; each GetClient call returns a new,
 * already opened DatabaseClient that the caller owns and must dispose.
 */
using MySqlConnector;

namespace DorriVo.Storage
{
    internal class DatabaseManager
    {
        private readonly string ConnectionString;

        internal DatabaseManager(string Host, uint Port, string User, string Password, string Name)
        {
            ConnectionString = new MySqlConnectionStringBuilder
            {
                Server = Host,
                Port = Port,
                UserID = User,
                Password = Password,
                Database = Name
            }.ConnectionString;
        }

        internal DatabaseClient GetClient()
        {
            return new DatabaseClient(new MySqlConnection(ConnectionString));
        }
    }
}
