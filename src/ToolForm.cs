/*
 * Shows a page in a docked browser on the right panel, and setUrl loads a second address into a
 * new browser on the left panel. The Load handler creates the LoadForm with this form as owner.
 * That wait window shows the caller's tips while the left browser navigates and is closed when a
 * document completes. Shown centres the window on its owner or on the working area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace FullRead
{
    public partial class ToolForm : Form
    {
        private Form _form;
        public LoadForm loadform;
        public ToolForm()
        {
            InitializeComponent();
        }
        public ToolForm(Form form)
        {
            InitializeComponent();
            _form = form;
        }
        private void ToolForm_Load(object sender, EventArgs e)
        {
            loadform = new LoadForm(this); 
        }

        private void toolBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {                        
            loadform.Show();
        }

        private void toolBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {                        
            // This close reaches LoadForm_FormClosing, which hides the window and keeps it for the
            // next navigation.
            loadform.Close();
        }
        /// <summary>
        /// 设置工具窗体的Url属性
        /// </summary>
        /// <param name="url"></param>
        public void setUrl(string url, string tips)
        {           
            // Show must come first, because it raises Load, which creates loadform before its
            // label is set.
            this.Show();
            loadform.loadlabel.Text = tips;
            //URL地址，可能是在线地址，也可能本地离线页面地址。
            WebBrowser toolBrowser = new WebBrowser();
            toolBrowser.Dock = DockStyle.Fill;            
            toolBrowser.IsWebBrowserContextMenuEnabled = false;
            toolBrowser.ScriptErrorsSuppressed = true;
            toolBrowser.Navigating += new WebBrowserNavigatingEventHandler(toolBrowser_Navigating);
            toolBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(toolBrowser_DocumentCompleted);
            // Each call creates another browser and docks it in Panel1. The handlers are attached
            // before Navigate, so the first navigation already shows the wait window.
            toolBrowser.Parent = splitContainer1.Panel1;
            toolBrowser.Navigate(url);            
        }

        private void ToolForm_Shown(object sender, EventArgs e)
        {
            // Without an owner form, the window is centred on the working area. E.g. a 1920x1040
            // area at (0,40) and a 1000x700 window give (960,560) minus (500,350), so (460,210).
            Point point = new Point(Screen.FromRectangle(this.Bounds).WorkingArea.Size);            
            point.X = point.X / 2;
            point.Y = point.Y / 2;
            point.Offset(Screen.FromRectangle(this.Bounds).WorkingArea.Location);
            if (_form != null)
            {
                // With an owner, the owner's centre replaces the screen point: an owner at
                // (100,50) sized 1200x800 gives (700,450).
                point = new Point(_form.Location.X + _form.Width / 2, _form.Location.Y + _form.Height / 2);
            }
            point.X = point.X - this.Width / 2;
            point.Y = point.Y - this.Height / 2;            
            this.Location = point;
            this.Focus();
        }
    }
}
