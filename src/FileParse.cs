/*
 * Turns an imported document into plain text, choosing the reader by file extension. A txt file is
 * decoded, docx paragraphs are read from its XML, doc text is rebuilt from the piece table of the
 * compound file, and pdf pages are extracted in content order. Lines are separated by \n, and an
 * unknown extension throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using OpenMcdf;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace FullRead
{
    /// <summary>
    /// 导入文件解析，支持txt、doc、docx、pdf
    /// </summary>
    public class FileParse
    {
        private string path;

        /// <summary>
        /// 文件解析
        /// </summary>
        /// <param name="path">文件路径</param>
        public FileParse(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 按扩展名读取文件中的文本
        /// </summary>
        public string parse()
        {
            switch (Path.GetExtension(this.path).ToLowerInvariant())
            {
                case ".txt": return this.parseTxt();
                case ".docx": return this.parseDocx();
                case ".doc": return this.parseDoc();
                case ".pdf": return this.parsePdf();
                default: throw new Exception("不支持的文件格式");
            }
        }

        /// <summary>
        /// txt：有BOM按BOM，合法UTF-8按UTF-8，否则按GB2312
        /// </summary>
        private string parseTxt()
        {
            try
            {
                // The decoder throws on invalid bytes, so non-UTF-8 text raises
                // DecoderFallbackException; a byte order mark, when present, overrides it.
                using (StreamReader reader = new StreamReader(this.path, new UTF8Encoding(false, true), true))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (DecoderFallbackException)
            {
                // The file is read again from the start, so text decoded before the error is not
                // kept.
                return File.ReadAllText(this.path, Encoding.GetEncoding("GB2312"));
            }
        }

        /// <summary>
        /// docx：word/document.xml中的段落，每段一行
        /// </summary>
        private string parseDocx()
        {
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            using (ZipArchive zip = new ZipArchive(File.OpenRead(this.path), ZipArchiveMode.Read))
            using (Stream xml = zip.GetEntry("word/document.xml").Open())
            {
                // Only the children of a run count: t gives its text, br a line break and tab a
                // tab, while run properties give nothing. Paragraphs are joined with \n, so an
                // empty paragraph yields an empty line.
                return string.Join("\n", XDocument.Load(xml).Descendants(w + "p").Select(p => string.Concat(
                    p.Descendants().Where(e => e.Parent.Name == w + "r").Select(e => e.Name == w + "t" ? e.Value
                        : e.Name == w + "br" ? "\n" : e.Name == w + "tab" ? "\t" : ""))));
            }
        }

        /// <summary>
        /// doc：按FIB与Clx中的片段表读取正文
        /// </summary>
        private string parseDoc()
        {
            using (RootStorage root = RootStorage.OpenRead(this.path))
            {
                byte[] word = readAll(root.OpenStream("WordDocument"));
                // This flag in the WordDocument header chooses which table stream holds the piece
                // table.
                bool table1 = (BitConverter.ToUInt16(word, 0x0A) & 0x0200) != 0;
                byte[] table = readAll(root.OpenStream(table1 ? "1Table" : "0Table"));
                // Starting at the offset stored at 0x1A2, entries tagged 0x01 are skipped by their
                // two-byte size plus 3 header bytes, until the 0x02 entry that holds the piece
                // table.
                int pos = BitConverter.ToInt32(word, 0x1A2);
                while (table[pos] == 0x01) pos += 3 + BitConverter.ToInt16(table, pos + 1);
                if (table[pos] != 0x02) throw new Exception("无法读取doc文件");
                // After the tag byte and the four-byte size come n+1 character positions of 4
                // bytes each and n descriptors of 8 bytes each. So a size of 28 gives n = (28 - 4)
                // / 12 = 2.
                int n = (BitConverter.ToInt32(table, pos + 1) - 4) / 12, cps = pos + 5;
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < n; i++)
                {
                    int count = BitConverter.ToInt32(table, cps + i * 4 + 4) - BitConverter.ToInt32(table, cps + i * 4);
                    // The file offset sits two bytes into the piece's 8-byte descriptor.
                    uint fc = BitConverter.ToUInt32(table, cps + (n + 1) * 4 + i * 8 + 2);
                    // With the 0x40000000 bit set, the piece is one byte per character in code
                    // page 1252, starting at half the masked offset. Otherwise it is UTF-16
                    // starting at the offset, two bytes per character.
                    if ((fc & 0x40000000) != 0) text.Append(Encoding.GetEncoding(1252).GetString(word, (int)(fc & 0x3FFFFFFF) / 2, count));
                    else text.Append(Encoding.Unicode.GetString(word, (int)fc, count * 2));
                }
                // 只取正文(ccpText)；段落、单元格标记换行；域只保留结果；去掉其它控制字符
                StringBuilder result = new StringBuilder();
                // One entry per open field: true while its code is being read, false once its
                // separator is seen. In nested fields, characters stay hidden while any enclosing
                // code is open.
                Stack<bool> field = new Stack<bool>();
                foreach (char c in text.ToString(0, Math.Min(BitConverter.ToInt32(word, 0x4C), text.Length)))
                {
                    if (c == '\x13') field.Push(true);
                    else if (c == '\x14' && field.Count > 0) { field.Pop(); field.Push(false); }
                    else if (c == '\x15' && field.Count > 0) field.Pop();
                    else if (field.Contains(true)) continue;
                    else if (c == '\r' || c == '\x07' || c == '\x0B' || c == '\x0C') result.Append('\n');
                    else if (c >= ' ' || c == '\t') result.Append(c);
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// pdf：逐页读取文本
        /// </summary>
        private string parsePdf()
        {
            using (PdfDocument pdf = PdfDocument.Open(this.path))
            {
                return string.Join("\n", pdf.GetPages().Select(p => ContentOrderTextExtractor.GetText(p)));
            }
        }

        /// <summary>
        /// Takes ownership of the stream and disposes it after copying.
        /// </summary>
        private static byte[] readAll(Stream stream)
        {
            using (stream)
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
