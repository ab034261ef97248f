/*
 * Gives a voice with five languages, some with codes of their own such as eng and jap; the
 * constructor fills langdict and keylist, and url sends the UTF-8 URL-encoded matter with lang as
 * le.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace FullRead.Tts
{
    class TtsYouDao : TtsBase
    {
        public TtsYouDao()
        {
            langdict.Add("普通话", "zh");
            langdict.Add("英语", "eng");
            langdict.Add("日语", "jap");
            langdict.Add("朝鲜语", "ko");
            langdict.Add("法语", "fr");

            foreach (KeyValuePair<string, string> kv in langdict)
            {
                keylist.Add(kv.Key);
            }
        }

        public override String url()
        {
            return "http://tts.youdao.com/fanyivoice?word=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&le=" + lang + "&keyfrom=speaker-target";
        }
    }
}
