/*
 * Holds the state for one asynchronous socket receive (socket, a 40960-byte buffer, collected text
 * and a package count), plus shared single-character constants.
 */
using System.Net.Sockets;

namespace G49
{
    public class AsycRequest
    {
        public Socket socket;                               // 次一的ssocket
        public byte[] recievingBuffer = new byte[40960];    // 回收buff為 40960
        public string content = string.Empty;               // 內容為空
        internal int package_num;                           // package 數量


        public const char dot = '.';        //.
        public const char plus = '+';       //+
        public const char comma = ',';      //,
        public const char sector = ':';     //:
        public const char separator = '|';  //|
        public const char packager = '>';   //>

        /// <summary>
        /// Equals the size recievingBuffer is created with, but the two are set separately, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const int recievingBuffSize = 40960;     // 二進位資料
    }

}
