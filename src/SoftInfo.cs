namespace FullRead
{
    /// <summary>
    /// Public field with no initializer, so updateinfo is null until assigned.
    /// </summary>
    public class SoftInfo
    {
         /// <summary>
        /// 更新信息
        /// </summary>
        public string updateinfo;

    }
}
