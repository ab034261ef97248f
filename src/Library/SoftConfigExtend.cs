/*
 * Loads and saves the reading window's settings through the SoftConfig base, keyed by its myid
 * value. The constructor caches the form's article text box. ApplyConfig restyles that box from
 * the stored fields, and SaveConfig reads it back together with the loop, auto-update and sidebar
 * toggles. SaveConfig writes the same field names that ApplyConfig reads, so colours and flags
 * round-trip: colours as ToArgb integers, flags as 1 or 0.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DataBaseHelper;
namespace FullRead.Library
{
    /// <summary>
    /// 存储MainForm窗体的配置
    /// 设置实体为表FormConf
    /// </summary>
    public class SoftConfigExtend : SoftConfig
    {
        public MainForm form;
        public Font font;
        RichTextBox textbox;
        /// <summary>
        /// 实例化主窗体配置
        /// </summary>
        /// <param name="form"></param>
        public SoftConfigExtend(MainForm form)
        {
            this.form = form;
            this.textbox = this.form.txtarticle;
        }
        /// <summary>
        /// 初始MainForm配置
        /// </summary>
        public void ApplyConfig()
        {
            // Settings are applied only when first_rows is true; otherwise every control keeps its
            // current look.
            if (this.select().where("myid=" + base["myid"]).first_rows)
            {
                form.menuloop.Checked = base["loopread"] == "1";
                // The value is stored as the signed integer from ToArgb in SaveConfig; a value
                // that is not an integer makes Convert.ToInt32 throw.
                textbox.ForeColor = Color.FromArgb(Convert.ToInt32(base["forecolor"]));
                textbox.BackColor = Color.FromArgb(Convert.ToInt32(base["backcolor"]));
                form.menuautoupdate.Checked = base["autoupdate"] == "1";
                FontStyle fontStyle = FontStyle.Regular;
                // Parses the comma-separated text that FontStyle's ToString gives: "Bold, Italic"
                // splits and trims to Bold and Italic, which combine as Bold|Italic. Unknown names
                // are skipped, and Regular adds nothing because its value is zero.
                foreach (string style in base["fontstyle"].Split(','))
                {
                    switch (style.Trim())
                    {
                        case "Bold":
                            fontStyle |= FontStyle.Bold;
                            break;
                        case "Regular":
                            fontStyle |= FontStyle.Regular;
                            break;
                        case "Italic":
                            fontStyle |= FontStyle.Italic;
                            break;
                        case "Underline":
                            fontStyle |= FontStyle.Underline;
                            break;
                        case "Strikeout":
                            fontStyle |= FontStyle.Strikeout;
                            break;
                    }
                }
                textbox.Font = new Font(base["fontfamily"], Convert.ToSingle(base["fontsize"]), fontStyle);
                // One value drives both controls: "1" checks the sidebar button and also collapses
                // Panel2.
                form.SplitContainerBody.Panel2Collapsed = form.btnsidebar.Checked = base["sidebar"] == "1";
            }
        }
        /// <summary>
        /// 保存MainForm配置
        /// </summary>
        public void SaveConfig()
        {
            this.font = textbox.Font;
            // Flags are written as 1 or 0 because ApplyConfig treats only "1" as checked.
            base.keyvalue("loopread", form.menuloop.Checked ? 1 : 0);
            base.keyvalue("fontsize", this.font.Size.ToString());
            base.keyvalue("fontfamily", this.font.Name);
            base.keyvalue("fontstyle", this.font.Style);
            base.keyvalue("forecolor", textbox.ForeColor.ToArgb().ToString());
            base.keyvalue("backcolor", textbox.BackColor.ToArgb().ToString());
            base.keyvalue("lineheight", form.lineheight.ToString());
            base.keyvalue("sidebar", form.btnsidebar.Checked ? 1 : 0);
            base.keyvalue("autoupdate", form.menuautoupdate.Checked ? "1" : "0");
            if (new SoftConfig().select().where("myid=" + base["myid"]).isexist())
            {
                base.remove(new string[] { "myid" });
                this.update().where("myid=" + base["myid"]).submit();                
            }
            else
            {
                this.append().submit();
            }
            base.remove(new string[0]);
        }
    }
}
