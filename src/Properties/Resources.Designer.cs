namespace FullRead.Properties
{
    /// <summary>
    /// 强类型资源类，用于查找本地化的字符串和图片
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("FullRead.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap dictionary
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("dictionary"); }
        }

        internal static global::System.Drawing.Bitmap cidian
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cidian"); }
        }

        internal static global::System.Drawing.Bitmap seacher
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("seacher"); }
        }

        internal static global::System.Drawing.Bitmap player
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("player"); }
        }

        internal static global::System.Drawing.Bitmap pause
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pause"); }
        }

        internal static global::System.Drawing.Bitmap stop
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stop"); }
        }
    }
}
