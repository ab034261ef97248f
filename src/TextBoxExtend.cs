using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FullRead
{
    /// <summary>
    /// 文本框的扩展方法
    /// </summary>
    public class TextBoxExtend
    {
        /// <summary>
        /// 设置选中段落的行距，单位为缇（1/20磅）
        /// 通过选中文本的RTF设置，\slmult0表示固定行距
        /// </summary>
        public void LineHeight(RichTextBox textbox, int height)
        {
            string spacing = "\\sl" + height + "\\slmult0";
            string rtf = Regex.Replace(textbox.SelectedRtf, "\\\\sl-?\\d+(\\\\slmult\\d)?", "");
            if (Regex.IsMatch(rtf, "\\\\pard(?![a-z])"))
            {
                rtf = Regex.Replace(rtf, "\\\\pard(?![a-z])", "\\pard" + spacing);
            }
            else
            {
                rtf = Regex.Replace(rtf, "^\\{\\\\rtf1", "{\\rtf1\\pard" + spacing);
            }
            textbox.SelectedRtf = rtf;
        }
    }
}
