/*
 * Builds a text-to-speech request URL from the inherited text and language code, after registering
 * the supported languages by their display names.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace FullRead.Tts
{
    class TtsGoogle : TtsBase
    {
        public TtsGoogle()
        {
            langdict.Add("普通话", "zh-cn");
            langdict.Add("英语", "en");
            langdict.Add("日语", "ja");
            langdict.Add("德语", "de");
            langdict.Add("俄语", "ru");
            langdict.Add("朝鲜语", "ko");
            langdict.Add("葡萄牙语", "pt");
            langdict.Add("阿拉伯语", "ar");
            langdict.Add("西班牙语", "es");

            // Copies each display name into keylist, so it lists the same names as langdict.
            foreach (KeyValuePair<string, string> kv in langdict)
            {
                keylist.Add(kv.Key);
            }
        }

        public override String url()
        {
            // Only matter is URL-encoded; textlen counts its UTF-16 characters, not the encoded
            // bytes.
            return "http://translate.google.cn/translate_tts?ie=UTF-8&q=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&tl=" + lang + "&total=1&idx=0&textlen=" + matter.Length + "&prev=input";
        }
    }
}
