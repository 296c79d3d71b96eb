/*
 * Reads the smartDB connection string from the application configuration for database access.
 */
using System.Configuration;

public class common
{
    public static string connect()
    {
        return ConfigurationManager.ConnectionStrings["smartDB"].ConnectionString;
    }
}
