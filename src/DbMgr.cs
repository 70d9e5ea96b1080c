/*
 * Keeps one SQLite connection to a local database file, creates any missing tables when
 * constructed, and offers generic write, query and command helpers plus a location lookup. The
 * constructor opens the file and runs the setup check. If setup throws, the connection is closed
 * and set to null, and the methods that test for null then return false. When a table is first
 * created, its LastMod entries in the engine's internal settings are reset. The three write
 * methods share one lock, while the query helpers call the connection directly. An extension
 * method answers whether a table exists by asking sqlite_master.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using System.Text;
using Valrirex.Library;

namespace QuickCount.Shared
{
    public class DbMgr
    {
        #region vars
        /// <summary>
        /// Null after a failed setup; the write methods, CheckValidLocation and ClearTable test it
        /// and return false.
        /// </summary>
        SQLiteConnection m_sql;
        QuickCountEngine engine;
        /// <summary>
        /// Serializes the connection calls made by WriteRecord, InsertOrReplaceRecord and
        /// InsertRecord; no other method takes it.
        /// </summary>
        object locker = new object();
        #endregion

        public DbMgr(QuickCountEngine e)
        {
            engine = e;
            // The database is quickcount.sqlite3 in the directory returned by the library's
            // GetLocalDirectory.
            String sPath = System.IO.Path.Combine(Valrirex.Library.Directory.GetLocalDirectory(false), "quickcount.sqlite3");
            // The true argument is sqlite-net's storeDateTimeAsTicks flag.
            m_sql = new SQLiteConnection(sPath, true);
            // The returned bool is ignored here; a failed setup shows up only as m_sql being null.
            CheckDbSetup();
        }

        #region helpers
        /// <summary>
        /// Check that the database is set up
        /// </summary>
        bool CheckDbSetup()
        {
            if (m_sql == null)
                return false;

            try
            {
                // Each table is created only when absent, so restarting the program keeps existing
                // rows. CreateTable<T> names the table after the class, which is why each string
                // matches the type that follows it.
                if (!(m_sql.DoesTableExist("tallying")))
                    m_sql.CreateTable<tallying>();

                if (!(m_sql.DoesTableExist("tlybatch")))
                    m_sql.CreateTable<tlybatch>();

                if (!(m_sql.DoesTableExist("i_locatn")))
                    m_sql.CreateTable<i_locatn>();

                if (!(m_sql.DoesTableExist("items")))
                {
                    // A newly created items table resets two LastMod keys, items_invent and
                    // items_matrix, to "0".
                    m_sql.CreateTable<items>();
                    engine.iniInternal.SetString("LastMod", "items_invent", "0");
                    engine.iniInternal.SetString("LastMod", "items_matrix", "0");
                }

                if (!(m_sql.DoesTableExist("i_mcode")))
                {
                    m_sql.CreateTable<i_mcode>();
                    engine.iniInternal.SetString("LastMod", "i_mcode", "0");
                }

                if (!(m_sql.DoesTableExist("i_items")))
                {
                    m_sql.CreateTable<i_items>();
                    engine.iniInternal.SetString("LastMod", "i_items", "0");
                }

                if (!(m_sql.DoesTableExist("deletes")))
                {
                    m_sql.CreateTable<deletes>();
                    engine.iniInternal.SetString("LastMod", "deletes_items", "0");
                    engine.iniInternal.SetString("LastMod", "deletes_i_mcode", "0");
                    engine.iniInternal.SetString("LastMod", "deletes_i_items", "0");
                    // Unlike the other keys this one is reset to an empty string rather than "0".
                    engine.iniInternal.SetString("LastMod", "deletes_firstever", "");
                }


            }
            catch (Exception e)
            {
                // Any failure stops setup at that table, so later tables are not created, and the
                // connection is closed and dropped.
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Error, "DbMgr Exception on DbCreate: " + e.Message);
                m_sql.Close();
                m_sql = null;
                return false;
            }
            return true;
        }
        #endregion

        #region Table level commands

        /// <summary>
        /// Write a single record to the specified table
        /// </summary>
        public bool WriteRecord(object ob, bool bRethrow = false)
        {
            if (m_sql == null)
                return false;

            try
            {
                lock (locker)
                {
                    // Goes through the lock so it does not overlap the other write methods. A row
                    // that conflicts on the primary key or another unique constraint is replaced
                    // instead of raising an error.
                    m_sql.InsertOrReplace(ob);
                }
            }
            catch (Exception e)
            {
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Error, "DbMgr Exception on insertorreplace: " + e.Message);
                // The error is logged before it is rethrown.
                if (bRethrow == true)
                    throw;
                return false;
            }
            return true;
        }

        /// <summary>
        /// String fields become ? parameters, and a missing value is stored as "". Numeric fields
        /// are put inline as integers. Example: fieldsStrings {"item_no"}, fieldsNums {"item_id"}
        /// gives "Insert or Replace into T (item_no,item_id) values (?,5)".
        /// </summary>
        public bool InsertOrReplaceRecord(string sTable, List<string> fieldsStrings, List<string> fieldsNums, Dictionary<string, string> rec, bool bRethrow = false)
        {
            if (m_sql == null)
                return false;

            try
            {
                StringBuilder sbFields = new StringBuilder();
                StringBuilder sbValues = new StringBuilder();
                List<object> args = new List<object>();
                bool first = true;
                foreach (string s in fieldsStrings)
                {
                    // The same first flag runs through both loops, so a comma separates the last
                    // string field from the first numeric field.
                    if (first == false)
                    {
                        sbFields.Append(",");
                        sbValues.Append(",");
                    }
                    first = false;
                    sbFields.Append(s);
                    sbValues.Append("?");
                    // A field missing from rec is bound as an empty string, not as NULL.
                    args.Add(XM2Helpers.GetString(rec, s) ?? "");
                }
                foreach (string s in fieldsNums)
                {
                    if (first == false)
                    {
                        sbFields.Append(",");
                        sbValues.Append(",");
                    }
                    first = false;
                    sbFields.Append(s);
                    // The number is written into the command text, so the args list holds only the
                    // string values.
                    sbValues.Append(XM2Helpers.GetInt32(rec, s).ToString());
                }
                // If both lists are empty the column list is "()", which SQLite rejects. The
                // exception is caught and false is returned unless bRethrow is set.
                string sqlcmd = "Insert or Replace into " + sTable + " (" + sbFields.ToString() + ") values (" + sbValues.ToString() + ")";
                lock (locker)
                {
                    // Success means exactly one row changed; a replaced row counts as one.
                    return (1 == m_sql.Execute(sqlcmd, args.ToArray()));
                }
            }
            catch (Exception)
            {
                // Unlike the other write methods, this path logs nothing.
                if (bRethrow == true)
                    throw;
                return false;
            }
        }

        /// <summary>
        /// Write a single record to the specified table
        /// </summary>
        public bool InsertRecord(object ob, bool bRethrow = false)
        {
            if (m_sql == null)
                return false;

            try
            {
                lock (locker)
                {
                    // A plain insert: a primary-key conflict throws, is logged, and gives false.
                    m_sql.Insert(ob);
                }
            }
            catch (Exception e)
            {
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Error, "DbMgr Exception on insert: " + e.Message);
                if (bRethrow == true)
                    throw;
                return false;
            }
            return true;
        }



        public List<T> GetTable<T>() where T : new()
        {
            // Returns null on failure, which callers can tell apart from an empty table's empty
            // list.
            string Query = "select * from " + (typeof(T)).Name;
            try
            {
                return (m_sql.Query<T>(Query));
            }
            catch (Exception e)
            {
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Exception, "GetTable Exception: " + e.Message);
            }

            return null;
        }


        public List<T> ExecQuery<T>(string sQuery, bool bRethrow = false, object[] args = null) where T : new()
        {
            try
            {
                // With no args the query runs unparameterized; otherwise each ? in sQuery is bound
                // in order.
                if (args == null)
                {
                    return (m_sql.Query<T>(sQuery));
                }
                else
                {
                    return (m_sql.Query<T>(sQuery, args));
                }

            }
            catch (Exception e)
            {
                // A rethrown exception leaves before the log line, so it is not logged here.
                if (bRethrow == true)
                    throw;
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Exception, "ExecQuery Exception: " + e.Message + " Query:" + sQuery);
            }
            return null;
        }


        public T ExecScalar<T>(string sQuery)
        {
            try
            {
                // On failure default(T) comes back, which for a numeric T looks the same as a real
                // zero.
                return m_sql.ExecuteScalar<T>(sQuery);
            }
            catch (Exception e)
            {
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Exception, "ExecScalar Exception: " + e.Message + " Query:" + sQuery);
            }
            return default(T);
        }

        public bool Exec(string sCmd, bool bRethrow = false, object[] args = null)
        {
            try
            {
                int count = -1;
                if (args == null)
                {
                    count = m_sql.Execute(sCmd);
                }
                else
                {
                    count = m_sql.Execute(sCmd, args);
                }
                // Execute returns the number of rows changed, so a valid UPDATE that matches no
                // row still gives false.
                return count > 0;
            }
            catch (Exception)
            {
                if (bRethrow == true)
                    throw;
                else
                    return false;
            }
        }

        #endregion



        #region Table Specific commands



        public bool CheckValidLocation(string csLocation, out string sDescrip)
        {
            sDescrip = "";
            int iLocation = -1;
            // Text that does not parse becomes -1. For example "abc" gives -1 and false, and "12"
            // goes on to the query with 12. An input of "-1" is also rejected.
            if (!int.TryParse(csLocation, out iLocation))
                iLocation = -1;
            if (iLocation == -1)
                return false;

            if (m_sql == null)
                return false;

            List<i_locatn> locatns = m_sql.Query<i_locatn>("select locat_id, descrip from i_locatn where locat_id=?", iLocation);
            // Only the first matching row's descrip is returned.
            if ((locatns.Count > 0) && (iLocation == locatns[0].locat_id))
            {
                sDescrip = locatns[0].descrip;
                return true;
            }
            return false;

        }

        /// <summary>
        /// Clear database for a tableName
        /// </summary>
        public bool ClearTable(string csTable)
        {
            if (m_sql == null)
                return false;

            try
            {
                // Runs the DELETE through ExecuteScalar and discards its result. Success means
                // only that no exception was thrown, however many rows were removed.
                m_sql.ExecuteScalar<string>(string.Format("DELETE from {0};", csTable));

                return true;

            }
            catch (Exception e)
            {
                Valrirex.Library.Logging.Log((int)Valrirex.Library.LogLevel.Error, "DbMgr Exception on clear table: " + e.Message);
            }

            return false;
        }


        #endregion
    }



    public static class SQLiteHelpers
    {
        public static bool DoesTableExist(this SQLiteConnection db, string sTable)
        {
            try
            {
                // When no table has that name, no row comes back and sResult does not match. The
                // C# comparison is case-sensitive, and any exception falls through to false.
                string sResult = db.ExecuteScalar<string>("SELECT name FROM sqlite_master WHERE type='table' AND name=?;", sTable);
                if (sTable == sResult)
                    return true;
            }
            catch
            { }
            return false;
        }
    }
}
