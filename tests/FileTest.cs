/*
 * Imports the sample docx through the open handler and checks its two paragraphs become two lines
 * split by a single \n, then saves to a temp txt and imports that file back to the same text.
 */
using System;
using System.IO;
using Xunit;

namespace FullRead.Tests
{
    public class FileTest
    {
        [Fact]
        public void OpenTidiesTheDocumentAndSaveWritesItBack()
        {
            Ui.Run(form =>
            {
                string docx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.docx");
                Ui.Answer(() => Ui.Click(form, "importbtn_Click"), docx);
                Assert.Equal("你好，世界。Hello world.\n这是第二段。This is the second paragraph.", form.txtarticle.Text);

                string txt = Path.Combine(Path.GetTempPath(), "fullread-save.txt");
                File.Delete(txt);
                Ui.Answer(() => Ui.Click(form, "btnsave_Click"), txt);
                // The saved file may end lines with \r\n, so those are folded to \n before
                // comparing.
                Assert.Equal(form.txtarticle.Text, File.ReadAllText(txt).Replace("\r\n", "\n"));

                form.txtarticle.Text = "";
                Ui.Answer(() => Ui.Click(form, "importbtn_Click"), txt);
                Assert.Equal("你好，世界。Hello world.\n这是第二段。This is the second paragraph.", form.txtarticle.Text);
            });
        }
    }
}
