using System;
using SQLite;

namespace WelmeBex.SqlCipher.SQLite.Extensions
{
    internal static class SQLiteExtensions
    {
        static readonly string PragmaKeyFormatString = "PRAGMA key = {0};";
        
        static readonly string PragmaRekeyFormatString = "PRAGMA rekey = {0};";
        
        static readonly string PragmaSQLCipher3PageSize = "PRAGMA cipher_page_size=1024;";
        
        static readonly string PragmaSQLCipher3KDFIterations = "PRAGMA kdf_iter=64000;";
        
        static readonly string PragmaSQLCipher3HMACAlgorithm = "PRAGMA cipher_hmac_algorithm=HMAC_SHA1;";
        
        static readonly string PragmaSQLCipher3KDFAlgorithm = "PRAGMA cipher_kdf_algorithm=PBKDF2_HMAC_SHA1;";

        static readonly string PragmaSQLCipherDisableMemorySecurity = "PRAGMA cipher_memory_security = OFF;";

        /// <summary>
        /// Sets encryption password of this SQLite Connection and initializes/creates a
        /// 256 bit SQLCipher encrypted database.
        /// </summary>
        /// <param name="sqlConnection"> Connection object to extend.</param>
        /// <param name="password">Password used to open the database.</param>
        /// <exception cref="SQLiteException">Thrown if unable to set password.</exception>
        internal static void SetPassword(this SQLiteConnection sqlConnection, string password)
        {
            string pragmaKeyStatement = string.Format(SQLiteExtensions.PragmaKeyFormatString, password);
            sqlConnection.ExecuteScalar<string>(pragmaKeyStatement);
        }

        /// <summary>
        /// Changes the encryption password of an existing SQLite Connection.
        /// </summary>
        /// <param name="sqlConnection">Connection object to extend.</param>
        /// <param name="password">Password used to create the rekeyed database.</param>
        /// <exception cref="SQLiteException">Thrown if unable to change password.</exception>
        internal static void ChangePassword(this SQLiteConnection sqlConnection, string password)
        {
            // Rekeys the database that is already open; the connection must already be unlocked
            // with the current key.
            string pragmaRekeyStatement = string.Format(SQLiteExtensions.PragmaRekeyFormatString, password);
            sqlConnection.ExecuteScalar<string>(pragmaRekeyStatement);
        }

        /// <summary>
        /// Reads data from a non-encrypted database and exports it as an encrypted
        /// database using the inputted password and file path.
        /// </summary>
        /// <param name="unencryptedDatabase">Unencrypted database to be exported.</param>
        /// <param name="encryptedDbOutputFilePath">File path of destination DB.</param>
        /// <param name="password">Password to use to open the exported DB.</param>
        /// <exception cref="SQLiteException">Thrown if operation of transaction fails.</exception>
        internal static void ExportAsEncryptedDatabase(this SQLiteConnection unencryptedDatabase, string encryptedDbOutputFilePath, string password)
        {
            // Path and key are single-quote escaped, so O'Brien becomes O''Brien inside the
            // literal.
            unencryptedDatabase.ExecuteScalar<string>("ATTACH DATABASE '" + escapeSqlLiteral(encryptedDbOutputFilePath) + "' AS encrypted KEY '" + escapeSqlLiteral(password) + "';");
            // Copies schema and data from main into the attached database. The ATTACH must have
            // succeeded first.
            unencryptedDatabase.ExecuteScalar<string>("SELECT sqlcipher_export('encrypted');");
            unencryptedDatabase.ExecuteScalar<string>("DETACH DATABASE encrypted;");
        }

        /// <summary>
        /// Clears delete artifacts of db file to prevent old data from being stored.
        /// Should be called after inserting.
        /// </summary>
        /// <param name="sqlConnection">Connection object to extend.</param>
        /// <exception cref="SQLiteException">Thrown if vacuum operation fails.</exception>
        internal static void Vacuum(this SQLiteConnection sqlConnection)
        {
            sqlConnection.ExecuteScalar<string>("VACUUM;");
        }
		
		internal static void DropTable(this SQLiteConnection sqlConnection, string tableName)
		{
            // Double quotes are doubled, so a"b becomes "a""b". IF EXISTS makes dropping a missing
            // table a no-op.
            sqlConnection.ExecuteScalar<string>("DROP TABLE IF EXISTS \"" + escapeSqlIdentifier(tableName) + "\";");
		}

        /// <summary>
        /// Matches the SQLCipher 3 page size, KDF iterations and algorithms so files created with
        /// those settings can open. Run after the key and before the first read.
        /// </summary>
        internal static void SetSQLCipher3Compatibility(this SQLiteConnection sqlConnection)
        {
            sqlConnection.Execute(SQLiteExtensions.PragmaSQLCipher3PageSize);
            sqlConnection.Execute(SQLiteExtensions.PragmaSQLCipher3KDFIterations);
            sqlConnection.Execute(SQLiteExtensions.PragmaSQLCipher3HMACAlgorithm);
            sqlConnection.Execute(SQLiteExtensions.PragmaSQLCipher3KDFAlgorithm);
        }

        /// <summary>
        /// Turns off SQLCipher's wiping of freed memory.
        /// </summary>
        internal static void DisableSQLCipherMemorySecurity(this SQLiteConnection sqlConnection)
        {
            sqlConnection.Execute(SQLiteExtensions.PragmaSQLCipherDisableMemorySecurity);
        }

        private static string escapeSqlLiteral(string value)
        {
            // A null input stays null and concatenates as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string escapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }
    }
}
