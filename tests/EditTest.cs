/*
 * Drives the main form's edit commands through their handlers and through the text box's
 * right-click menu. Cut, copy and paste must be disabled with no selection and an empty clipboard
 * and enabled once there is one, and select all, copy, cut, paste, undo and redo must change the
 * text and clipboard as expected. Each test clears the clipboard first, so enabling is judged from
 * a known state.
 */
using System.Windows.Forms;
using Xunit;

namespace FullRead.Tests
{
    public class EditTest
    {
        /// <summary>
        /// Finds a top-level item of the menu by its shown text, or null if none matches; submenus
        /// are not searched.
        /// </summary>
        static ToolStripItem Item(ToolStrip menu, string text)
        {
            foreach (ToolStripItem item in menu.Items)
            {
                if (item.Text == text) return item;
            }
            return null;
        }

        [Fact]
        public void EditMenuCommandsAndTheirEnabling()
        {
            Ui.Run(form =>
            {
                RichTextBox box = form.txtarticle;
                box.Text = "甲乙丙";
                Clipboard.Clear();
                // Cursor at the end with nothing selected and an empty clipboard, so opening the
                // menu should disable all three.
                box.Select(3, 0);
                Ui.Click(form, "menuedit_DropDownOpened");
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "menucut").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "menucopy").Enabled);
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "menupaste").Enabled);

                Ui.Click(form, "menuselectall_Click");
                Assert.Equal("甲乙丙", box.SelectedText);
                Ui.Click(form, "menuedit_DropDownOpened");
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "menucut").Enabled);
                Ui.Click(form, "menucopy_Click");
                Assert.Equal("甲乙丙", Clipboard.GetText());
                // Selecting only 乙 means cutting leaves 甲丙 and puts 乙 on the clipboard for the
                // paste at index 2.
                box.Select(1, 1);
                Ui.Click(form, "menucut_Click");
                Assert.Equal("甲丙", box.Text);
                Ui.Click(form, "menuedit_DropDownOpened");
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "menupaste").Enabled);
                box.Select(2, 0);
                Ui.Click(form, "menupaste_Click");
                Assert.Equal("甲丙乙", box.Text);
                // Undo takes back only the paste, and redo puts it back.
                Ui.Click(form, "menuundo_Click");
                Assert.Equal("甲丙", box.Text);
                Ui.Click(form, "menuredo_Click");
                Assert.Equal("甲丙乙", box.Text);
            });
        }

        [Fact]
        public void RightClickMenuHoldsTheCommandsAndEnablesThemLikeTheEditMenu()
        {
            Ui.Run(form =>
            {
                RichTextBox box = form.txtarticle;
                ContextMenuStrip menu = box.ContextMenuStrip;
                foreach (string text in new[] { "朗读", "朗读选中", "从此处朗读", "字典", "词典", "搜索", "购物客", "全选", "剪切", "复制", "粘贴", "撤销", "还原" })
                {
                    Assert.NotNull(Item(menu, text));
                }
                box.Text = "一二";
                box.Select(0, 0);
                Clipboard.Clear();
                // Each check follows a fresh Show, so enabling reflects the current selection and
                // clipboard.
                menu.Show(form, 10, 10);
                Assert.False(Item(menu, "剪切").Enabled);
                Assert.False(Item(menu, "粘贴").Enabled);
                Item(menu, "全选").PerformClick();
                menu.Show(form, 10, 10);
                Assert.True(Item(menu, "剪切").Enabled);
                Item(menu, "复制").PerformClick();
                box.Select(2, 0);
                menu.Show(form, 10, 10);
                Assert.True(Item(menu, "粘贴").Enabled);
                Item(menu, "粘贴").PerformClick();
                Assert.Equal("一二一二", box.Text);
            });
        }
    }
}
