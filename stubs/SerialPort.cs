// Stand-in for System.IO.Ports.SerialPort, compiled in only when not building on Windows.
// Mono's own SerialPort cannot serve the panel here: its ReceivedBytesThreshold setter throws,
// it never raises DataReceived, and it cannot open a pseudo-terminal. This class opens the
// named tty device through libc, reads it on a background thread and raises DataReceived there,
// as .NET does. Only the members frmES410 calls are here; line settings are kept, not applied.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;
        private const int TCIFLUSH = 0;

        [StructLayout( LayoutKind.Sequential )]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport( "libc", SetLastError = true )]
        private static extern int open( string path, int flags );
        [DllImport( "libc", SetLastError = true )]
        private static extern int close( int fd );
        [DllImport( "libc", SetLastError = true )]
        private static extern int tcflush( int fd, int queue );
        [DllImport( "libc", SetLastError = true )]
        private static extern int poll( ref PollFd fds, UIntPtr nfds, int timeout );
        [DllImport( "libc", SetLastError = true )]
        private static extern IntPtr read( int fd, byte[] buf, IntPtr count );
        [DllImport( "libc", SetLastError = true )]
        private static extern IntPtr write( int fd, byte[] buf, IntPtr count );

        private volatile int _fd = -1;
        private Thread _reader;
        private readonly Queue<byte> _received = new Queue<byte>();

        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public StopBits StopBits { get; set; }
        /// <summary>
        /// The threshold is only stored here: DataReceived fires after every read of one byte or
        /// more, while .NET waits until at least ReceivedBytesThreshold bytes are buffered.
        /// </summary>
        public int ReceivedBytesThreshold { get; set; }
        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return _fd >= 0; }
        }

        public static string[] GetPortNames()
        {
            string[] prefixes = { "ttyS", "ttyUSB", "ttyACM" };
            return Directory.GetFiles( "/dev" )
                .Where( p => prefixes.Any( Path.GetFileName( p ).StartsWith ) ).ToArray();
        }

        /// <summary>
        /// Opening a port that is already open is not refused here, whereas .NET throws
        /// InvalidOperationException.
        /// </summary>
        public void Open()
        {
            int fd = open( PortName, O_RDWR | O_NOCTTY );
            if( fd < 0 )
                throw new IOException( "Cannot open " + PortName + " (errno " + Marshal.GetLastWin32Error() + ")" );
            tcflush( fd, TCIFLUSH );     // a closed port receives nothing: drop what came before
            _fd = fd;
            _reader = new Thread( ReadLoop ) { IsBackground = true };
            _reader.Start( fd );
        }

        public void Close()
        {
            int fd = _fd;
            _fd = -1;
            if( _reader != null )
                _reader.Join();
            _reader = null;
            if( fd >= 0 )
                close( fd );
            DiscardInBuffer();
        }

        private void ReadLoop( object state )
        {
            int fd = (int)state;
            byte[] buf = new byte[ 256 ];
            PollFd p = new PollFd { fd = fd, events = POLLIN };
            while( _fd == fd )
            {
                if( poll( ref p, (UIntPtr)1, 100 ) <= 0 )
                    continue;
                int n = (int)read( fd, buf, (IntPtr)buf.Length );
                if( n <= 0 )
                    break;      // the line is gone
                lock( _received )
                {
                    for( int i = 0; i < n; i++ )
                        _received.Enqueue( buf[ i ] );
                }
                // The handler gets null event args here, while .NET passes a
                // SerialDataReceivedEventArgs that says whether characters or an end of file
                // arrived.
                SerialDataReceivedEventHandler handler = DataReceived;
                if( handler != null )
                    handler( this, null );
            }
        }

        public int BytesToRead
        {
            get { lock( _received ) { return _received.Count; } }
        }

        /// <summary>
        /// Returns at once, with 0 when nothing is queued, and also works on a closed port; .NET's
        /// Read blocks until a byte arrives or ReadTimeout passes, and throws when the port is
        /// closed.
        /// </summary>
        public int Read( byte[] buffer, int offset, int count )
        {
            lock( _received )
            {
                int n = Math.Min( count, _received.Count );
                for( int i = 0; i < n; i++ )
                    buffer[ offset + i ] = _received.Dequeue();
                return n;
            }
        }

        public void DiscardInBuffer()
        {
            lock( _received ) { _received.Clear(); }
        }

        public void Write( byte[] buffer, int offset, int count )
        {
            byte[] data = buffer.Skip( offset ).Take( count ).ToArray();
            while( data.Length > 0 )
            {
                int n = (int)write( _fd, data, (IntPtr)data.Length );
                if( n < 0 )
                    throw new IOException( "Cannot write to " + PortName );
                data = data.Skip( n ).ToArray();
            }
        }
    }
}
