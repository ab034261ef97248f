/*
 * Builds and runs statements against the FormConf table, holding one row's fields as name-to-text
 * values. A caller picks a statement with select, update or append, may then add where, and
 * afterwards reads first_rows or isexist, or calls submit. first_rows copies each column of the
 * matched row into the values, and submit writes the values as parameters, leaving out any names
 * given to remove. Each statement call clears the earlier condition, so where must come after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace DataBaseHelper
{
    /// <summary>
    /// 表FormConf的一行
    /// 字段值用keyvalue设置，select/update/append加where条件后执行
    /// </summary>
    public class SoftConfig
    {
        /// <summary>
        /// Column name to text value; it starts with myid 1, and submit writes every name in it
        /// unless that name was removed.
        /// </summary>
        private Dictionary<string, string> values = new Dictionary<string, string>();
        /// <summary>
        /// Names left out by submit; the list stays in force until the next remove replaces it.
        /// </summary>
        private List<string> removed = new List<string>();
        private string statement;
        private string condition;

        public SoftConfig()
        {
            // This install keeps its settings in one row.
            values["myid"] = "1";
        }

        public string this[string name]
        {
            get
            {
                string value;
                // An unknown name gives null rather than throwing.
                return values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                values[name] = value;
            }
        }

        /// <summary>
        /// 设置字段的值
        /// </summary>
        public void keyvalue(string name, object value)
        {
            // Convert.ToString turns null into an empty string and formats numbers in the current
            // culture, so 1.5 may be stored as 1,5.
            values[name] = Convert.ToString(value);
        }

        /// <summary>
        /// 下一条语句不写入的字段，空数组则全部写入
        /// </summary>
        public void remove(string[] names)
        {
            removed = new List<string>(names);
        }

        public SoftConfig select()
        {
            return statement_of("select");
        }

        public SoftConfig update()
        {
            return statement_of("update");
        }

        public SoftConfig append()
        {
            return statement_of("append");
        }

        private SoftConfig statement_of(string name)
        {
            statement = name;
            condition = null;
            return this;
        }

        public SoftConfig where(string sql)
        {
            condition = sql;
            return this;
        }

        private string wheresql()
        {
            // With no where call, the statement covers every row of the table, and first_rows then
            // takes the first one.
            return condition == null ? "" : " WHERE " + condition;
        }

        /// <summary>
        /// 有符合条件的行时读入该行的值并返回true
        /// </summary>
        public bool first_rows
        {
            get
            {
                // Before the first start has created the database there is no row to read.
                if (!File.Exists(DataBase.dbfile))
                {
                    return false;
                }
                using (SqliteConnection conn = DataBase.open())
                using (SqliteCommand cmd = new SqliteCommand("SELECT * FROM FormConf" + wheresql() + " LIMIT 1", conn))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (!reader.Read())
                    {
                        return false;
                    }
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Each column overwrites the value of the same name, myid included; a
                        // database null becomes an empty string.
                        values[reader.GetName(i)] = Convert.ToString(reader.GetValue(i));
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// 是否有符合条件的行
        /// </summary>
        public bool isexist()
        {
            using (SqliteConnection conn = DataBase.open())
            using (SqliteCommand cmd = new SqliteCommand("SELECT COUNT(*) FROM FormConf" + wheresql(), conn))
            {
                return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// 执行update或append
        /// </summary>
        public void submit()
        {
            List<string> names = new List<string>();
            foreach (string name in values.Keys)
            {
                if (!removed.Contains(name))
                {
                    names.Add(name);
                }
            }
            string sql;
            if (statement == "update")
            {
                // For example, values myid and fontsize with myid removed give UPDATE FormConf SET
                // fontsize=@fontsize, followed by the where clause.
                sql = "UPDATE FormConf SET " + string.Join(", ", names.ConvertAll(name => name + "=@" + name)) + wheresql();
            }
            else
            {
                // Any statement other than update, append included, becomes an INSERT of the same
                // names. Inserting a second row with myid 1 conflicts with the primary key.
                sql = "INSERT INTO FormConf (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", names.ConvertAll(name => "@" + name)) + ")";
            }
            using (SqliteConnection conn = DataBase.open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                foreach (string name in names)
                {
                    // Values are bound as parameters, so text containing quotes is stored as it
                    // is.
                    cmd.Parameters.AddWithValue("@" + name, values[name]);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
