/*
 * Parses sample files in five formats and checks that each gives the same two paragraphs, and that
 * an unsupported extension throws.
 */
using System;
using System.IO;
using System.Linq;
using FullRead;
using Xunit;

namespace FullRead.Tests
{
    /// <summary>
    /// FileParse各格式解析测试
    /// </summary>
    public class FileParseTest
    {
        [Theory]
        [InlineData("gb2312.txt")]
        [InlineData("utf8.txt")]
        [InlineData("sample.docx")]
        [InlineData("sample.doc")]
        [InlineData("sample.pdf")]
        public void ParseReadsBothParagraphs(string name)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
            // Splitting on both \r and \n and dropping blank lines makes the check the same for
            // CRLF, LF or extra empty lines.
            string[] lines = new FileParse(path).parse().Split('\r', '\n')
                .Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Equal("你好，世界。Hello world.", lines[0]);
            Assert.Equal("这是第二段。This is the second paragraph.", lines[1]);
        }

        [Fact]
        public void ParseRejectsOtherExtensions()
        {
            // Assert.Throws matches only an exception of exactly type Exception, not a subclass.
            Exception e = Assert.Throws<Exception>(() => new FileParse("a.rtf").parse());
            Assert.Contains("不支持", e.Message);
        }
    }
}
