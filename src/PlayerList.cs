/*
 * Splits the article into rows small enough for the speech service, records each row's position in
 * the text box, and fetches each row's audio into a cache folder. createPlayerList_Action
 * publishes the rows and then downloads them on a worker thread, while its own thread pumps window
 * messages and reports progress. Meanwhile Player reads the rows through row, and once finished is
 * set it stops at the first row still missing. The list object itself is the lock shared by these
 * threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FullRead.Tts;

namespace FullRead
{
    /// <summary>
    /// 播放列表
    /// 把文本分成语音服务能合成的行，下载每行的音频，导出为一个MP3
    /// </summary>
    public class PlayerList
    {
        public delegate void EventDelegate();

        /// <summary>
        /// 一行文本在文本框中的位置与它的音频文件
        /// </summary>
        public class Row
        {
            /// <summary>
            /// Character offset of the trimmed text within the whole text box, counted from
            /// startpoint.
            /// </summary>
            public int start;
            public int length;
            public string text;
            public string file;
        }

        // A row is cut at a sentence end, or at this many characters.
        private const int maxrow = 100;
        private const string sentenceend = "。！？；!?;";

        public EventDelegate oncreateprogress;
        public EventDelegate oncreatecomplete;
        public EventDelegate ondownprogress;
        public EventDelegate ondowncomplete;
        public EventDelegate onexport;
        public EventDelegate onexportcomplete;

        public string article;
        public int startpoint;
        public int length;
        public TtsBase tts;
        public string mp3dir;
        public string reader;
        public long totalrows;
        public int totalpage;
        public int curpage;
        public int play_count;
        public int down_count;
        public int export_count;

        private List<Row> rows = new List<Row>();
        // True once every row of the current list has its audio file, or its download failed.
        private bool finished = false;

        /// <summary>
        /// 清空列表，等待新建的列表
        /// </summary>
        public void reset()
        {
            lock (this)
            {
                rows = new List<Row>();
                finished = false;
            }
        }

        /// <summary>
        /// 第index行，音频未下载时返回null；列表已结束且没有该行时finished为true
        /// </summary>
        public Row row(int index, out bool end)
        {
            lock (this)
            {
                // A row whose download failed keeps a null file, so once the list is finished the
                // player ends at that row instead of skipping it.
                end = finished && (index >= rows.Count || rows[index].file == null);
                return index < rows.Count ? rows[index] : null;
            }
        }

        /// <summary>
        /// 把article分成行，再下载每行的音频
        /// </summary>
        public void createPlayerList_Action()
        {
            List<Row> list = new List<Row>();
            string[] pages = article.Split('\n');
            totalpage = pages.Length;
            int offset = 0;
            for (curpage = 1; curpage <= pages.Length; curpage++)
            {
                split(pages[curpage - 1], startpoint + offset, list);
                // The +1 accounts for the \n removed by Split. For example, article "ab\ncd" with
                // startpoint 10 puts the second page at 13.
                offset += pages[curpage - 1].Length + 1;
                if (oncreateprogress != null)
                {
                    oncreateprogress();
                }
            }
            lock (this)
            {
                rows = list;
                // Publishing the new list makes any older downloader stop after its current row,
                // and lets a waiting Player begin.
                finished = false;
            }
            totalrows = list.Count;
            down_count = 0;
            if (oncreatecomplete != null)
            {
                oncreatecomplete();
            }
            // The rows are fetched on their own thread; this thread keeps the window responsive
            // and reports the progress until all are there.
            Exception error = null;
            Thread downloader = new Thread(delegate ()
            {
                try
                {
                    foreach (Row r in list)
                    {
                        download(r);
                        lock (this)
                        {
                            if (rows != list)
                            {
                                // A newer list replaced this one.
                                return;
                            }
                            down_count++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    lock (this)
                    {
                        // Marks the end only for the current list, and also after an exception, so
                        // the player is not left waiting.
                        finished = finished || rows == list;
                    }
                }
            });
            downloader.IsBackground = true;
            downloader.Start();
            int reported = 0;
            // Keeps looping until the thread has ended and the last count has been reported, so no
            // progress event is lost; DoEvents lets the window repaint and take input between
            // checks.
            while (downloader.IsAlive || reported != down_count)
            {
                if (reported != down_count)
                {
                    reported = down_count;
                    if (ondownprogress != null)
                    {
                        ondownprogress();
                    }
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            if (error != null)
            {
                throw error;
            }
            if (rows == list && ondowncomplete != null)
            {
                ondowncomplete();
            }
        }

        private void split(string page, int start, List<Row> list)
        {
            int begin = 0;
            for (int i = 0; i < page.Length; i++)
            {
                // A row ends after a character from sentenceend, after a period followed by
                // whitespace or the page end, or when it reaches 100 characters. For example,
                // "你好。世界" gives "你好。" and "世界".
                if (sentenceend.IndexOf(page[i]) >= 0 || (page[i] == '.' && (i + 1 == page.Length || char.IsWhiteSpace(page[i + 1]))) || i + 1 - begin >= maxrow)
                {
                    addrow(page, begin, i + 1, start, list);
                    begin = i + 1;
                }
            }
            addrow(page, begin, page.Length, start, list);
        }

        private void addrow(string page, int begin, int end, int start, List<Row> list)
        {
            string text = page.Substring(begin, end - begin);
            string trimmed = text.Trim();
            if (trimmed.Length > 0)
            {
                // The start skips leading whitespace: " hi." cut at begin 0 of a page starting at
                // 10 gives start 11 and length 3.
                list.Add(new Row { start = start + begin + text.IndexOf(trimmed), length = trimmed.Length, text = trimmed });
            }
        }

        /// <summary>
        /// 下载一行的音频，已下载过的直接使用
        /// </summary>
        private void download(Row r)
        {
            // The cache name hashes voice, language and text. So the same sentence read in another
            // voice or language gets its own file, and a repeated one is not fetched again.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(reader + "|" + tts.lang + "|" + r.text));
            // mp3dir is joined by plain concatenation, so it needs its trailing separator.
            string file = mp3dir + BitConverter.ToString(hash).Replace("-", "") + ".mp3";
            if (!File.Exists(file))
            {
                tts.matter = r.text;
                // Downloading under a .part name keeps an interrupted download from being taken
                // for a cached file by the File.Exists check.
                string tmp = file + ".part";
                new WebClient().DownloadFile(tts.url(), tmp);
                File.Move(tmp, file);
            }
            lock (this)
            {
                r.file = file;
            }
        }

        /// <summary>
        /// 把各行的音频按顺序合成一个MP3文件
        /// </summary>
        public void export_Action(string file)
        {
            List<Row> list;
            lock (this)
            {
                // Every row needs its file here, so this runs once the downloads are complete.
                list = rows;
            }
            export_count = 0;
            using (FileStream output = File.Create(file))
            {
                foreach (Row r in list)
                {
                    byte[] data = File.ReadAllBytes(r.file);
                    output.Write(data, 0, data.Length);
                    export_count++;
                    if (onexport != null)
                    {
                        onexport();
                    }
                }
            }
            if (onexportcomplete != null)
            {
                onexportcomplete();
            }
        }
    }
}
