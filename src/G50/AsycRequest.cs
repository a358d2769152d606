/*
 * Holds the state for reading from a socket: the socket, a fixed 40 KB receive buffer, accumulated
 * text content and a package counter, plus single-character delimiter constants.
 */
using System.Net.Sockets;
namespace G50
{
    public class AsycRequest
    {
        public const char dot = '.';

        public const char plus = '+';

        public const char comma = ',';

        public const char sector = ':';

        public const char separator = '|';

        public const char packager = '>';

        public const int recievingBuffSize = 40*1024;

        public byte[] recievingBuffer = new byte[recievingBuffSize];

        public Socket socket;

        public string content = string.Empty;

        internal int package_num;
    }
}
