using System.Windows.Forms;

namespace FullRead
{
    /// <summary>
    /// 音量条，取值从-10000（静音）到0（最大）
    /// </summary>
    public class VolumeBar : TrackBar
    {
    }
}
