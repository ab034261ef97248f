/*
 * Gives a voice with ten languages that also needs an appid: the constructor fills langdict and
 * copies its names into keylist, and url builds a Speak request for mp3 audio from the URL-encoded
 * appid, the UTF-8 URL-encoded matter and lang.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace FullRead.Tts
{
    class TtsMicrosoft : TtsBase
    {
        public TtsMicrosoft()
        {
            langdict.Add("普通话", "zh-CHS");
            langdict.Add("英语", "en");
            langdict.Add("日语", "ja");
            langdict.Add("德语", "de");
            langdict.Add("法语", "fr");
            langdict.Add("俄语", "ru");
            langdict.Add("朝鲜语", "ko");
            langdict.Add("西班牙语", "es");
            langdict.Add("意大利语", "it");
            langdict.Add("葡萄牙语", "pt");

            foreach (KeyValuePair<string, string> kv in langdict)
            {
                keylist.Add(kv.Key);
            }
        }

        /// <summary>
        /// This is the only voice here whose address carries appid, so subjoin has to run before
        /// url.
        /// </summary>
        public override String url()
        {
            // The appid comes from the translator page through subjoin.
            return "http://api.microsofttranslator.com/V2/Http.svc/Speak?appId=" + HttpUtility.UrlEncode(appid) + "&text=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&language=" + lang + "&format=audio/mp3";
        }
    }
}
