/*
 * Keeps the settings database as a SQLite file beside the program. open returns a new opened
 * connection, and createDataBase makes sure the FormConf table exists, with every column stored as
 * text except the integer key.
 */
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace DataBaseHelper
{
    /// <summary>
    /// 程序目录下的SQLite数据库
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// 数据库文件
        /// </summary>
        public static string dbfile = Path.Combine(Application.StartupPath, "FullRead.db");

        /// <summary>
        /// 打开数据库连接
        /// </summary>
        public static SqliteConnection open()
        {
            // Each call makes a new connection, and the caller owns it and disposes it.
            SqliteConnection conn = new SqliteConnection("Data Source=" + dbfile);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 创建数据库文件与窗体配置表FormConf
        /// </summary>
        public void createDataBase()
        {
            using (SqliteConnection conn = open())
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                // IF NOT EXISTS lets this run at every start without failing or clearing saved
                // rows.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS FormConf (myid INTEGER PRIMARY KEY, loopread TEXT, fontsize TEXT, fontfamily TEXT, fontstyle TEXT, forecolor TEXT, backcolor TEXT, lineheight TEXT, sidebar TEXT, autoupdate TEXT)";
                cmd.ExecuteNonQuery();
            }
        }
    }
}
