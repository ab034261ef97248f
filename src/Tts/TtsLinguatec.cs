/*
 * Gives a voice with seven languages: the constructor fills langdict, then copies its names into
 * keylist, and url joins the UTF-8 URL-encoded matter and the unencoded lang code into one
 * address, so set both before calling it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text;

namespace FullRead.Tts
{
    class TtsLinguatec : TtsBase
    {
        public TtsLinguatec()
        {
            langdict.Add("普通话", "zh");
            langdict.Add("英式英语", "en-gb");
            langdict.Add("美式英语", "en-us");
            langdict.Add("德语", "de");
            langdict.Add("法语", "fr");
            langdict.Add("意大利语", "it");
            langdict.Add("西班牙语", "es");

            foreach (KeyValuePair<string, string> kv in langdict)
            {
                keylist.Add(kv.Key);
            }
        }

        public override String url()
        {
            return "http://www.linguatec.net/onlineservices/vrs15_getmp3?text=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&lang=" + lang;
        }
    }
}
