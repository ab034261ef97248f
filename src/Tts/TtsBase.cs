using System;
using System.Collections.Generic;

namespace FullRead.Tts
{
    /// <summary>
    /// 语音服务基类
    /// 每个语音服务给出自己的语言列表与合成地址
    /// </summary>
    public abstract class TtsBase
    {
        /// <summary>
        /// 语言显示名称与服务语言代码
        /// </summary>
        public Dictionary<string, string> langdict = new Dictionary<string, string>();
        /// <summary>
        /// 语言显示名称，按加入的顺序
        /// </summary>
        public List<string> keylist = new List<string>();
        /// <summary>
        /// 需要朗读的文本
        /// </summary>
        public string matter;
        /// <summary>
        /// 服务语言代码
        /// </summary>
        public string lang;
        protected string appid;

        /// <summary>
        /// 合成matter的音频地址
        /// </summary>
        public abstract String url();

        /// <summary>
        /// 附加服务需要的appid
        /// </summary>
        public void subjoin(string appid)
        {
            this.appid = appid;
        }

        /// <summary>
        /// 附在朗读文本之后的朗读申明
        /// </summary>
        public string appendrow()
        {
            return "本文由Easy全文朗读为您朗读，欢迎访问www.reader-vendor.example。";
        }
    }
}
