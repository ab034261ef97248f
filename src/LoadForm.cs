/*
 * A small topmost wait window that shows an icon and a message. A user close is cancelled and
 * turned into a hide, so the same instance can be shown again. ResetPosition centres it over the
 * owner form, or over the screen when there is none. If it is hidden while focused, it hands focus
 * back to the owner's innermost active control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace FullRead
{
    /// <summary>
    /// 显示加载等待信息
    /// 该窗体不可关闭，会阻止其他操作
    /// </summary>
    public partial class LoadForm : Form
    {
        private Form _form;
        public LoadForm()
        {
            InitializeComponent();
        }
        public LoadForm(Form form)
        {
            InitializeComponent();
            _form = form;
        }
        private void LoadForm_Load(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// 直接设定窗体默认位置
        /// </summary>
        public void ResetPosition()
        {
            Point point = new Point(Screen.FromRectangle(this.Bounds).WorkingArea.Size);            
            point.X = point.X / 2;
            point.Y = point.Y / 2;
            if (_form != null)
            {
                point = new Point(_form.Location.X + _form.Width / 2, _form.Location.Y + _form.Height / 2);
            }
            // Centres the window on the chosen point: an owner at (100,100) sized 800x600 gives
            // (500,400), so a 300x80 window lands at (350,360).
            point.X = point.X - this.Width / 2;
            point.Y = point.Y - this.Height / 2;
            this.Location = point;
            //重置加载和文字坐标
            this.loadingico.Location = new Point(this.loadingico.Location.X, (this.Height - this.loadingico.Height) / 2 - 15);
            this.loadlabel.Location = new Point(this.loadlabel.Location.X, (this.Height - this.loadlabel.Height) / 2 - 15);
            this.Focus();
        }

        private void LoadForm_VisibleChanged(object sender, EventArgs e)
        {
            // Mono leaves the keyboard focus on this form once it is hidden. As on Windows, it goes
            // back to the active control of the form below.
            Form form = _form ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
            if (!this.Visible && this.Focused && form != null && form != this)
            {
                Control control = form;
                // Follows ActiveControl down through nested containers, e.g. from the form to a
                // split container to a text box, so that focus lands on the innermost control.
                while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
                {
                    control = ((ContainerControl)control).ActiveControl;
                }
                control.Focus();
            }
        }

        private void LoadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.ControlBox = false;
            // Closes for other reasons, such as application exit, go ahead; the window is hidden
            // either way.
            e.Cancel = e.CloseReason == CloseReason.UserClosing;            
            this.Hide();
        }
    }

}
