/*
 * Checks the lookup commands: dictionary, word dictionary and search either ask for a selection or
 * open the tool window's browser on a page for it, shopping opens its window again after it was
 * closed, feedback and links in the text go to the system browser, and the translation window
 * fills its result. Page waits for a browser to finish loading and returns its address and markup.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace FullRead.Tests
{
    public class LookupTest
    {
        const string Text = "中文字词的查询与搜索功能测试一二三四五六七八九十";

        /// <summary>The address and the page that the tool window's browser has loaded.</summary>
        static string Page(Form tool)
        {
            Control.ControlCollection browsers = Ui.Get<SplitContainer>(tool, "splitContainer1").Panel1.Controls;
            // The last control in Panel1 is taken as the browser in use.
            WebBrowser browser = (WebBrowser)browsers[browsers.Count - 1];
            Assert.True(Ui.WaitFor(() => browser.ReadyState == WebBrowserReadyState.Complete && browser.DocumentText.Length > 0));
            // Address and markup are joined by a space so one Contains call can match either the
            // site or the queried text.
            return browser.Url + " " + browser.DocumentText;
        }

        /// <summary>
        /// length is how many leading characters of Text each site must show just before a tag: the
        /// first 1, 2 or 20 of its 24.
        /// </summary>
        [Theory]
        [InlineData("btndictionary_Click", "www.zdic.net", 1)]
        [InlineData("btncidian_Click", "dict.cn", 2)]
        [InlineData("btnsearcher_Click", "www.aihuaci.com", 20)]
        public void LookupOpensTheSitesPageForTheSelectionOrAsksForOne(string handler, string site, int length)
        {
            Ui.Run(form =>
            {
                form.txtarticle.Text = Text;
                form.txtarticle.Select(0, 0);
                // With no selection the handler only shows a prompt and opens no tool window.
                Assert.Contains("请选择文本", Ui.Answer(() => Ui.Click(form, handler)));
                Assert.Null(Ui.Get<ToolForm>(form, "toolForm"));

                form.txtarticle.SelectAll();
                Ui.Click(form, handler);
                string page = Page(Ui.Get<ToolForm>(form, "toolForm"));
                Assert.Contains(site, page);
                Assert.Contains(Text.Substring(0, length) + "<", page);
            });
        }

        [Fact]
        public void ShoppingSearchesTheSelectionAndOpensAgainAfterItsWindowWasClosed()
        {
            Ui.Run(form =>
            {
                form.txtarticle.Text = "手机壳";
                form.txtarticle.SelectAll();
                Ui.Click(form, "btnshoping_Click");
                ToolForm shop = Ui.Get<ToolForm>(form, "browserForm");
                Assert.Contains("手机壳", Page(shop));
                // After closing, a click with nothing selected must give a visible window on the
                // shop's start page.
                shop.Close();

                form.txtarticle.Select(0, 0);
                Ui.Click(form, "btnshoping_Click");
                shop = Ui.Get<ToolForm>(form, "browserForm");
                Assert.True(shop.Visible);
                Assert.Contains("zentevio.gouwuke.com", Page(shop));
            });
        }

        [Fact]
        public void FeedbackAndLinksInTheTextOpenInTheSystemsBrowser()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fullread-browser");
            string opened = Path.Combine(dir, "opened");
            Directory.CreateDirectory(dir);
            File.Delete(opened);
            // A script named xdg-open, put first on PATH, writes its arguments to a file, so the
            // test reads which address was handed to the system browser without starting one.
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + ":" + Environment.GetEnvironmentVariable("PATH"));
            Ui.Run(form =>
            {
                Ui.Click(form, "menujianyibug_Click");
                Assert.True(Ui.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0));
                Assert.Equal("http://www.reader-vendor.example/feedback/edit.aspx\n", File.ReadAllText(opened));
                File.Delete(opened);
                Ui.Call(form, "txtarticle_LinkClicked", form.txtarticle, new LinkClickedEventArgs("http://www.example.test/a"));
                Assert.True(Ui.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Length > 0));
                Assert.Equal("http://www.example.test/a\n", File.ReadAllText(opened));
            });
        }

        [Fact]
        public void TranslationWindowTranslatesTheText()
        {
            Ui.Run(form =>
            {
                form.txtarticle.Text = "今天天气很好。";
                Ui.Click(form, "menufanyi_Click");
                Translation translation = null;
                // The last open Translation form is taken as the one the menu just opened.
                foreach (Form open in Application.OpenForms) translation = open as Translation ?? translation;
                Assert.Equal("今天天气很好。", translation.txtorigin.Text);
                Ui.Get<ComboBox>(translation, "langlist").Text = "英语";
                Ui.Get<Button>(translation, "btntranslate").PerformClick();
                // The expected result is the text with the language code in brackets before it.
                Assert.Equal("[en] 今天天气很好。", Ui.Get<TextBox>(translation, "txtresult").Text);
            });
        }
    }
}
