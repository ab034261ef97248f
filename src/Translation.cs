/*
 * A small form that sends the typed text to an online translation service and shows the result.
 * The target language list and its codes come from TtsGoogle's keylist and langdict, and the
 * service detects the source language itself.
 */
using System;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using FullRead.Tts;

namespace FullRead
{
    /// <summary>
    /// 翻译窗体
    /// 把原文交给翻译服务，显示译文
    /// </summary>
    public class Translation : Form
    {
        public TextBox txtorigin;
        private TextBox txtresult;
        private ComboBox langlist;
        private Button btntranslate;
        private TtsBase languages = new TtsGoogle();

        public Translation()
        {
            InitializeComponent();
            this.langlist.DataSource = this.languages.keylist;
        }

        private void InitializeComponent()
        {
            this.txtorigin = new TextBox();
            this.txtresult = new TextBox();
            this.langlist = new ComboBox();
            this.btntranslate = new Button();
            this.SuspendLayout();
            this.txtorigin.Location = new System.Drawing.Point(10, 10);
            this.txtorigin.Multiline = true;
            this.txtorigin.ScrollBars = ScrollBars.Vertical;
            this.txtorigin.Size = new System.Drawing.Size(580, 200);
            this.langlist.DropDownStyle = ComboBoxStyle.DropDownList;
            this.langlist.Location = new System.Drawing.Point(10, 220);
            this.langlist.Size = new System.Drawing.Size(120, 20);
            this.btntranslate.Location = new System.Drawing.Point(140, 219);
            this.btntranslate.Size = new System.Drawing.Size(75, 23);
            this.btntranslate.Text = "翻译";
            this.btntranslate.Click += new EventHandler(this.btntranslate_Click);
            this.txtresult.Location = new System.Drawing.Point(10, 250);
            this.txtresult.Multiline = true;
            this.txtresult.ReadOnly = true;
            this.txtresult.ScrollBars = ScrollBars.Vertical;
            this.txtresult.Size = new System.Drawing.Size(580, 200);
            this.ClientSize = new System.Drawing.Size(600, 460);
            this.Controls.Add(this.txtorigin);
            this.Controls.Add(this.langlist);
            this.Controls.Add(this.btntranslate);
            this.Controls.Add(this.txtresult);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Translation";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "翻译";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btntranslate_Click(object sender, EventArgs e)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Encoding = Encoding.UTF8;
                // The text is URL-encoded as UTF-8 so every character survives the query string. A
                // language name missing from langdict throws and ends in the message box.
                string json = webClient.DownloadString("http://translate.google.cn/translate_a/single?client=gtx&sl=auto&tl=" + this.languages.langdict[this.langlist.Text] + "&dt=t&q=" + HttpUtility.UrlEncode(this.txtorigin.Text, Encoding.UTF8));
                // The first element holds one [translated, original, ...] entry for each sentence.
                StringBuilder result = new StringBuilder();
                foreach (object sentence in (object[])((object[])new JavaScriptSerializer().DeserializeObject(json))[0])
                {
                    // Appending the translated part of each entry rebuilds the whole text in
                    // order.
                    result.Append(((object[])sentence)[0]);
                }
                this.txtresult.Text = result.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("翻译出错：" + ex.Message);
            }
        }
    }
}
