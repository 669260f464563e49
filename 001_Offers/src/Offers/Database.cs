/*
 * Each Record call writes one row stamped with the current time, and Check answers an offer
 * condition by running the condition's SQL text as a scalar query. The constructor opens the
 * connection and creates any missing tables, so every other call depends on it having run. The
 * connection stays open for the object's lifetime. All writes go through Execute, which binds
 * named parameters from alternating name and value pairs.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace Offers
{
    /// <summary>
    /// The player's history that offer conditions query: touches, sessions, purchases and offer
    /// displays, kept in an SQLite file under persistentDataPath. Times are Unix seconds.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// Every CREATE uses IF NOT EXISTS, so running the schema against an existing file keeps
        /// its rows. The inserts into touches, purchases and offer_displays give no column list, so
        /// they depend on this column order.
        /// </summary>
        private const string SCHEMA =
            "CREATE TABLE IF NOT EXISTS touches (touch INTEGER, time INTEGER);" +
            "CREATE TABLE IF NOT EXISTS sessions (id INTEGER PRIMARY KEY, day INTEGER, launch INTEGER, start INTEGER, end INTEGER);" +
            "CREATE TABLE IF NOT EXISTS purchases (product TEXT, success INTEGER, time INTEGER);" +
            "CREATE TABLE IF NOT EXISTS offer_displays (offer TEXT, location TEXT, product TEXT, balance INTEGER, " +
            "user_action INTEGER, converted INTEGER, locale TEXT, time INTEGER);";

        private readonly SqliteConnection connection;

        public Database()
        {
            var path = Path.Combine(Application.persistentDataPath, "offers.db");
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            Execute(SCHEMA);
        }

        public void RecordTouch(int touch)
        {
            Execute("INSERT INTO touches VALUES ($touch, $time)", "$touch", touch, "$time", Now);
        }

        public void RecordStartSession(int day, int launchNumber)
        {
            Execute("INSERT INTO sessions (day, launch, start) VALUES ($day, $launch, $time)", "$day", day, "$launch", launchNumber, "$time", Now);
        }

        public void RecordEndSession()
        {
            // This closes the session row with the largest id. With no sessions, the subquery
            // yields NULL and no row changes.
            Execute("UPDATE sessions SET end = $time WHERE id = (SELECT MAX(id) FROM sessions)", "$time", Now);
        }

        public void RecordPurchase(string productId, int success)
        {
            Execute("INSERT INTO purchases VALUES ($product, $success, $time)", "$product", productId, "$success", success, "$time", Now);
        }

        public void RecordOfferDisplay(string offer, string location, string product, long balance, int userAction, int converted, string locale)
        {
            Execute("INSERT INTO offer_displays VALUES ($offer, $location, $product, $balance, $action, $converted, $locale, $time)",
                "$offer", offer, "$location", location, "$product", product, "$balance", balance,
                "$action", userAction, "$converted", converted, "$locale", locale, "$time", Now);
        }

        /// <summary>
        /// Runs the condition's query, which returns one integer, and compares it with the value.
        /// </summary>
        public bool Check(ConditionItem condition)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = condition.query;
                // ExecuteScalar returns the first column of the first row. Convert.ToInt64 turns a
                // null result (no rows) into 0.
                var result = Convert.ToInt64(command.ExecuteScalar());
                // For example, a query that yields 3, with op ">=" and value 2, returns true. An
                // operator outside these six throws rather than returning false.
                switch (condition.op)
                {
                    case "==":
                        return result == condition.value;
                    case "!=":
                        return result != condition.value;
                    case ">":
                        return result > condition.value;
                    case ">=":
                        return result >= condition.value;
                    case "<":
                        return result < condition.value;
                    case "<=":
                        return result <= condition.value;
                    default:
                        throw new ArgumentException("Unknown condition operator " + condition.op);
                }
            }
        }

        private static long Now
        {
            // Whole seconds since the Unix epoch in UTC, the unit that every time column stores.
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        private void Execute(string sql, params object[] parameters)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Index i holds a name and i+1 holds its value. A null value is bound as DBNull,
                // so it is stored as SQL NULL.
                for (var i = 0; i < parameters.Length; i += 2)
                    command.Parameters.AddWithValue((string) parameters[i], parameters[i + 1] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
    }
}
