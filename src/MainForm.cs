/*
 * Hosts the main reading window: text typed or imported into txtarticle is cleaned, turned into an
 * audio play list by PlayerList through the selected TtsBase, and played by Player. Startup can
 * first download an upgrade executable, then loads a translator page in a hidden browser and pulls
 * the T2S.Init token from it into appid. Only once that token arrives are the play, pause and stop
 * buttons enabled and the right-click menu built. PlayerList and Player report back through
 * delegate fields wired in MainForm_Load, and those callbacks update controls directly. Lookup
 * commands URL-encode a prefix of the selection into selectText and open it in a ToolForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Xml;
using FullRead.Library;
using FullRead.Tts;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security;
using System.Drawing.Imaging;

namespace FullRead
{
	/// <summary>
	/// Shared state across the handlers lives in tts, player, playerlist, appid and notelink, so
	/// the order in which handlers run matters.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Parameterless callback type used with Invoke and BeginInvoke to run methods such as
		/// getMicroSoftAppID and createPlayerList.
		/// </summary>
		private delegate void EventDelegate();

		/// <summary>
		/// Type of the message field, which MainForm_Load points at CustomMessageBox; calling
		/// message before Load has run would throw a NullReferenceException.
		/// </summary>
		private delegate void MessageEventDelegate(string msg);

		private IContainer components = null;

		/// <summary>
		/// Stays null until microsoftappid_DocumentCompleted fills it, and becomes an empty string
		/// when the page holds no T2S.Init call.
		/// </summary>
		private string appid = null;

		/// <summary>
		/// Keeps its trailing backslash, which code given this path relies on. Its absence also
		/// marks a first run in microsoftappid_DocumentCompleted.
		/// </summary>
		private string mp3dir = Application.StartupPath + "\\mp3\\";

		private string imgdir = Application.StartupPath + "\\img\\";

		private PlayerList playerlist = new PlayerList();

		private Player player = new Player();

		/// <summary>
		/// Set first thing in MainForm_Load because the note and info requests send it as the key
		/// parameter.
		/// </summary>
		public string hardwareid = null;

		/// <summary>
		/// Multiplier on the whole-point font size when btnsetting_Click applies spacing.
		/// </summary>
		public int lineheight = 30;

		private string upgradefile = Application.StartupPath + "\\upgrade.exe";

		/// <summary>
		/// Replaced by ccbreader_SelectedIndexChanged whenever the voice changes; createPlayerList
		/// hands the current instance to the play list.
		/// </summary>
		private TtsBase tts = new TtsMicrosoft();

		/// <summary>
		/// Output of urlencode: the truncated, URL-encoded selection that the lookup handlers
		/// append to their query.
		/// </summary>
		private string selectText = null;

		private LoadForm loadform = new LoadForm();

		private ToolForm browserForm = new ToolForm();

		private RichTextBoxRightContextMenu right = null;

		/// <summary>
		/// Caret position captured on mouse down, so the "read from here" context item starts where
		/// the user clicked.
		/// </summary>
		private int tmpstartpoint = 0;

		private MessageEventDelegate message;

		/// <summary>
		/// Distinct hrefs opened from noteBrowser; its count gates the sidebar toggle, the attach
		/// checkbox and the extra row that createPlayerList appends.
		/// </summary>
		private List<string> notelink = new List<string>();

		private PictureBox btnplay;

		private PictureBox btnstop;

		private PictureBox btnpause;

		private ComboBox langlist;

		private OpenFileDialog dialogImport;

		private SaveFileDialog dialogExport;

		private FontDialog dialogFont;

		private ToolTip toolTip;

		private PictureBox btndictionary;

		private WebBrowser noteBrowser;

		private PictureBox btncidian;

		private PictureBox btnsearcher;

		private ToolStripMenuItem menufile;

		private ToolStripMenuItem menuedit;

		private SplitContainer splitContainerArticle;

		private Panel panel1;

		private ToolStripMenuItem menucontrol;

		private ToolStripMenuItem menutool;

		private ToolStripMenuItem menuselectall;

		private ToolStripMenuItem menucut;

		private ToolStripMenuItem menucopy;

		private ToolStripMenuItem menupaste;

		private ToolStripMenuItem menuundo;

		private ToolStripMenuItem menuredo;

		private ToolStripMenuItem menuread;

		private ToolStripMenuItem menustop;

		private ToolStripMenuItem menupause;

		private ToolStripMenuItem menuzidian;

		private ToolStripMenuItem menucidian;

		private ToolStripMenuItem menufanyi;

		private ToolStripMenuItem menuseting;

		private ToolStripMenuItem menufont;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripMenuItem menusearch;

		private ToolStripMenuItem menuweb;

		private ToolStripMenuItem menutupian;

		private ToolStripMenuItem menuyinyue;

		private ToolStripMenuItem menudianying;

		private ToolStripMenuItem menubaike;

		public MenuStrip menubar;

		private ToolStripMenuItem menuyidongwangpan;

		private ToolStripMenuItem menushangchuan;

		private ToolStripMenuItem menuxiazai;

		private ToolStripMenuItem menubangzhu;

		private ToolStripMenuItem menujianyibug;

		private ToolStripMenuItem menuguanyu;

		private ToolStripMenuItem menushiyongshuoming;

		private ToolStripMenuItem menufenxiang;

		private ToolStripMenuItem menuyanse;

		private ColorDialog dialogColor;

		private ToolStripMenuItem memubeijingyanse;

		private ToolStripMenuItem menuopen;

		private ToolStripMenuItem menusave;

		private ToolStripMenuItem menusaveas;

		private ToolStripMenuItem menuexport;

		private ToolStripMenuItem menuhistory;

		private ToolStripMenuItem menuexit;

		private ComboBox ccbreader;

		private VolumeBar volumeBar;

		private ToolStripMenuItem btnshoping;

		public ToolStripMenuItem menuloop;

		public RichTextBox txtarticle;

		public CheckBox btnsidebar;

		public SplitContainer SplitContainerBody;

		private ToolStripStatusLabel readstate;

		private StatusStrip statebar;

		private ToolStripProgressBar dataProgressBar;

		public ToolStripMenuItem menuautoupdate;

		private CheckBox btncancelattach;

		private ToolForm toolForm;

		private SoftConfigExtend softconfig;

		public MainForm()
		{
			// Switches off the cross-thread check for the whole process, so callbacks that touch
			// controls from other threads do not raise InvalidOperationException.
			Control.CheckForIllegalCrossThreadCalls = false;
			this.InitializeComponent();
			this.Text = "Easy全文朗读" + Application.ProductVersion.Trim() + "版 -- www.reader-vendor.example 出品";
			// Created after InitializeComponent because it works on this form's controls.
			// ApplyConfig runs before the Load event, so whatever it sets is already in place when
			// MainForm_Load reads menuautoupdate.Checked.
			this.softconfig = new SoftConfigExtend(this);
			this.softconfig.ApplyConfig();
		}

		/// <summary>
		/// Target of the message delegate. Each status text goes to both the status bar label and
		/// the loading form, and ResetPosition runs after each change.
		/// </summary>
		private void CustomMessageBox(string msg)
		{
			this.readstate.Text = msg;
			this.loadform.loadlabel.Text = msg;
			this.loadform.ResetPosition();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. btnplay and btnpause share one spot and are swapped through Visible.
		/// The transport buttons start disabled until the token arrives. volumeBar runs from -10000
		/// to 0.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullRead.MainForm));
			this.langlist = new System.Windows.Forms.ComboBox();
			this.dialogImport = new System.Windows.Forms.OpenFileDialog();
			this.dialogExport = new System.Windows.Forms.SaveFileDialog();
			this.noteBrowser = new System.Windows.Forms.WebBrowser();
			this.txtarticle = new System.Windows.Forms.RichTextBox();
			this.dialogFont = new System.Windows.Forms.FontDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btndictionary = new System.Windows.Forms.PictureBox();
			this.menubar = new System.Windows.Forms.MenuStrip();
			this.menufile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuopen = new System.Windows.Forms.ToolStripMenuItem();
			this.menusave = new System.Windows.Forms.ToolStripMenuItem();
			this.menusaveas = new System.Windows.Forms.ToolStripMenuItem();
			this.menuexport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuhistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuexit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuedit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuselectall = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menucut = new System.Windows.Forms.ToolStripMenuItem();
			this.menucopy = new System.Windows.Forms.ToolStripMenuItem();
			this.menupaste = new System.Windows.Forms.ToolStripMenuItem();
			this.menuundo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuredo = new System.Windows.Forms.ToolStripMenuItem();
			this.menucontrol = new System.Windows.Forms.ToolStripMenuItem();
			this.menuread = new System.Windows.Forms.ToolStripMenuItem();
			this.menustop = new System.Windows.Forms.ToolStripMenuItem();
			this.menupause = new System.Windows.Forms.ToolStripMenuItem();
			this.menuloop = new System.Windows.Forms.ToolStripMenuItem();
			this.menutool = new System.Windows.Forms.ToolStripMenuItem();
			this.menuzidian = new System.Windows.Forms.ToolStripMenuItem();
			this.menucidian = new System.Windows.Forms.ToolStripMenuItem();
			this.menufanyi = new System.Windows.Forms.ToolStripMenuItem();
			this.menufenxiang = new System.Windows.Forms.ToolStripMenuItem();
			this.menusearch = new System.Windows.Forms.ToolStripMenuItem();
			this.menuweb = new System.Windows.Forms.ToolStripMenuItem();
			this.menubaike = new System.Windows.Forms.ToolStripMenuItem();
			this.menutupian = new System.Windows.Forms.ToolStripMenuItem();
			this.menuyinyue = new System.Windows.Forms.ToolStripMenuItem();
			this.menudianying = new System.Windows.Forms.ToolStripMenuItem();
			this.btnshoping = new System.Windows.Forms.ToolStripMenuItem();
			this.menuseting = new System.Windows.Forms.ToolStripMenuItem();
			this.menufont = new System.Windows.Forms.ToolStripMenuItem();
			this.menuyanse = new System.Windows.Forms.ToolStripMenuItem();
			this.memubeijingyanse = new System.Windows.Forms.ToolStripMenuItem();
			this.menuyidongwangpan = new System.Windows.Forms.ToolStripMenuItem();
			this.menushangchuan = new System.Windows.Forms.ToolStripMenuItem();
			this.menuxiazai = new System.Windows.Forms.ToolStripMenuItem();
			this.menubangzhu = new System.Windows.Forms.ToolStripMenuItem();
			this.menujianyibug = new System.Windows.Forms.ToolStripMenuItem();
			this.menushiyongshuoming = new System.Windows.Forms.ToolStripMenuItem();
			this.menuguanyu = new System.Windows.Forms.ToolStripMenuItem();
			this.menuautoupdate = new System.Windows.Forms.ToolStripMenuItem();
			this.SplitContainerBody = new System.Windows.Forms.SplitContainer();
			this.splitContainerArticle = new System.Windows.Forms.SplitContainer();
			this.volumeBar = new VolumeBar();
			this.ccbreader = new System.Windows.Forms.ComboBox();
			this.btnstop = new System.Windows.Forms.PictureBox();
			this.btnpause = new System.Windows.Forms.PictureBox();
			this.btnplay = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnsearcher = new System.Windows.Forms.PictureBox();
			this.btncidian = new System.Windows.Forms.PictureBox();
			this.dialogColor = new System.Windows.Forms.ColorDialog();
			this.btnsidebar = new System.Windows.Forms.CheckBox();
			this.readstate = new System.Windows.Forms.ToolStripStatusLabel();
			this.statebar = new System.Windows.Forms.StatusStrip();
			this.dataProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.btncancelattach = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)this.btndictionary).BeginInit();
			this.menubar.SuspendLayout();
			this.SplitContainerBody.Panel1.SuspendLayout();
			this.SplitContainerBody.Panel2.SuspendLayout();
			this.SplitContainerBody.SuspendLayout();
			this.splitContainerArticle.Panel1.SuspendLayout();
			this.splitContainerArticle.Panel2.SuspendLayout();
			this.splitContainerArticle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.volumeBar).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.btnstop).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.btnpause).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.btnplay).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.btnsearcher).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.btncidian).BeginInit();
			this.statebar.SuspendLayout();
			this.SuspendLayout();
			this.langlist.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.langlist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.langlist.FormattingEnabled = true;
			this.langlist.ItemHeight = 12;
			this.langlist.Location = new System.Drawing.Point(419, 2);
			this.langlist.Margin = new System.Windows.Forms.Padding(0);
			this.langlist.Name = "langlist";
			this.langlist.Size = new System.Drawing.Size(95, 20);
			this.langlist.TabIndex = 7;
			this.dialogExport.FileName = "全文朗读(www.reader-vendor.example)";
			this.dialogExport.SupportMultiDottedExtensions = true;
			this.noteBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.noteBrowser.IsWebBrowserContextMenuEnabled = false;
			this.noteBrowser.Location = new System.Drawing.Point(0, 0);
			this.noteBrowser.Margin = new System.Windows.Forms.Padding(0);
			this.noteBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.noteBrowser.Name = "noteBrowser";
			this.noteBrowser.ScriptErrorsSuppressed = true;
			this.noteBrowser.Size = new System.Drawing.Size(324, 649);
			this.noteBrowser.TabIndex = 0;
			this.noteBrowser.Url = new System.Uri("about:blank", System.UriKind.Absolute);
			this.noteBrowser.WebBrowserShortcutsEnabled = false;
			this.noteBrowser.NewWindow += new System.ComponentModel.CancelEventHandler(this.noteBrowser_NewWindow);
			this.txtarticle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtarticle.Font = new System.Drawing.Font("宋体", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.txtarticle.Location = new System.Drawing.Point(0, 2);
			this.txtarticle.Margin = new System.Windows.Forms.Padding(0);
			this.txtarticle.Name = "txtarticle";
			this.txtarticle.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.txtarticle.Size = new System.Drawing.Size(676, 623);
			this.txtarticle.TabIndex = 23;
			this.txtarticle.Text = "正在检测与加载版本信息";
			this.txtarticle.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtarticle_LinkClicked);
			this.txtarticle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtarticle_MouseDown);
			this.dialogFont.Font = new System.Drawing.Font("宋体", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.btndictionary.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btndictionary.Image = global::FullRead.Properties.Resources.dictionary;
			this.btndictionary.Location = new System.Drawing.Point(180, 383);
			this.btndictionary.Margin = new System.Windows.Forms.Padding(0);
			this.btndictionary.Name = "btndictionary";
			this.btndictionary.Size = new System.Drawing.Size(27, 20);
			this.btndictionary.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.btndictionary.TabIndex = 27;
			this.btndictionary.TabStop = false;
			this.toolTip.SetToolTip(this.btndictionary, "在字典中查询选中文本中第一个字的字典释义");
			this.btndictionary.Click += new System.EventHandler(this.btndictionary_Click);
			this.menubar.GripMargin = new System.Windows.Forms.Padding(0);
			this.menubar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
			this.menubar.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menufile,
				this.menuedit,
				this.menucontrol,
				this.menutool,
				this.menusearch,
				this.menuseting,
				this.menuyidongwangpan,
				this.menubangzhu
			});
			this.menubar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.menubar.Location = new System.Drawing.Point(0, 0);
			this.menubar.Name = "menubar";
			this.menubar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menubar.Size = new System.Drawing.Size(1008, 25);
			this.menubar.TabIndex = 31;
			this.menufile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menufile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuopen,
				this.menusave,
				this.menusaveas,
				this.menuexport,
				this.menuhistory,
				this.menuexit
			});
			this.menufile.Name = "menufile";
			this.menufile.Padding = new System.Windows.Forms.Padding(0);
			this.menufile.Size = new System.Drawing.Size(36, 21);
			this.menufile.Text = "文件";
			this.menufile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.menuopen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuopen.Name = "menuopen";
			this.menuopen.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O);
			this.menuopen.Size = new System.Drawing.Size(180, 22);
			this.menuopen.Text = "打开";
			this.menuopen.Click += new System.EventHandler(this.importbtn_Click);
			this.menusave.Name = "menusave";
			this.menusave.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
			this.menusave.Size = new System.Drawing.Size(180, 22);
			this.menusave.Text = "保存";
			this.menusave.Click += new System.EventHandler(this.btnsave_Click);
			this.menusaveas.Name = "menusaveas";
			this.menusaveas.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
			this.menusaveas.Size = new System.Drawing.Size(180, 22);
			this.menusaveas.Text = "另存为";
			this.menusaveas.Visible = false;
			this.menusaveas.Click += new System.EventHandler(this.menusaveas_Click);
			this.menuexport.Name = "menuexport";
			this.menuexport.Size = new System.Drawing.Size(180, 22);
			this.menuexport.Text = "导出MP3";
			this.menuexport.Click += new System.EventHandler(this.exportbtn_Click);
			this.menuhistory.Name = "menuhistory";
			this.menuhistory.Size = new System.Drawing.Size(180, 22);
			this.menuhistory.Text = "朗读历史";
			this.menuhistory.Visible = false;
			this.menuexit.Name = "menuexit";
			this.menuexit.Size = new System.Drawing.Size(180, 22);
			this.menuexit.Text = "退出";
			this.menuexit.Click += new System.EventHandler(this.menuexit_Click);
			this.menuedit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuedit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuselectall,
				this.toolStripSeparator2,
				this.menucut,
				this.menucopy,
				this.menupaste,
				this.menuundo,
				this.menuredo
			});
			this.menuedit.Name = "menuedit";
			this.menuedit.Padding = new System.Windows.Forms.Padding(0);
			this.menuedit.Size = new System.Drawing.Size(36, 21);
			this.menuedit.Text = "编辑";
			this.menuedit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.menuedit.DropDownOpened += new System.EventHandler(this.menuedit_DropDownOpened);
			this.menuselectall.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuselectall.Name = "menuselectall";
			this.menuselectall.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A);
			this.menuselectall.Size = new System.Drawing.Size(145, 22);
			this.menuselectall.Text = "全选";
			this.menuselectall.Click += new System.EventHandler(this.menuselectall_Click);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(142, 6);
			this.menucut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menucut.Name = "menucut";
			this.menucut.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X);
			this.menucut.Size = new System.Drawing.Size(145, 22);
			this.menucut.Text = "剪切";
			this.menucut.Click += new System.EventHandler(this.menucut_Click);
			this.menucopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menucopy.Name = "menucopy";
			this.menucopy.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);
			this.menucopy.Size = new System.Drawing.Size(145, 22);
			this.menucopy.Text = "复制";
			this.menucopy.Click += new System.EventHandler(this.menucopy_Click);
			this.menupaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menupaste.Name = "menupaste";
			this.menupaste.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V);
			this.menupaste.Size = new System.Drawing.Size(145, 22);
			this.menupaste.Text = "粘贴";
			this.menupaste.Click += new System.EventHandler(this.menupaste_Click);
			this.menuundo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuundo.Name = "menuundo";
			this.menuundo.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z);
			this.menuundo.Size = new System.Drawing.Size(145, 22);
			this.menuundo.Text = "撤销";
			this.menuundo.Click += new System.EventHandler(this.menuundo_Click);
			this.menuredo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuredo.Name = "menuredo";
			this.menuredo.ShortcutKeys = (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y);
			this.menuredo.Size = new System.Drawing.Size(145, 22);
			this.menuredo.Text = "还原";
			this.menuredo.Click += new System.EventHandler(this.menuredo_Click);
			this.menucontrol.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuread,
				this.menustop,
				this.menupause,
				this.menuloop
			});
			this.menucontrol.Name = "menucontrol";
			this.menucontrol.Size = new System.Drawing.Size(44, 21);
			this.menucontrol.Text = "控制";
			this.menucontrol.DropDownOpened += new System.EventHandler(this.menucontrol_DropDownOpened);
			this.menuread.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuread.Name = "menuread";
			this.menuread.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R);
			this.menuread.Size = new System.Drawing.Size(140, 22);
			this.menuread.Text = "朗读";
			this.menuread.Click += new System.EventHandler(this.playbtn_Click);
			this.menustop.Name = "menustop";
			this.menustop.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.S);
			this.menustop.Size = new System.Drawing.Size(140, 22);
			this.menustop.Text = "停止";
			this.menustop.Click += new System.EventHandler(this.stopbtn_Click);
			this.menupause.Name = "menupause";
			this.menupause.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P);
			this.menupause.Size = new System.Drawing.Size(140, 22);
			this.menupause.Text = "暂停";
			this.menupause.Click += new System.EventHandler(this.pausebtn_Click);
			this.menuloop.Name = "menuloop";
			this.menuloop.Size = new System.Drawing.Size(140, 22);
			this.menuloop.Text = "循环";
			this.menuloop.Click += new System.EventHandler(this.menuloop_Click);
			this.menutool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuzidian,
				this.menucidian,
				this.menufanyi,
				this.menufenxiang
			});
			this.menutool.Name = "menutool";
			this.menutool.Size = new System.Drawing.Size(44, 21);
			this.menutool.Text = "工具";
			this.menuzidian.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuzidian.Name = "menuzidian";
			this.menuzidian.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Z);
			this.menuzidian.Size = new System.Drawing.Size(167, 22);
			this.menuzidian.Text = "字典";
			this.menuzidian.Click += new System.EventHandler(this.btndictionary_Click);
			this.menucidian.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menucidian.Name = "menucidian";
			this.menucidian.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.C);
			this.menucidian.Size = new System.Drawing.Size(167, 22);
			this.menucidian.Text = "词典";
			this.menucidian.Click += new System.EventHandler(this.btncidian_Click);
			this.menufanyi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menufanyi.Name = "menufanyi";
			this.menufanyi.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
			this.menufanyi.Size = new System.Drawing.Size(167, 22);
			this.menufanyi.Text = "翻译";
			this.menufanyi.Visible = false;
			this.menufanyi.Click += new System.EventHandler(this.menufanyi_Click);
			this.menufenxiang.Name = "menufenxiang";
			this.menufenxiang.Size = new System.Drawing.Size(167, 22);
			this.menufenxiang.Text = "分享";
			this.menufenxiang.Visible = false;
			this.menusearch.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menuweb,
				this.menubaike,
				this.menutupian,
				this.menuyinyue,
				this.menudianying,
				this.btnshoping
			});
			this.menusearch.Name = "menusearch";
			this.menusearch.Size = new System.Drawing.Size(44, 21);
			this.menusearch.Text = "搜索";
			this.menuweb.Name = "menuweb";
			this.menuweb.Size = new System.Drawing.Size(112, 22);
			this.menuweb.Text = "网页";
			this.menuweb.Click += new System.EventHandler(this.btnsearcher_Click);
			this.menubaike.Name = "menubaike";
			this.menubaike.Size = new System.Drawing.Size(112, 22);
			this.menubaike.Text = "百科";
			this.menubaike.Visible = false;
			this.menutupian.Name = "menutupian";
			this.menutupian.Size = new System.Drawing.Size(112, 22);
			this.menutupian.Text = "图片";
			this.menutupian.Visible = false;
			this.menuyinyue.Name = "menuyinyue";
			this.menuyinyue.Size = new System.Drawing.Size(112, 22);
			this.menuyinyue.Text = "音乐";
			this.menuyinyue.Visible = false;
			this.menudianying.Name = "menudianying";
			this.menudianying.Size = new System.Drawing.Size(112, 22);
			this.menudianying.Text = "电影";
			this.menudianying.Visible = false;
			this.btnshoping.Name = "btnshoping";
			this.btnshoping.Size = new System.Drawing.Size(112, 22);
			this.btnshoping.Text = "购物客";
			this.btnshoping.Click += new System.EventHandler(this.btnshoping_Click);
			this.menuseting.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menufont,
				this.menuyanse,
				this.memubeijingyanse
			});
			this.menuseting.Name = "menuseting";
			this.menuseting.Size = new System.Drawing.Size(44, 21);
			this.menuseting.Text = "设置";
			this.menufont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menufont.Name = "menufont";
			this.menufont.ShortcutKeys = (System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F);
			this.menufont.Size = new System.Drawing.Size(138, 22);
			this.menufont.Text = "字体";
			this.menufont.Click += new System.EventHandler(this.btnsetting_Click);
			this.menuyanse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.menuyanse.Name = "menuyanse";
			this.menuyanse.Size = new System.Drawing.Size(138, 22);
			this.menuyanse.Text = "文字颜色";
			this.menuyanse.Click += new System.EventHandler(this.menuyanse_Click);
			this.memubeijingyanse.Name = "memubeijingyanse";
			this.memubeijingyanse.Size = new System.Drawing.Size(138, 22);
			this.memubeijingyanse.Text = "背景颜色";
			this.memubeijingyanse.Click += new System.EventHandler(this.memubeijingyanse_Click);
			this.menuyidongwangpan.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menushangchuan,
				this.menuxiazai
			});
			this.menuyidongwangpan.Name = "menuyidongwangpan";
			this.menuyidongwangpan.Size = new System.Drawing.Size(68, 21);
			this.menuyidongwangpan.Text = "移动网盘";
			this.menuyidongwangpan.Visible = false;
			this.menushangchuan.Name = "menushangchuan";
			this.menushangchuan.Size = new System.Drawing.Size(100, 22);
			this.menushangchuan.Text = "上传";
			this.menuxiazai.Name = "menuxiazai";
			this.menuxiazai.Size = new System.Drawing.Size(100, 22);
			this.menuxiazai.Text = "下载";
			this.menubangzhu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.menujianyibug,
				this.menushiyongshuoming,
				this.menuguanyu,
				this.menuautoupdate
			});
			this.menubangzhu.Name = "menubangzhu";
			this.menubangzhu.Size = new System.Drawing.Size(44, 21);
			this.menubangzhu.Text = "帮助";
			this.menujianyibug.Name = "menujianyibug";
			this.menujianyibug.Size = new System.Drawing.Size(155, 22);
			this.menujianyibug.Text = "建议/BUG提交";
			this.menujianyibug.Click += new System.EventHandler(this.menujianyibug_Click);
			this.menushiyongshuoming.Name = "menushiyongshuoming";
			this.menushiyongshuoming.Size = new System.Drawing.Size(155, 22);
			this.menushiyongshuoming.Text = "使用说明";
			this.menushiyongshuoming.Visible = false;
			this.menuguanyu.Name = "menuguanyu";
			this.menuguanyu.Size = new System.Drawing.Size(155, 22);
			this.menuguanyu.Text = "关于";
			this.menuguanyu.Visible = false;
			this.menuautoupdate.Checked = true;
			this.menuautoupdate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.menuautoupdate.Name = "menuautoupdate";
			this.menuautoupdate.Size = new System.Drawing.Size(155, 22);
			this.menuautoupdate.Text = "自动升级";
			this.menuautoupdate.Click += new System.EventHandler(this.menuautoupdate_Click);
			this.SplitContainerBody.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.SplitContainerBody.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.SplitContainerBody.IsSplitterFixed = true;
			this.SplitContainerBody.Location = new System.Drawing.Point(0, 22);
			this.SplitContainerBody.Margin = new System.Windows.Forms.Padding(0);
			this.SplitContainerBody.Name = "SplitContainerBody";
			this.SplitContainerBody.Panel1.Controls.Add(this.splitContainerArticle);
			this.SplitContainerBody.Panel1MinSize = 0;
			this.SplitContainerBody.Panel2.Controls.Add(this.panel1);
			this.SplitContainerBody.Panel2.Controls.Add(this.btnsearcher);
			this.SplitContainerBody.Panel2.Controls.Add(this.btncidian);
			this.SplitContainerBody.Panel2.Controls.Add(this.btndictionary);
			this.SplitContainerBody.Panel2.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.SplitContainerBody.Size = new System.Drawing.Size(1008, 657);
			this.SplitContainerBody.SplitterDistance = 676;
			this.SplitContainerBody.TabIndex = 32;
			this.splitContainerArticle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerArticle.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerArticle.Location = new System.Drawing.Point(0, 0);
			this.splitContainerArticle.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainerArticle.Name = "splitContainerArticle";
			this.splitContainerArticle.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainerArticle.Panel1.Controls.Add(this.txtarticle);
			this.splitContainerArticle.Panel1.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.splitContainerArticle.Panel2.Controls.Add(this.volumeBar);
			this.splitContainerArticle.Panel2.Controls.Add(this.ccbreader);
			this.splitContainerArticle.Panel2.Controls.Add(this.langlist);
			this.splitContainerArticle.Panel2.Controls.Add(this.btnstop);
			this.splitContainerArticle.Panel2.Controls.Add(this.btnpause);
			this.splitContainerArticle.Panel2.Controls.Add(this.btnplay);
			this.splitContainerArticle.Size = new System.Drawing.Size(676, 657);
			this.splitContainerArticle.SplitterDistance = 627;
			this.splitContainerArticle.TabIndex = 0;
			this.volumeBar.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.volumeBar.AutoSize = false;
			this.volumeBar.Location = new System.Drawing.Point(576, 3);
			this.volumeBar.Margin = new System.Windows.Forms.Padding(0);
			this.volumeBar.Maximum = 0;
			this.volumeBar.Minimum = -10000;
			this.volumeBar.Name = "volumeBar";
			this.volumeBar.Size = new System.Drawing.Size(100, 20);
			this.volumeBar.SmallChange = 100;
			this.volumeBar.TabIndex = 26;
			this.volumeBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this.volumeBar.ValueChanged += new System.EventHandler(this.volumeBar_ValueChanged);
			this.ccbreader.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.ccbreader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ccbreader.FormattingEnabled = true;
			this.ccbreader.Location = new System.Drawing.Point(350, 2);
			this.ccbreader.Name = "ccbreader";
			this.ccbreader.Size = new System.Drawing.Size(65, 20);
			this.ccbreader.TabIndex = 25;
			this.ccbreader.SelectedIndexChanged += new System.EventHandler(this.ccbreader_SelectedIndexChanged);
			this.btnstop.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnstop.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnstop.Enabled = false;
			this.btnstop.Image = global::FullRead.Properties.Resources.stop;
			this.btnstop.Location = new System.Drawing.Point(549, 2);
			this.btnstop.Margin = new System.Windows.Forms.Padding(0);
			this.btnstop.Name = "btnstop";
			this.btnstop.Size = new System.Drawing.Size(27, 20);
			this.btnstop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnstop.TabIndex = 5;
			this.btnstop.TabStop = false;
			this.btnstop.Click += new System.EventHandler(this.stopbtn_Click);
			this.btnpause.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnpause.Enabled = false;
			this.btnpause.Image = global::FullRead.Properties.Resources.pause;
			this.btnpause.Location = new System.Drawing.Point(519, 2);
			this.btnpause.Margin = new System.Windows.Forms.Padding(0);
			this.btnpause.Name = "btnpause";
			this.btnpause.Size = new System.Drawing.Size(27, 20);
			this.btnpause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnpause.TabIndex = 6;
			this.btnpause.TabStop = false;
			this.btnpause.Visible = false;
			this.btnpause.Click += new System.EventHandler(this.pausebtn_Click);
			this.btnplay.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnplay.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnplay.Enabled = false;
			this.btnplay.Image = global::FullRead.Properties.Resources.player;
			this.btnplay.Location = new System.Drawing.Point(519, 2);
			this.btnplay.Margin = new System.Windows.Forms.Padding(0);
			this.btnplay.Name = "btnplay";
			this.btnplay.Size = new System.Drawing.Size(27, 20);
			this.btnplay.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.btnplay.TabIndex = 1;
			this.btnplay.TabStop = false;
			this.btnplay.Click += new System.EventHandler(this.playbtn_Click);
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.noteBrowser);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 2);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(328, 653);
			this.panel1.TabIndex = 30;
			this.btnsearcher.Image = global::FullRead.Properties.Resources.seacher;
			this.btnsearcher.Location = new System.Drawing.Point(240, 383);
			this.btnsearcher.Margin = new System.Windows.Forms.Padding(0);
			this.btnsearcher.Name = "btnsearcher";
			this.btnsearcher.Size = new System.Drawing.Size(27, 20);
			this.btnsearcher.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.btnsearcher.TabIndex = 29;
			this.btnsearcher.TabStop = false;
			this.btnsearcher.Click += new System.EventHandler(this.btnsearcher_Click);
			this.btncidian.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btncidian.Image = global::FullRead.Properties.Resources.cidian;
			this.btncidian.Location = new System.Drawing.Point(210, 383);
			this.btncidian.Margin = new System.Windows.Forms.Padding(0);
			this.btncidian.Name = "btncidian";
			this.btncidian.Size = new System.Drawing.Size(27, 20);
			this.btncidian.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.btncidian.TabIndex = 28;
			this.btncidian.TabStop = false;
			this.btncidian.Click += new System.EventHandler(this.btncidian_Click);
			this.btnsidebar.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnsidebar.AutoSize = true;
			this.btnsidebar.FlatAppearance.BorderSize = 0;
			this.btnsidebar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnsidebar.Location = new System.Drawing.Point(926, 683);
			this.btnsidebar.Margin = new System.Windows.Forms.Padding(0);
			this.btnsidebar.Name = "btnsidebar";
			this.btnsidebar.Size = new System.Drawing.Size(84, 16);
			this.btnsidebar.TabIndex = 33;
			this.btnsidebar.Text = "关闭侧边栏";
			this.btnsidebar.UseVisualStyleBackColor = true;
			this.btnsidebar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnsidebar_MouseUp);
			this.readstate.Name = "readstate";
			this.readstate.Size = new System.Drawing.Size(56, 17);
			this.readstate.Text = "正在准备";
			this.statebar.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
			{
				this.readstate,
				this.dataProgressBar
			});
			this.statebar.Location = new System.Drawing.Point(0, 680);
			this.statebar.Name = "statebar";
			this.statebar.Size = new System.Drawing.Size(1008, 22);
			this.statebar.SizingGrip = false;
			this.statebar.TabIndex = 26;
			this.statebar.Text = "信息提示";
			this.dataProgressBar.Name = "dataProgressBar";
			this.dataProgressBar.Size = new System.Drawing.Size(150, 16);
			this.btncancelattach.AutoSize = true;
			this.btncancelattach.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btncancelattach.Location = new System.Drawing.Point(825, 683);
			this.btncancelattach.Name = "btncancelattach";
			this.btncancelattach.Size = new System.Drawing.Size(96, 16);
			this.btncancelattach.TabIndex = 34;
			this.btncancelattach.Text = "去掉朗读申明";
			this.btncancelattach.UseVisualStyleBackColor = true;
			this.btncancelattach.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btncancelattach_MouseUp);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(1008, 702);
			this.Controls.Add(this.btncancelattach);
			this.Controls.Add(this.btnsidebar);
			this.Controls.Add(this.statebar);
			this.Controls.Add(this.menubar);
			this.Controls.Add(this.SplitContainerBody);
			this.Font = new System.Drawing.Font("宋体", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			this.MainMenuStrip = this.menubar;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)this.btndictionary).EndInit();
			this.menubar.ResumeLayout(false);
			this.menubar.PerformLayout();
			this.SplitContainerBody.Panel1.ResumeLayout(false);
			this.SplitContainerBody.Panel2.ResumeLayout(false);
			this.SplitContainerBody.ResumeLayout(false);
			this.splitContainerArticle.Panel1.ResumeLayout(false);
			this.splitContainerArticle.Panel2.ResumeLayout(false);
			this.splitContainerArticle.Panel2.PerformLayout();
			this.splitContainerArticle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.volumeBar).EndInit();
			((System.ComponentModel.ISupportInitialize)this.btnstop).EndInit();
			((System.ComponentModel.ISupportInitialize)this.btnpause).EndInit();
			((System.ComponentModel.ISupportInitialize)this.btnplay).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.btnsearcher).EndInit();
			((System.ComponentModel.ISupportInitialize)this.btncidian).EndInit();
			this.statebar.ResumeLayout(false);
			this.statebar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// hardwareid is read before anything else because both remote requests use it. Both
		/// branches end in getMicroSoftAppID: the update branch reaches it from the download
		/// callback or from its catch.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			this.hardwareid = SystemExtend.getHardWareID();
			this.message = new MessageEventDelegate(this.CustomMessageBox);
			this.loadform.Show();
			if (this.menuautoupdate.Checked)
			{
				// Invoke on the UI thread runs CustomMessageBox at once, so the text shows before
				// the update starts.
				this.loadform.Invoke(this.message, "正在进行升级检测，请稍候...");
				// BeginInvoke defers the download start until Load has returned and the window is
				// up.
				this.BeginInvoke(new EventDelegate(this.versoinUpdate));
			}
			else
			{
				this.Invoke(new EventDelegate(this.getMicroSoftAppID));
			}
			// Runs on a background thread; the result comes back to the text box through Invoke.
			new Thread(this.versoinInfo).Start();
			this.noteBrowser.Navigate("http://www.reader-vendor.example/fullread/note.aspx?version=" + Application.ProductVersion.Trim() + "&key=" + this.hardwareid);
			this.playerlist.ondownprogress = new PlayerList.EventDelegate(this.playerdownprogress);
			this.playerlist.oncreateprogress = new PlayerList.EventDelegate(this.createPlayerListprogress);
			this.playerlist.oncreatecomplete = new PlayerList.EventDelegate(this.createplayerlistcomplete);
			this.player.onstop = new Player.EventDelegate(this.player_Stopping);
			this.player.onplay = new Player.EventDelegate(this.player_playing);
			// After this assignment the code treats this.playerlist and this.player.playerlist as
			// the same list.
			this.player.playerlist = this.playerlist;
			List<string> readerlist = new List<string>();
			readerlist.Add("女声1");
			readerlist.Add("女声2");
			readerlist.Add("女声3");
			readerlist.Add("女声4");
			// The names must match the case labels in ccbreader_SelectedIndexChanged; a name
			// outside them leaves tts unchanged.
			this.ccbreader.DataSource = readerlist;
			// createPlayerList later looks up langlist.Text in tts.langdict, so this list has to
			// come from the same engine.
			this.langlist.DataSource = this.tts.keylist;
		}

		/// <summary>
		/// Replaces the article text with the description element of the returned XML. Any failure,
		/// including a missing node, is swallowed and leaves the current text in place.
		/// </summary>
		private void versoinInfo()
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load("http://www.reader-vendor.example/fullread/getinfo.aspx?version=" + Application.ProductVersion + "&key=" + this.hardwareid);
				this.Invoke(new EventDelegate(delegate { this.txtarticle.Text = doc.DocumentElement.SelectSingleNode("description").InnerText.Trim(); }));
			}
			catch
			{
			}
		}

		/// <summary>
		/// Default ondowncomplete handler, installed by createPlayerList_action. The export path
		/// swaps it for audiocompound.
		/// </summary>
		private void downcomplete()
		{
			this.message("音频文件加载完毕！");
			this.dataProgressBar.Visible = false;
		}

		/// <summary>
		/// Reports build progress in pages while the play list is being created.
		/// </summary>
		private void createPlayerListprogress()
		{
			this.dataProgressBar.Maximum = this.playerlist.totalpage;
			this.dataProgressBar.Value = this.playerlist.curpage;
		}

		/// <summary>
		/// Reports progress as downloaded rows out of totalrows.
		/// </summary>
		private void playerdownprogress()
		{
			this.dataProgressBar.Maximum = (int)this.player.playerlist.totalrows;
			this.dataProgressBar.Value = this.player.playerlist.down_count;
		}

		/// <summary>
		/// Starts an asynchronous download into upgradefile. Only failures while starting reach
		/// this catch; later failures arrive in versoinUpdate_DownloadFileCompleted.
		/// </summary>
		private void versoinUpdate()
		{
			try
			{
				Uri url = new Uri("http://www.reader-updates.example/upgrade/upgrade.exe");
				WebClient webClient = new WebClient();
				webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.upgrade_DownloadProgressChanged);
				webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.versoinUpdate_DownloadFileCompleted);
				webClient.DownloadFileAsync(url, this.upgradefile);
			}
			catch
			{
				this.Invoke(new EventDelegate(this.getMicroSoftAppID));
			}
		}

		/// <summary>
		/// Maps downloaded bytes onto the progress bar, narrowed to int.
		/// </summary>
		private void upgrade_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			this.dataProgressBar.Maximum = Convert.ToInt32(e.TotalBytesToReceive);
			this.dataProgressBar.Value = (int)e.BytesReceived;
		}

		/// <summary>
		/// Launches the downloaded file and exits only when its product version is strictly newer
		/// than the running one. An equal or older version, or any error reading the file, falls
		/// through to token loading.
		/// </summary>
		private void versoinUpdate_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(this.upgradefile);
				if (fullVersion(fileVersionInfo.ProductVersion) > fullVersion(Application.ProductVersion))
				{
					Process.Start(this.upgradefile);
					Application.Exit();
				}
			}
			catch
			{
			}
			this.Invoke(new EventDelegate(this.getMicroSoftAppID));
		}

		private static Version fullVersion(string version)
		{
			// Missing parts count as 0, so 2.1 and 2.1.0.0 are the same version.
			return new Version(string.Join(".", (version + ".0.0.0").Split('.'), 0, 4));
		}

		/// <summary>
		/// The WebBrowser here is never added to the form. It lives only until its
		/// DocumentCompleted handler disposes it.
		/// </summary>
		private void getMicroSoftAppID()
		{
			this.dataProgressBar.Visible = false;
			this.message("正在加载资源，请稍候...");
			WebBrowser wb = new WebBrowser();
			wb.ScriptErrorsSuppressed = true;
			wb.ScrollBarsEnabled = false;
			wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.microsoftappid_DocumentCompleted);
			wb.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.wb_ProgressChanged);
			wb.Navigate("http://www.bing.com/translator/");
		}

		/// <summary>
		/// Shows page-load progress and hides the bar once the browser reports Complete.
		/// </summary>
		private void wb_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
		{
			this.dataProgressBar.Visible = true;
			this.dataProgressBar.Maximum = Convert.ToInt32(e.MaximumProgress);
			this.dataProgressBar.Value = Convert.ToInt32(e.CurrentProgress);
			if ((sender as WebBrowser).ReadyState == WebBrowserReadyState.Complete)
			{
				this.dataProgressBar.Visible = false;
			}
		}

		/// <summary>
		/// Takes the text between "T2S.Init('" and the next quote: a page containing
		/// T2S.Init('abc', gives "abc". With no match, Value is empty, so appid becomes "".
		/// Everything that needs the token, including enabling the controls, happens here.
		/// </summary>
		private void microsoftappid_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			WebBrowser wb = (WebBrowser)sender;
			string str = wb.DocumentText;
			wb.Dispose();
			Regex reg = new Regex("T2S\\.Init\\('[^']+");
			this.appid = reg.Match(str).Value.Replace("T2S.Init('", "");
			this.tts.subjoin(this.appid);
			this.loadform.Hide();
			// The Edit menu handlers forward to this object, so they depend on this step having
			// run.
			this.right = new RichTextBoxRightContextMenu(this.txtarticle);
			this.right.zidian.Click += new EventHandler(this.btndictionary_Click);
			this.right.cidian.Click += new EventHandler(this.btncidian_Click);
			this.right.search.Click += new EventHandler(this.btnsearcher_Click);
			this.right.read.Click += new EventHandler(this.playbtn_Click);
			this.right.shoping.Click += new EventHandler(this.btnshoping_Click);
			this.right.readselected.Click += new EventHandler(this.readselected_Click);
			this.right.readstartpiont.Click += new EventHandler(this.readstartpiont_Click);
			this.btnplay.Enabled = true;
			this.btnpause.Enabled = true;
			this.menuopen.Enabled = true;
			this.btnstop.Enabled = true;
			this.menuexport.Enabled = true;
			this.menusave.Enabled = true;
			this.dataProgressBar.Visible = false;
			// First-run setup is keyed on mp3dir alone: the image folder and the database are
			// created only when that folder is missing.
			if (!Directory.Exists(this.mp3dir))
			{
				Directory.CreateDirectory(this.mp3dir);
				Directory.CreateDirectory(this.imgdir);
				new DataBaseHelper.DataBase().createDataBase();
			}
			this.readstate.Text = "准备就绪";
		}

		/// <summary>
		/// Only the first voice needs the token passed through subjoin. langlist is rebound because
		/// each engine has its own language keys.
		/// </summary>
		private void ccbreader_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (this.ccbreader.Text)
			{
				case "女声1":
					this.tts = new TtsMicrosoft();
					this.tts.subjoin(this.appid);
					break;
				case "女声2":
					this.tts = new TtsGoogle();
					break;
				case "女声3":
					this.tts = new TtsYouDao();
					break;
				case "女声4":
					this.tts = new TtsLinguatec();
					break;
			}
			this.langlist.DataSource = this.tts.keylist;
		}

		private void txtarticle_MouseDown(object sender, MouseEventArgs e)
		{
			this.tmpstartpoint = this.txtarticle.SelectionStart;
		}

		/// <summary>
		/// Reads from the saved caret to the end; startpoint lets createPlayerList splice the
		/// cleaned text back at the same offset.
		/// </summary>
		private void readstartpiont_Click(object sender, EventArgs e)
		{
			this.player.playerlist.startpoint = this.tmpstartpoint;
			this.player.playerlist.article = this.txtarticle.Text.Substring(this.tmpstartpoint);
			this.createPlayerList_action();
		}

		/// <summary>
		/// Reads just the selection, keeping its start so the cleaned text replaces exactly that
		/// span.
		/// </summary>
		private void readselected_Click(object sender, EventArgs e)
		{
			this.player.playerlist.startpoint = this.txtarticle.SelectionStart;
			this.player.playerlist.article = this.txtarticle.SelectedText;
			this.createPlayerList_action();
		}

		/// <summary>
		/// Restores downcomplete as the completion callback, which undoes any export hook.
		/// createPlayerList is only queued through BeginInvoke, so player.play() is called before
		/// the list is built.
		/// </summary>
		private void createPlayerList_action()
		{
			this.playerlist.ondowncomplete = new PlayerList.EventDelegate(this.downcomplete);
			this.btnpause.Visible = true;
			this.btnplay.Visible = false;
			this.BeginInvoke(new EventDelegate(this.createPlayerList));
			this.player.play();
		}

		/// <summary>
		/// First drops ASCII and full-width spaces that follow a CJK ideograph, so "中 文" becomes
		/// "中文". Then it collapses each newline plus the whitespace after it, so "a\n \n\nb"
		/// becomes "a\nb", and trims both ends.
		/// </summary>
		private string formartstring(string matter)
		{
			matter = Regex.Replace(matter, "([\\u4e00-\\u9fa5])[ 　]+", "$1");
			return Regex.Replace(matter, "\\n\\s+", "\n").Trim();
		}

		/// <summary>
		/// Builds the play list for player.playerlist.article. Any exception, including a language
		/// missing from langdict, lands in the catch below.
		/// </summary>
		private void createPlayerList()
		{
			try
			{
				this.loadform.Show();
				this.tts.lang = this.tts.langdict[this.langlist.Text];
				if (string.IsNullOrEmpty(this.player.playerlist.article))
				{
					this.txtarticle.Focus();
					throw new Exception("请输入或导入需要朗读的内容！");
				}
				// The length is taken before cleaning so the splice below removes the original
				// span. For example, with text "ABCDEFG", startpoint 2 and article "CDE", the
				// result is "AB" + cleaned text + "FG".
				this.player.playerlist.length = this.player.playerlist.article.Length;
				this.player.playerlist.article = this.formartstring(this.player.playerlist.article);
				this.message("正在清理文本中多余的空格与空白段落...");
				this.txtarticle.Text = ((this.player.playerlist.startpoint >= 0) ? (this.txtarticle.Text.Substring(0, this.player.playerlist.startpoint) + this.player.playerlist.article + this.txtarticle.Text.Substring(this.player.playerlist.startpoint + this.player.playerlist.length)) : this.player.playerlist.article);
				this.dataProgressBar.Value = 0;
				this.dataProgressBar.Visible = true;
				this.message("正在创建播放列表...");
				// The extra row is appended only to the audio text, not to the text box, and only
				// while fewer than two distinct note links are recorded.
				if (this.notelink.Count < 2)
				{
					this.player.playerlist.article = this.player.playerlist.article + "\n" + this.tts.appendrow();
				}
				this.player.playerlist.tts = this.tts;
				this.player.playerlist.mp3dir = this.mp3dir;
				this.player.playerlist.reader = this.ccbreader.Text;
				this.playerlist.createPlayerList_Action();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				// Gives the loading form a close box so the user can dismiss it after an error.
				this.loadform.ControlBox = true;
				this.message(ex.Message);
			}
		}

		private void createplayerlistcomplete()
		{
			this.loadform.Hide();
			this.message("正在加载音频文件...");
		}

		/// <summary>
		/// Always reads the whole text box from offset 0.
		/// </summary>
		private void playbtn_Click(object sender, EventArgs e)
		{
			this.player.playerlist.startpoint = 0;
			this.player.playerlist.article = this.txtarticle.Text;
			this.createPlayerList_action();
		}

		private void stopbtn_Click(object sender, EventArgs e)
		{
			this.player.stop();
			this.txtarticle.HideSelection = true;
			this.readstate.Text = "停止朗读";
		}

		/// <summary>
		/// Highlights the span being read, using the startpoint and pre-cleaning length stored by
		/// createPlayerList.
		/// </summary>
		private void player_playing()
		{
			this.loadform.Hide();
			this.readstate.Text = "正在播放";
			this.txtarticle.HideSelection = false;
			this.btnplay.Visible = false;
			this.btnpause.Visible = true;
			this.txtarticle.Select(this.player.playerlist.startpoint, this.player.playerlist.length);
			this.dataProgressBar.Visible = true;
			this.dataProgressBar.Maximum = (int)this.player.playerlist.totalrows;
			this.dataProgressBar.Value = this.player.playerlist.play_count;
		}

		/// <summary>
		/// menuloop is copied into player.loop on each stop, so toggling the menu takes effect when
		/// playback next stops.
		/// </summary>
		private void player_Stopping()
		{
			this.dataProgressBar.Visible = false;
			this.player.loop = this.menuloop.Checked;
			this.btnplay.Visible = true;
			this.btnpause.Visible = false;
		}

		private void pausebtn_Click(object sender, EventArgs e)
		{
			this.player.Pause();
			this.readstate.Text = "暂停朗读";
			this.btnplay.Visible = true;
			this.btnpause.Visible = false;
		}

		private void menuloop_Click(object sender, EventArgs e)
		{
			this.menuloop.Checked = !this.menuloop.Checked;
			this.softconfig.SaveConfig();
		}

		/// <summary>
		/// FileParse runs without a try block, so a parse failure propagates out of this handler
		/// with the loading form still shown.
		/// </summary>
		private void importbtn_Click(object sender, EventArgs e)
		{
			this.dialogImport.Filter = "文件(*.txt,*.doc,*.docx,*.pdf)|*.txt;*.doc;*.docx;*.pdf";
			if (this.dialogImport.ShowDialog() == DialogResult.OK)
			{
				this.loadform.Show();
				this.message("请稍候,正在导入");
				FileParse fileParse = new FileParse(this.dialogImport.FileName);
				this.txtarticle.Text = this.formartstring(fileParse.parse());
				this.message("导入完毕");
				this.loadform.Hide();
			}
		}

		/// <summary>
		/// Builds the same play list as reading but sets audiocompound as the completion callback
		/// and never calls player.play().
		/// </summary>
		private void exportbtn_Click(object sender, EventArgs e)
		{
			this.dialogExport.DefaultExt = "mp3";
			this.dialogExport.Filter = "音频格式(*.mp3)|*.mp3";
			if (this.dialogExport.ShowDialog() == DialogResult.OK)
			{
				this.playerlist.ondowncomplete = new PlayerList.EventDelegate(this.audiocompound);
				this.player.playerlist.startpoint = 0;
				this.player.playerlist.article = this.txtarticle.Text;
				this.BeginInvoke(new EventDelegate(this.createPlayerList));
			}
		}

		private void menusaveas_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shares dialogExport with MP3 export, so each handler resets DefaultExt and Filter before
		/// showing it.
		/// </summary>
		private void btnsave_Click(object sender, EventArgs e)
		{
			this.dialogExport.DefaultExt = "txt";
			this.dialogExport.Filter = "文本文件(*.txt)|*.txt";
			if (this.dialogExport.ShowDialog() == DialogResult.OK)
			{
				File.WriteAllText(this.dialogExport.FileName, this.txtarticle.Text);
			}
		}

		private void menuexit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void onexport()
		{
			this.dataProgressBar.Maximum = (int)this.player.playerlist.totalrows;
			this.dataProgressBar.Value = this.player.playerlist.export_count;
			this.dataProgressBar.Visible = true;
		}

		private void onexportcomplete()
		{
			this.message("导出MP3完毕");
			this.loadform.Hide();
			this.dataProgressBar.Visible = false;
		}

		/// <summary>
		/// Runs once the downloads are complete and reads dialogExport.FileName at that moment as
		/// the output path.
		/// </summary>
		private void audiocompound()
		{
			try
			{
				this.loadform.Show();
				this.message("正在导出MP3....");
				this.playerlist.onexport = new PlayerList.EventDelegate(this.onexport);
				this.playerlist.onexportcomplete = new PlayerList.EventDelegate(this.onexportcomplete);
				this.playerlist.export_Action(this.dialogExport.FileName);
			}
			catch (Exception ex)
			{
				this.loadform.loadlabel.Text = "导出音频出错：" + ex.Message;
			}
		}

		private void btnsetting_Click(object sender, EventArgs e)
		{
			this.dialogFont.Font = this.txtarticle.Font;
			if (this.dialogFont.ShowDialog() == DialogResult.OK)
			{
				this.txtarticle.Font = this.dialogFont.Font;
			}
			TextBoxExtend textBoxExtend = new TextBoxExtend();
			this.txtarticle.SelectAll();
			// The size is truncated before multiplying: 10.5 pt gives 10 × 30 = 300. SelectAll
			// applies the spacing to all text, and the next line moves the caret to the end.
			textBoxExtend.LineHeight(this.txtarticle, (int)this.txtarticle.Font.Size * this.lineheight);
			this.txtarticle.Select(this.txtarticle.TextLength, 0);
			this.softconfig.SaveConfig();
		}

		private void txtarticle_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			SystemExtend.openLink(e.LinkText);
		}

		private void menuyanse_Click(object sender, EventArgs e)
		{
			if (this.dialogColor.ShowDialog() == DialogResult.OK)
			{
				this.txtarticle.ForeColor = this.dialogColor.Color;
				this.softconfig.SaveConfig();
			}
		}

		private void memubeijingyanse_Click(object sender, EventArgs e)
		{
			if (this.dialogColor.ShowDialog() == DialogResult.OK)
			{
				this.txtarticle.BackColor = this.dialogColor.Color;
				this.softconfig.SaveConfig();
			}
		}

		/// <summary>
		/// Shows a prompt when nothing is selected.
		/// </summary>
		private bool urlencode(int length)
		{
			return this.urlencode(length, true);
		}

		/// <summary>
		/// Cuts the selection to at most length characters, then UTF-8 URL-encodes it: "你好世界" with
		/// length 2 gives "%e4%bd%a0%e5%a5%bd". Returns false and leaves selectText empty when
		/// nothing is selected.
		/// </summary>
		private bool urlencode(int length, bool tips)
		{
			this.selectText = this.txtarticle.SelectedText;
			if (!string.IsNullOrEmpty(this.selectText))
			{
				if (this.selectText.Length >= length)
				{
					this.selectText = this.selectText.Substring(0, length);
				}
				this.selectText = HttpUtility.UrlEncode(this.selectText, Encoding.UTF8);
				return true;
			}
			if (tips)
			{
				MessageBox.Show("请选择文本");
			}
			return false;
		}

		private void menufanyi_Click(object sender, EventArgs e)
		{
			Translation translation = new Translation();
			translation.txtorigin.Text = this.txtarticle.Text;
			translation.Show();
		}

		/// <summary>
		/// Makes a new ToolForm on each call and keeps only the latest one in toolForm.
		/// </summary>
		private void showToolForm(string uri, string tips)
		{
			this.toolForm = new ToolForm(this);
			this.toolForm.setUrl(uri, tips);
		}

		/// <summary>
		/// Looks up only the first character of the selection.
		/// </summary>
		private void btndictionary_Click(object sender, EventArgs e)
		{
			if (this.urlencode(1))
			{
				this.showToolForm("www.zdic.net/search/?c=3&q=" + this.selectText, "正在加载字典结果...");
			}
		}

		/// <summary>
		/// Looks up the first two characters of the selection.
		/// </summary>
		private void btncidian_Click(object sender, EventArgs e)
		{
			if (this.urlencode(2))
			{
				this.showToolForm("dict.cn/hc2/dict.php?skin=default&q=" + this.selectText, "正在加载词典结果...");
			}
		}

		/// <summary>
		/// Sends at most the first twenty characters of the selection.
		/// </summary>
		private void btnsearcher_Click(object sender, EventArgs e)
		{
			if (this.urlencode(20))
			{
				this.showToolForm("www.aihuaci.com/sousuo/index.aspx?key=" + this.selectText, "正在加载搜索结果...");
			}
		}

		/// <summary>
		/// Reuses one browser window and recreates it only after it has been closed. With no
		/// selection, no prompt is shown and the window goes to the home page.
		/// </summary>
		private void btnshoping_Click(object sender, EventArgs e)
		{
			if (this.browserForm.IsDisposed)
			{
				this.browserForm = new ToolForm();
			}
			if (this.urlencode(10, false))
			{
				this.browserForm.setUrl("zentevio.gouwuke.com/search-" + this.selectText + ".html?oid=YOUR_OID&gsid=YOUR_GSID", "正在加载搜索结果...");
			}
			else
			{
				this.browserForm.setUrl("zentevio.gouwuke.com", "正在进入商城首页...");
			}
		}

		private void menujianyibug_Click(object sender, EventArgs e)
		{
			SystemExtend.openLink("www.reader-vendor.example/feedback/edit.aspx");
		}

		/// <summary>
		/// Stop and pause are only offered while the player reports Playing.
		/// </summary>
		private void menucontrol_DropDownOpened(object sender, EventArgs e)
		{
			this.menustop.Enabled = this.player.Playing;
			this.menupause.Enabled = this.player.Playing;
		}

		/// <summary>
		/// Cut and copy depend on a selection; paste, undo and redo reflect the clipboard and the
		/// text box state when the menu opens.
		/// </summary>
		private void menuedit_DropDownOpened(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(this.txtarticle.SelectedText))
			{
				this.menucut.Enabled = false;
				this.menucopy.Enabled = false;
			}
			else
			{
				this.menucut.Enabled = true;
				this.menucopy.Enabled = true;
			}
			this.menupaste.Enabled = Clipboard.ContainsText();
			this.menuredo.Enabled = this.txtarticle.CanRedo;
			this.menuundo.Enabled = this.txtarticle.CanUndo;
		}

		private void menuselectall_Click(object sender, EventArgs e)
		{
			this.right.selectAll_Click(sender, e);
		}

		private void menucut_Click(object sender, EventArgs e)
		{
			this.right.cut_Click(sender, e);
		}

		private void menucopy_Click(object sender, EventArgs e)
		{
			this.right.copy_Click(sender, e);
		}

		private void menupaste_Click(object sender, EventArgs e)
		{
			this.right.paste_Click(sender, e);
		}

		private void menuundo_Click(object sender, EventArgs e)
		{
			this.right.undo_Click(sender, e);
		}

		private void menuredo_Click(object sender, EventArgs e)
		{
			this.right.redo_Click(sender, e);
		}

		/// <summary>
		/// The value is passed through unchanged, within the bar's -10000 to 0 range.
		/// </summary>
		private void volumeBar_ValueChanged(object sender, EventArgs e)
		{
			this.player.Volume = this.volumeBar.Value;
		}

		/// <summary>
		/// Saved at once, but only read in MainForm_Load, so the change applies from the next
		/// start.
		/// </summary>
		private void menuautoupdate_Click(object sender, EventArgs e)
		{
			this.menuautoupdate.Checked = !this.menuautoupdate.Checked;
			this.softconfig.SaveConfig();
		}

		/// <summary>
		/// Records the href of the element that opened the window, ignoring empty or repeated
		/// links. e.Cancel is left untouched, so the window still opens.
		/// </summary>
		private void noteBrowser_NewWindow(object sender, CancelEventArgs e)
		{
			string href = this.noteBrowser.Document.ActiveElement.GetAttribute("href");
			if (!string.IsNullOrEmpty(href) && !this.notelink.Contains(href))
			{
				this.notelink.Add(href);
			}
		}

		/// <summary>
		/// Needs at least four recorded links; below that the check is undone. Otherwise the right
		/// panel collapses while the box is checked.
		/// </summary>
		private void btnsidebar_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.notelink.Count < 4)
			{
				MessageBox.Show("请做任务：使用此功能需要您至少点击5个不相同的内容！");
				this.btnsidebar.CheckState = CheckState.Unchecked;
			}
			else
			{
				this.SplitContainerBody.Panel2Collapsed = this.btnsidebar.Checked;
			}
		}

		/// <summary>
		/// Needs at least two recorded links or the check is undone. createPlayerList tests
		/// notelink.Count itself, not this box.
		/// </summary>
		private void btncancelattach_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.notelink.Count < 2)
			{
				MessageBox.Show("请做任务：使用此功能需要您至少点击2个不相同的内容！");
				this.btncancelattach.CheckState = CheckState.Unchecked;
			}
		}

	}
}
