/*
 * Attaches a right-click menu to a RichTextBox. The reading and lookup items are public and get no
 * handlers here, so their actions come from whoever holds this object. The editing items call the
 * text box's own commands, and each time the menu opens they are enabled to match the selection,
 * the clipboard and the undo state.
 */
using System;
using System.Windows.Forms;

namespace FullRead
{
    /// <summary>
    /// 文本框的右键菜单
    /// 朗读、查询与编辑命令
    /// </summary>
    public class RichTextBoxRightContextMenu
    {
        private RichTextBox textbox;
        private ContextMenuStrip menu = new ContextMenuStrip();
        public ToolStripMenuItem read = new ToolStripMenuItem("朗读");
        public ToolStripMenuItem readselected = new ToolStripMenuItem("朗读选中");
        public ToolStripMenuItem readstartpiont = new ToolStripMenuItem("从此处朗读");
        public ToolStripMenuItem zidian = new ToolStripMenuItem("字典");
        public ToolStripMenuItem cidian = new ToolStripMenuItem("词典");
        public ToolStripMenuItem search = new ToolStripMenuItem("搜索");
        public ToolStripMenuItem shoping = new ToolStripMenuItem("购物客");
        private ToolStripMenuItem selectall = new ToolStripMenuItem("全选");
        private ToolStripMenuItem cut = new ToolStripMenuItem("剪切");
        private ToolStripMenuItem copy = new ToolStripMenuItem("复制");
        private ToolStripMenuItem paste = new ToolStripMenuItem("粘贴");
        private ToolStripMenuItem undo = new ToolStripMenuItem("撤销");
        private ToolStripMenuItem redo = new ToolStripMenuItem("还原");

        public RichTextBoxRightContextMenu(RichTextBox textbox)
        {
            this.textbox = textbox;
            selectall.Click += new EventHandler(selectAll_Click);
            cut.Click += new EventHandler(cut_Click);
            copy.Click += new EventHandler(copy_Click);
            paste.Click += new EventHandler(paste_Click);
            undo.Click += new EventHandler(undo_Click);
            redo.Click += new EventHandler(redo_Click);
            // The order here is the order shown, with separators between the reading, lookup and
            // editing groups.
            menu.Items.AddRange(new ToolStripItem[] { read, readselected, readstartpiont, new ToolStripSeparator(), zidian, cidian, search, shoping, new ToolStripSeparator(), selectall, cut, copy, paste, undo, redo });
            menu.Opening += new System.ComponentModel.CancelEventHandler(menu_Opening);
            // Assigning the strip replaces any menu the text box already had.
            textbox.ContextMenuStrip = menu;
        }

        private void menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Checked at every opening, because the selection and the clipboard change between
            // openings.
            cut.Enabled = copy.Enabled = !string.IsNullOrEmpty(textbox.SelectedText);
            paste.Enabled = Clipboard.ContainsText();
            undo.Enabled = textbox.CanUndo;
            redo.Enabled = textbox.CanRedo;
        }

        public void selectAll_Click(object sender, EventArgs e)
        {
            textbox.SelectAll();
        }

        public void cut_Click(object sender, EventArgs e)
        {
            textbox.Cut();
        }

        public void copy_Click(object sender, EventArgs e)
        {
            textbox.Copy();
        }

        /// <summary>
        /// 粘贴剪贴板中的文本
        /// </summary>
        public void paste_Click(object sender, EventArgs e)
        {
            // Mono's rich text on the clipboard garbles Chinese characters, so the plain text is pasted.
            textbox.Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
        }

        public void undo_Click(object sender, EventArgs e)
        {
            textbox.Undo();
        }

        public void redo_Click(object sender, EventArgs e)
        {
            textbox.Redo();
        }
    }
}
