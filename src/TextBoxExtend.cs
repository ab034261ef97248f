/*
 * Rewrites the selected text as a small RTF fragment carrying the line spacing and the box's
 * current font, escaping the text so it passes through the RTF parser.
 */
using System;
using System.Drawing;
using System.Text;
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
        /// 选中的文本以带\sl的RTF重新写入，字体与字形不变
        /// </summary>
        public void LineHeight(RichTextBox textbox, int height)
        {
            Font font = textbox.Font;
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi{\\fonttbl{\\f0 ");
            escape(rtf, font.Name);
            // \slmult0 makes \sl an absolute value in twips; \fs takes half-points, so 10.5 pt
            // becomes 21.
            rtf.Append(";}}\\pard\\sl" + height + "\\slmult0\\f0\\fs" + (int)Math.Round(font.SizeInPoints * 2));
            rtf.Append((font.Bold ? "\\b" : "") + (font.Italic ? "\\i" : "") + (font.Underline ? "\\ul" : "") + (font.Strikeout ? "\\strike" : "") + " ");
            escape(rtf, textbox.SelectedText);
            textbox.SelectedRtf = rtf.Append("}").ToString();
        }

        /// <summary>
        /// 文本写成RTF：换行为\par，非ASCII字符为\uN?
        /// </summary>
        private void escape(StringBuilder rtf, string text)
        {
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    rtf.Append("\\par ");
                }
                else if (c == '\\' || c == '{' || c == '}')
                {
                    rtf.Append('\\').Append(c);
                }
                else if (c > 127)
                {
                    rtf.Append("\\u" + (short)c + "?");
                }
                else
                {
                    rtf.Append(c);
                }
            }
        }
    }
}
