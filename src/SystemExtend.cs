/*
 * Helpers for a stable machine identifier and for opening a web address in the desktop's browser.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace FullRead
{
    /// <summary>
    /// 系统相关的扩展方法
    /// </summary>
    public class SystemExtend
    {
        /// <summary>
        /// 本机的硬件标识，每次启动都相同
        /// </summary>
        public static string getHardWareID()
        {
            // The machine name plus each non-loopback adapter's address, in enumeration order,
            // hashed to 32 hexadecimal characters; adding or removing an adapter changes the
            // result.
            string hardware = Environment.MachineName;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    hardware += nic.GetPhysicalAddress().ToString();
                }
            }
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(hardware));
            return BitConverter.ToString(hash).Replace("-", "");
        }

        /// <summary>
        /// 用系统浏览器打开网页
        /// </summary>
        public static void openLink(string url)
        {
            if (!Regex.IsMatch(url, "^[a-zA-Z][a-zA-Z0-9+.-]*:"))
            {
                url = "http://" + url;
            }
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Mono runs the name as a program; the desktop's opener hands it to the browser.
                Process.Start("xdg-open", url);
            }
            else
            {
                Process.Start(url);
            }
        }
    }
}
