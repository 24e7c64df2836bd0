using System.Net;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;


namespace Ixveren
{
    class UtilityForServer
    {
        /// <summary>
        /// make a directory if there is no directory which path points.
        /// </summary>
        /// <param name="path">a directory path</param>
        /// <returns>false if the user declined to create the directory.</returns>
        public static bool createDirectory(string path)
        {
            // The path is treated as a file path, and its parent directory is checked. For
            // example, "C:\a\b.txt" checks "C:\a".
            System.IO.DirectoryInfo dinfo = new System.IO.FileInfo(path).Directory;
            if (!dinfo.Exists)
            {
                if (MessageBox.Show("Will you create " + dinfo, "Creating the directory", MessageBoxButtons.YesNo) ==
                    DialogResult.No)
                    return false;
                // Create also makes any missing intermediate directories.
                dinfo.Create();
            }
            return true;
        }


        /// <summary>
        /// relocate to visible place
        /// </summary>
        /// <param name="location">let's relocate here</param>
        /// <returns>relocated location</returns>
        public static Point relocateToScreen(Point location)
        {
            // The point must lie inside some screen, with the right and bottom edges excluded.
            foreach (Screen s in Screen.AllScreens)
                if (s.Bounds.X <= location.X && location.X < s.Bounds.Right && s.Bounds.Y <= location.Y && location.Y < s.Bounds.Bottom)
                    return location;

            // Off-screen points fall back to the virtual-screen origin.
            return new Point(0, 0);
        }


        /// <summary>
        /// get an IP address.
        /// </summary>
        /// <returns>the IP address.</returns>
        public static string getIPAddress()
        {
            //ローカルホストのアドレスを，利用可能なすべての配列で取得する。
            IPAddress[] ips = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
            // Returns the first IPv4 address in resolution order and skips IPv6.
            foreach (IPAddress ip in ips)
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return ip.ToString();

            // Empty when the host has no IPv4 address.
            return "";
        }
    }
}
