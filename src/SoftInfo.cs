namespace FullRead
{
    public class SoftInfo
    {
         /// <summary>
        /// 更新信息
        /// </summary>
        public string updateinfo;

    }
}
