/*
 * Drives reading aloud through the main form. Listen chains onto the player's onplay and onstop
 * delegates, recording the selected text as each row starts and noting when reading stops, and
 * ReadToEnd clicks a handler and waits for that stop. The tests cover tidying into rows, refusal
 * of empty text, service errors, pause, resume, stop and volume, looping, reading a selection or
 * from the cursor, each voice, and export to one mp3.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FullRead.Tts;
using Microsoft.DirectX.AudioVideoPlayback;
using NLayer;
using Xunit;

namespace FullRead.Tests
{
    public class ReadTest
    {
        MainForm form;
        // The text the window selects each time a row starts playing.
        List<string> rows = new List<string>();
        bool stopped;

        Player player { get { return Ui.Get<Player>(form, "player"); } }

        void Listen()
        {
            // The old delegates are kept and called first inside the new ones, so the form's own
            // handling still runs before the test records anything.
            Player.EventDelegate onplay = player.onplay, onstop = player.onstop;
            player.onplay = delegate { onplay(); rows.Add(form.txtarticle.SelectedText); };
            player.onstop = delegate { onstop(); stopped = true; };
        }

        void ReadToEnd(string handler = "playbtn_Click")
        {
            Listen();
            Ui.Click(form, handler);
            Assert.True(Ui.WaitFor(() => stopped), "reading never ended");
            Assert.True(Ui.Get<Control>(form, "btnplay").Visible);
        }

        [Fact]
        public void ReadAloudTidiesTheTextAndPlaysEachRowInOrder()
        {
            Ui.Run(started =>
            {
                form = started;
                form.txtarticle.Text = "第一句话。第二  句话！\n\n\n  Third sentence. Fourth";
                ReadToEnd();
                // Tidying drops the spaces inside Chinese text, collapses the blank lines and
                // trims indentation but keeps the space between English words; rows split after 。,
                // ！ and ., so Fourth, with no end mark, is a row of its own.
                Assert.Equal("第一句话。第二句话！\nThird sentence. Fourth", form.txtarticle.Text);
                Assert.Equal(new[] { "第一句话。", "第二句话！", "Third sentence.", "Fourth", "" }, rows);
                // The reading statement is the last row; every row has its own mp3.
                Assert.Equal(5, Directory.GetFiles(Path.Combine(Application.StartupPath, "mp3"), "*.mp3").Length);
            });
        }

        [Fact]
        public void EmptyTextIsRefusedAndNothingPlays()
        {
            Ui.Run(started =>
            {
                form = started;
                form.txtarticle.Text = "";
                Listen();
                // WaitFor with a condition that never holds only waits out its limit of 3, giving
                // a dialog or late playback time to appear.
                List<string> texts = Ui.Answer(() => { Ui.Click(form, "playbtn_Click"); Ui.WaitFor(() => false, 3); });
                Assert.Contains("请输入或导入需要朗读的内容！", texts);
                Assert.Empty(rows);
                Assert.False(player.Playing);
            });
        }

        [Fact]
        public void ServiceErrorIsShownAndNothingPlays()
        {
            Ui.Run(started =>
            {
                form = started;
                // The Microsoft voice refuses an appid its translator page did not issue.
                Ui.Get<TtsBase>(form, "tts").subjoin("not-issued");
                form.txtarticle.Text = "你好。";
                Listen();
                List<string> texts = Ui.Answer(() => { Ui.Click(form, "playbtn_Click"); Ui.WaitFor(() => false, 3); });
                // A shown message containing 400 is taken as the service's refusal.
                Assert.Contains(texts, t => t != null && t.Contains("400"));
                Assert.Empty(rows);
            });
        }

        [Fact]
        public void PauseResumeStopVolumeAndTheControlMenu()
        {
            Ui.Run(started =>
            {
                form = started;
                form.txtarticle.Text = "一二三四五六七八九十。十九八七六五四三二一。";
                Listen();
                Ui.Click(form, "playbtn_Click");
                Assert.True(Ui.WaitFor(() => rows.Count == 1 && player.Playing));
                Ui.Click(form, "menucontrol_DropDownOpened");
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "menupause").Enabled);

                Ui.Click(form, "pausebtn_Click");
                Assert.False(player.Playing);
                Ui.Click(form, "menucontrol_DropDownOpened");
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "menustop").Enabled);
                Audio audio = Ui.Get<Audio>(player, "audio");
                // The position read while paused must not move over the next wait, which shows the
                // playback clock is halted.
                double position = audio.CurrentPosition;
                Ui.WaitFor(() => false, 1);
                Assert.Equal(position, audio.CurrentPosition);

                Ui.Get<TrackBar>(form, "volumeBar").Value = -4000;
                // The volume bar value is expected to reach the audio unchanged: -4000 within the
                // -10000 to 0 range.
                Assert.Equal(-4000, audio.Volume);

                Ui.Click(form, "playbtn_Click");
                Assert.True(player.Playing);
                // Resuming must reuse the same Audio rather than load the row again, and stop must
                // end reading with only the first row played.
                Assert.Same(audio, Ui.Get<Audio>(player, "audio"));
                Ui.Click(form, "stopbtn_Click");
                Assert.True(Ui.WaitFor(() => stopped));
                Assert.False(player.Playing);
                Assert.Single(rows);
            });
        }

        [Fact]
        public void LoopReplaysFromTheTop()
        {
            Ui.Run(started =>
            {
                form = started;
                // Loop is turned on before play, so after 循环。 and the statement row the text
                // starts over; the final stop keeps the loop from outliving the test.
                Ui.Click(form, "menuloop_Click");
                form.txtarticle.Text = "循环。";
                Listen();
                Ui.Click(form, "playbtn_Click");
                Assert.True(Ui.WaitFor(() => rows.Count >= 3), "no second pass");
                Assert.Equal(new[] { "循环。", "", "循环。" }, rows.GetRange(0, 3));
                Ui.Click(form, "stopbtn_Click");
            });
        }

        [Fact]
        public void ReadTheSelectionAndFromTheCursor()
        {
            Ui.Run(started =>
            {
                form = started;
                form.txtarticle.Text = "甲句。乙句。丙句。";
                form.txtarticle.Select(0, 3);
                ReadToEnd("readselected_Click");
                // The selection, then the reading statement; the rest of the text stays.
                Assert.Equal(2, rows.Count);
                Assert.Equal("甲句。", rows[0]);
                // Reading a selection leaves the text as it was, with no tidying.
                Assert.Equal("甲句。乙句。丙句。", form.txtarticle.Text);

                rows.Clear();
                stopped = false;
                // Index 6 sits just before 丙, so reading from the cursor starts with 丙句。; the
                // MouseDown handler is called first, with null args, as the form's click alone is
                // not expected to take the cursor.
                form.txtarticle.Select(6, 0);
                Ui.Call(form, "txtarticle_MouseDown", form.txtarticle, null);
                Ui.Click(form, "readstartpiont_Click");
                Assert.True(Ui.WaitFor(() => stopped));
                Assert.Equal("丙句。", rows[0]);
                Assert.Equal("甲句。乙句。丙句。", form.txtarticle.Text);
            });
        }

        /// <summary>
        /// Each voice name must pick the named TtsBase subclass and bind the language list to its
        /// keylist; the last voice has no plain English, so it uses 美式英语.
        /// </summary>
        [Theory]
        [InlineData("女声1", "TtsMicrosoft", "英语")]
        [InlineData("女声2", "TtsGoogle", "英语")]
        [InlineData("女声3", "TtsYouDao", "英语")]
        [InlineData("女声4", "TtsLinguatec", "美式英语")]
        public void EachVoiceReadsInALanguageOfItsList(string voice, string engine, string language)
        {
            Ui.Run(started =>
            {
                form = started;
                ComboBox langlist = Ui.Get<ComboBox>(form, "langlist");
                Ui.Get<ComboBox>(form, "ccbreader").Text = voice;
                TtsBase tts = Ui.Get<TtsBase>(form, "tts");
                Assert.Equal(engine, tts.GetType().Name);
                Assert.Same(tts.keylist, langlist.DataSource);
                langlist.Text = language;
                form.txtarticle.Text = "Hello there.";
                ReadToEnd();
                Assert.Equal("Hello there.", rows[0]);
            });
        }

        [Fact]
        public void ExportJoinsTheRowsIntoOneMp3()
        {
            Ui.Run(started =>
            {
                form = started;
                string file = Path.Combine(Path.GetTempPath(), "fullread-export.mp3");
                File.Delete(file);
                form.txtarticle.Text = "导出第一句。导出第二句。";
                ToolStripStatusLabel readstate = Ui.Get<ToolStripStatusLabel>(form, "readstate");
                // The dialog gets the export path, and the wait runs until the status label
                // reports the export finished.
                Ui.Answer(() => { Ui.Click(form, "exportbtn_Click"); Ui.WaitFor(() => readstate.Text == "导出MP3完毕"); }, file);
                Assert.Equal("导出MP3完毕", readstate.Text);
                double sum = 0;
                foreach (string row in Directory.GetFiles(Path.Combine(Application.StartupPath, "mp3"), "*.mp3"))
                {
                    sum += new MpegFile(row).Duration.TotalSeconds;
                }
                // The exported length must equal the summed lengths of the row mp3 files to one
                // decimal place, which shows every row was joined.
                Assert.Equal(sum, new MpegFile(file).Duration.TotalSeconds, 1);
            });
        }
    }
}
