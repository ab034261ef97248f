/*
 * Each test starts the main window through Ui.Run and works it only through the form's own
 * handlers. The first test changes font, colors and two menu options, then checks that the
 * database holds one settings row. A second Run with firstStart false keeps that database, so the
 * restarted window must show the same settings. The second test uses a fresh database, where no
 * content has been clicked, and checks that two buttons refuse, uncheck themselves and show a task
 * message.
 */
using System.Drawing;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace FullRead.Tests
{
    public class SettingsTest
    {
        [Fact]
        public void SettingsAreSavedInOneRowAndComeBackAtTheNextStart()
        {
            Font font = null;
            Ui.Run(form =>
            {
                form.txtarticle.Font = new Font(FontFamily.GenericSerif, 14.5f, FontStyle.Bold | FontStyle.Italic);
                form.txtarticle.Text = "行距";
                // Whatever font the handler leaves, after Answer presses OK on any dialog it
                // opens, becomes the expected value for the restart.
                Ui.Answer(() => Ui.Click(form, "btnsetting_Click"));
                font = form.txtarticle.Font;
                Assert.Equal("行距", form.txtarticle.Text);
                ColorDialog color = Ui.Get<ColorDialog>(form, "dialogColor");
                // The color is set before the click, so the dialog that Answer confirms returns
                // this color.
                color.Color = Color.FromArgb(10, 20, 30);
                Ui.Answer(() => Ui.Click(form, "menuyanse_Click"));
                color.Color = Color.FromArgb(250, 240, 200);
                Ui.Answer(() => Ui.Click(form, "memubeijingyanse_Click"));
                Ui.Click(form, "menuloop_Click");
                Ui.Click(form, "menuautoupdate_Click");
                using (SqliteConnection conn = DataBaseHelper.DataBase.open())
                {
                    // Every save above must update the same row rather than add one. SQLite
                    // returns COUNT(*) as a 64-bit integer, hence 1L.
                    Assert.Equal(1L, new SqliteCommand("SELECT COUNT(*) FROM FormConf", conn).ExecuteScalar());
                }
            });
            Ui.Run(form =>
            {
                Assert.Equal(font.Name, form.txtarticle.Font.Name);
                Assert.Equal(font.Size, form.txtarticle.Font.Size);
                // This confirms that the settings handler kept bold and italic, so the next line
                // really tests the style.
                Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
                Assert.Equal(font.Style, form.txtarticle.Font.Style);
                Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), form.txtarticle.ForeColor.ToArgb());
                Assert.Equal(Color.FromArgb(250, 240, 200).ToArgb(), form.txtarticle.BackColor.ToArgb());
                Assert.True(form.menuloop.Checked);
                Assert.False(form.menuautoupdate.Checked);
            }, false);
        }

        [Fact]
        public void SidebarAndStatementStayUntilEnoughNoteLinksWereClicked()
        {
            Ui.Run(form =>
            {
                // This is a single left click at 0,0, as the button's MouseUp would receive.
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                // The button is checked first, as the user's click would check it, so the handler
                // has something to undo.
                form.btnsidebar.Checked = true;
                // A fresh database has no clicked contents, so five distinct ones are still
                // missing.
                Assert.Contains("请做任务：使用此功能需要您至少点击5个不相同的内容！", Ui.Answer(() => Ui.Call(form, "btnsidebar_MouseUp", form.btnsidebar, click)));
                Assert.False(form.btnsidebar.Checked);
                // The refusal must leave the second panel open.
                Assert.False(form.SplitContainerBody.Panel2Collapsed);
                CheckBox attach = Ui.Get<CheckBox>(form, "btncancelattach");
                attach.Checked = true;
                Assert.Contains("请做任务：使用此功能需要您至少点击2个不相同的内容！", Ui.Answer(() => Ui.Call(form, "btncancelattach_MouseUp", attach, click)));
                Assert.False(attach.Checked);
            });
        }
    }
}
