/*
 * Drives a serial-attached ES-410 from a small WinForms panel: it lists the COM ports, reopens the
 * last port used, and restores the saved time zone, time mode, offset and cable length. Bytes from
 * the device arrive on the port's DataReceived event and are split into CR/LF-terminated lines;
 * any 22-character line in the expected date/time layout is parsed and shown in the clock label.
 * The Set button reads the text boxes, saves the settings, and sends a fixed sequence of
 * "@@"-prefixed binary commands built by SendSettings, each framed by SendCommand with an XOR
 * checksum and CR LF. The _loading flag stops the combo-box handlers from reconnecting or saving
 * while the constructor sets controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;

namespace ES410
{
    public partial class frmES410 : Form
    {
        /// <summary>
        /// Set by the first DataReceived event, not by opening the port, so "connected" means the
        /// device has sent bytes; cleared on close or reopen.
        /// </summary>
        private bool _IsConnected = false;

        /// <summary>
        /// Write index into _receiveBuffer for the line being built; reset to 0 after each
        /// terminator or when a line passes 199 bytes.
        /// </summary>
        private int _receivePtr = 0;
        /// <summary>
        /// Holds the current line; only the first 200 bytes are ever used because of the overflow
        /// reset in ProcessSerialBytes.
        /// </summary>
        private byte[] _receiveBuffer = new byte[ 1024 ];
        /// <summary>
        /// Scratch buffer for one DataReceived read; a backlog larger than its 300 bytes is
        /// discarded, not read in parts.
        /// </summary>
        private byte[] InBuf = new byte[ 300 ];
        /// <summary>
        /// False until a CR or LF has been seen, so a partial line caught mid-stream after opening,
        /// or after an overflow, is never parsed.
        /// </summary>
        private bool _timeBoot = false;
           
        public frmES410()
        {
            InitializeComponent();
            PopulatePorts();
            _loading = true;

            // DataReceived runs off the UI thread, and its handlers set label, status and button
            // properties directly; this turns off the check that would otherwise throw on those
            // cross-thread calls.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Must exist before LoadSettings, because OpenLastComport may open it.
            SerPort = new SerialPort();

            SetTooltips();

            // Runs with _loading true, so selecting the saved port and indexes does not reach the
            // SelectedIndexChanged handlers that would reopen the port or re-save the values.
            LoadSettings();

            _loading = false;
        }

        private void OpenLastComport()
        {
            string LastComportName = Properties.Settings.Default.LastComport;
            // "Not Set" marks that no port has been stored; a saved port no longer in the list is
            // ignored.
            if( LastComportName != "Not Set" )
            {
                for( int x=0; x < cmbSerialPorts.Items.Count; x++ )
                {
                    if( cmbSerialPorts.Items[x].ToString() == LastComportName )
                    {
                        cmbSerialPorts.SelectedIndex = x;
                        // Opened here directly because the SelectedIndexChanged handler skips
                        // ConnectToUnit while _loading is set.
                        OpenPort( LastComportName );
                        break;
                    }
                }
            }
        }

        private void LoadSettings()
        {
            OpenLastComport();

            // A saved index past the end of the list leaves the combo with no selection instead of
            // throwing.
            int savedzone = Properties.Settings.Default.Timezone;
            if( savedzone >= cmbTimeZone.Items.Count ) 
                { }
            else
                cmbTimeZone.SelectedIndex = savedzone;

            int savedmode = Properties.Settings.Default.TimeMode;
            if( savedmode >= cmbTimeMode.Items.Count )
                { }
            else
                cmbTimeMode.SelectedIndex = savedmode;

            // Offset and cable length are written back as text; they are parsed again only when
            // Set is clicked.
            int savedoffset = Properties.Settings.Default.MillsecondOffset;
            txtMillisecondOffset.Text = savedoffset.ToString();

            int savedlength = Properties.Settings.Default.CableLength;
            txtCableLength.Text = savedlength.ToString();
        }

       private void SetTooltips()
       {
            ToolTip tip = new ToolTip();
            tip.SetToolTip( cmbTimeZone, "Sets the Time Zone offset relative to UTC" );
            tip.SetToolTip( txtCableLength, "Sets the antenna cable length in Feet" );
            tip.SetToolTip( txtMillisecondOffset, 
                "Allows the Master Clock to be offset from Real Time (+/- 400 milliseconds)" );
            tip.SetToolTip( dtpDate, "Disconnect antenna & cold-restart receiver first" );
            tip.SetToolTip( dtpTime, "Disconnect antenna & cold-restart receiver first" );
        }

        private void PopulatePorts()
        {
            string[] PortNames = GetSerialPorts();
            if( PortNames.GetLength( 0 ) > 0 )
            {                
                foreach( string n in PortNames )
                {
                    cmbSerialPorts.Items.Add( n );
                }
            }
        }
        
        public string[] GetSerialPorts()
        {
            string[] ports = SerialPort.GetPortNames();
            // Default string sorting is not numeric, so "COM10" sorts before "COM2".
            Array.Sort( ports );
            return ports;
        }

        /// <summary>
        /// Returns false, leaving the port closed, if Open throws for any reason; callers decide
        /// what to show.
        /// </summary>
        public bool OpenPort( string PortName )
        {
            if( SerPort.IsOpen )
            {
                SerPort.Close();
                _IsConnected = false;
            }

            SerPort.PortName = PortName;

            try
            {
                SerPort.Open();
                // Baud, parity, stop bits and the event hookup are set after Open; the handler is
                // removed before it is added so repeated opens never attach it twice.
                InitializeSerialPort();
                // Drops any bytes queued before the handler was attached so parsing starts fresh.
                SerPort.DiscardInBuffer();

                // Updates the in-memory setting only; Save is called by the SelectedIndexChanged
                // handler.
                Properties.Settings.Default.LastComport = SerPort.PortName;
                return true;    // SUCCESS!
            }
            catch( Exception )
            {
            }
            return false;
        }

        public void CloseSerialPort()
        {
            _IsConnected = false;
            if( SerPort.IsOpen )
            {
                SerPort.DataReceived -= new SerialDataReceivedEventHandler( SerialDataReceived );
                SerPort.Close();
            }
        }

        private void InitializeSerialPort()
        {
            // 9600 baud, 1 stop bit, no parity
            SerPort.BaudRate = 9600;
            SerPort.Parity = Parity.None;
            SerPort.StopBits = StopBits.One;
            SerPort.ReceivedBytesThreshold = 1;
            SerPort.DataReceived -= new SerialDataReceivedEventHandler( SerialDataReceived );
            SerPort.DataReceived += new SerialDataReceivedEventHandler( SerialDataReceived );
        }

        public void SerialDataReceived( object sender, SerialDataReceivedEventArgs e )
        {            
            // The first bytes from the device turn the status from "Connecting" to "Connected" and
            // enable Set.
            if( !_IsConnected )
            {
                _IsConnected = true;
                tsslStatus.Text = "Connected to device";
                btnSet.Enabled = true;
            }

            int numBytesToRead = SerPort.BytesToRead;
            if( numBytesToRead <= 0 )
                { return; }
            // A backlog over 300 bytes is thrown away whole; the next line after it is then only
            // partly received and fails the length check in GetTimeFromNonFormatD.
            if( numBytesToRead > InBuf.Length )
            {
                SerPort.DiscardInBuffer();
                return;
            }

            // Read may return fewer bytes than requested, so only the returned count is processed.
            int count = SerPort.Read( InBuf, 0, numBytesToRead );
            ProcessSerialBytes( InBuf, count );
        }

        /// <summary>
        /// Line assembler: each CR or LF ends a line, so with CR LF the LF sees an empty line and
        /// only resets the pointer.
        /// </summary>
        private bool ProcessSerialBytes( byte[] Buf, int NumBytes )
        {
            bool isGood = false;

            for( int i = 0; i < NumBytes; i++ )
            {
                switch( Buf[ i ] )
                {
                    case 0x0d:
                    case 0x0a:
                        // A line is parsed only if it has more than 15 bytes and a terminator came
                        // before it; shorter lines are dropped silently.
                        if( _receivePtr > 15 && _timeBoot )
                        {
                            _receiveBuffer[ _receivePtr ] = 0;  // terminate the buffer;
                            if( GetTimeFromNonFormatD( ref receivedTime, _receiveBuffer, _receivePtr ) )
                            {
                                DisplaySerialClockTime( receivedTime );                                
                            }
                        }
                        // Any terminator marks the start of a whole line, arming parsing for the
                        // next one.
                        _timeBoot = true;
                        _receivePtr = 0;
                        break;

                    default:
                        _receiveBuffer[ _receivePtr++ ] = Buf[ i ];
                        // A run of 200 bytes without a terminator is discarded and parsing
                        // disarmed until the next CR or LF.
                        if( _receivePtr > 199 )
                        {
                            _timeBoot = false;
                            _receivePtr = 0;
                        }
                        break;
                }
            }

            return isGood;
        }

        /// <summary>
        /// Shows the time as MM-DD-YYYY, two spaces, HH:MM:SS, e.g. "07-04-2024  13:05:09".
        /// </summary>
        private void DisplaySerialClockTime( DateTime time )
        {
            string t = time.Month.ToString( "D2" );
            t += "-";
            t += time.Day.ToString( "D2" );
            t += "-";
            t += time.Year.ToString( "D4" );
            t += "  ";
            t += time.Hour.ToString( "D2" );
            t += ":";
            t += time.Minute.ToString( "D2" );
            t += ":";
            t += time.Second.ToString( "D2" );

            this.lblClockTime.Text = t;
        }

        private bool GetTimeFromNonFormatD( ref DateTime time, byte[] buffer, int count )
        {
            string s = Encoding.ASCII.GetString( buffer, 0, count );
            // Only lines of exactly 22 ASCII characters are tried; other lengths return false and
            // leave time unchanged.
            if( s.Length == 22 )
            {
                if( ParseFormatA( ref time, s ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Expects MM-DD-YY at 0–7, two spaces at 8–9, ':' at 13 and HH:MM:SS at 14–21; positions
        /// 10–12 are not examined. For "07-04-24  xxx:13:05:09" the result is 2024-07-04 13:05:09.
        /// </summary>
        private bool ParseFormatA( ref DateTime time, string s )
        {
            try
            {
                int month = int.Parse( s.Substring( 0, 2 ) );
                if( s.Substring( 2, 1 ) != "-" )
                    return false;

                int day = int.Parse( s.Substring( 3, 2 ) );
                if( s.Substring( 5, 1 ) != "-" )
                    return false;

                // Two-digit year is always taken as 20YY.
                int year = int.Parse( s.Substring( 6, 2 ) );
                year += 2000;
                if( s.Substring( 8, 2 ) != "  " )
                    return false;

                if( s.Substring( 13, 1 ) != ":" )
                    return false;

                int hour = int.Parse( s.Substring( 14, 2 ) );
                if( s.Substring( 16, 1 ) != ":" )
                    return false;

                int minute = int.Parse( s.Substring( 17, 2 ) );
                if( s.Substring( 19, 1 ) != ":" )
                    return false;

                int second = int.Parse( s.Substring( 20, 2 ) );

                // Out-of-range fields such as month 13 make this constructor throw, which the
                // catch turns into false.
                time = new DateTime( year, month, day, hour, minute, second );
            }
            catch( Exception )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Last successfully parsed device time; passed by ref so a failed parse leaves the
        /// previous value.
        /// </summary>
        private DateTime receivedTime;

        private void cmbSerialPorts_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Ignored during construction so restoring the saved port does not open it a second
            // time.
            if( !_loading )
            {
                ConnectToUnit( cmbSerialPorts.SelectedItem.ToString() );
                Properties.Settings.Default.LastComport = cmbSerialPorts.SelectedItem.ToString();
                Properties.Settings.Default.Save();
            }
        }

        private void ConnectToUnit( string Comport )
        {
            if( OpenPort( Comport ) )
            {
                // Final "Connected" status comes later from SerialDataReceived when bytes arrive.
                this.tsslStatus.Text = "Connecting to device...";
            }
            else
            {
                this.tsslStatus.Text = "Could not open " + Comport;
                // On failure the clock is cleared and Set disabled so nothing is written to a
                // closed port.
                this.lblClockTime.Text = "";
                btnSet.Enabled = false;
            }
        }

        private bool _loading = false;

        private void cmbTimeZone_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( !_loading )
            {
                Properties.Settings.Default.Timezone = cmbTimeZone.SelectedIndex;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Validates both fields before anything is sent; a parse failure resets that box, selects
        /// it, reports it and returns.
        /// </summary>
        private void btnSet_Click( object sender, EventArgs e )
        {
            int MillisecondOffset = 0;
            // Both defaults are always overwritten by a successful parse or the method returns
            // first.
            int CableLength = 16;
            try
            {
                MillisecondOffset = int.Parse( txtMillisecondOffset.Text );
                Properties.Settings.Default.MillsecondOffset = MillisecondOffset;
            }
            catch
            {
                txtMillisecondOffset.Text = "0";
                txtMillisecondOffset.Focus();
                txtMillisecondOffset.SelectAll();
                this.tsslStatus.Text = "Invalid Offset";
                return;
            }
            
            try
            {
                CableLength = int.Parse( txtCableLength.Text );
                Properties.Settings.Default.CableLength = CableLength;
            }
            catch
            {
                // The box is reset to "15" on failure.
                txtCableLength.Text = "15";
                txtCableLength.Focus();
                txtCableLength.SelectAll();
                this.tsslStatus.Text = "Invalid Cable Length";
                return;
            }

            btnSet.Enabled = false;

            // The saved offset is the parsed value before MilliCalc clamps it to ±400.
            Properties.Settings.Default.Save();
            this.tsslStatus.Text = "Sending Settings to device.";

            SendSettings( MillisecondOffset, CableLength,
                cmbTimeZone.SelectedIndex, cmbTimeMode.SelectedIndex,
                dtpTime.Value, dtpDate.Value );

            // DoEvents lets the status text paint; the Sleep then blocks the UI thread 1.5 s
            // before "Sent" is shown and Set re-enabled.
            Application.DoEvents();
            System.Threading.Thread.Sleep( 1500 );
 
            this.tsslStatus.Text = "Sent";
            btnSet.Enabled = true;
        }

        private void cmbTimeMode_SelectedIndexChanged( object sender, EventArgs e )
        {
            if( !_loading )
            {
                Properties.Settings.Default.TimeMode = cmbTimeMode.SelectedIndex;
                Properties.Settings.Default.Save();
            }
        }

/*
 * The bytes of each command sent to the board are, in order, as follows:
 * 
 * @  these characters must be sent to signal the device that a setup command is coming
 * @  ""
 * C  subfunction code 'C'
 * i  subfunction code 'i'
 * 
 * @  (no subfunction code g used)
 * @
 * C
 * g
 * enable/disable command: 1 = enable, 0 = disable
 * 
 * @  (no subfunction code w used).
 * @
 * A
 * w
 * enable/disable command: 1 = enable, 0 = disable
 * 
 * @  (no subfunction code x used)
 * @
 * A
 * x
 * 
 * @  (subfunction code y used for antenna delay offset ms)
 * @
 * A
 * y
 * LSB
 * ...
 * ...
 * MSB
 *
 * @  (subfunction code z used for antenna cable delay ns)
 * @
 * A
 * z
 * LSB
 * MSB
 * 
 * @   (subfunction code set time data used)
 * @
 * G
 * b
 * month
 * day
 * MSB of year
 * LSB of year
 * hour
 * minutes
 * seconds
 * Zone sign (0 - positive, 255 - negative)
 * Zone hours
 * Zone minutes
 * 
 * @  (subfunction code signaling init of PLL and RTC)
 * @
 * H
 * a
 * 1   (must be '1' to init)
 * 
 * @  (subfunction code to signify init complete)
 * @
 * G
 * c
 * 1
*/
        private void SendSettings( int msOffset, int CableLength,
            int TimezoneIndex, int TimeCodeMode, DateTime Time, DateTime Date )
        {
            // Sends nine commands in a fixed order; each array's size sets how many bytes go out,
            // and unassigned bytes are sent as 0.
            byte[] b;

            // Year splits into two bytes, e.g. 2024 gives MSB 7 and LSB 232.
            byte YearMSB = (byte)( Date.Year / 256 );
            byte YearLSB = (byte)( Date.Year % 256 );
            byte DateDay = (byte)( Date.Day );
            byte DateMonth = (byte)( Date.Month );
            byte TimeHour = (byte)Time.Hour;
            byte TimeMin = (byte)Time.Minute;
            byte TimeSec = (byte)Time.Second;

            // Five bytes with only four assigned, so a trailing 0 is sent.
            b = new byte[ 5 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'C' );
            b[3] = System.Convert.ToByte( 'i' );
            SendCommand( b );

            b = new byte[ 5 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'C' );
            b[3] = System.Convert.ToByte( 'g' );
            b[4] = 1;
            SendCommand( b );

            b = new byte[ 5 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'A' );
            b[3] = System.Convert.ToByte( 'w' );
            // Time mode index: 0 for GPS, 1 for UTC, as listed in cmbTimeMode.
            b[4] = (byte)TimeCodeMode;
            SendCommand( b );

            // Six bytes with only the header assigned, so two 0 bytes follow "@@Ax".
            b = new byte[ 6 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'A' );
            b[3] = System.Convert.ToByte( 'x' );
            SendCommand( b );

            byte[] ay = new byte[ 4 ];
            MilliCalc( msOffset, ref ay );
            b = new byte[ 8 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'A' );
            b[3] = System.Convert.ToByte( 'y' );
            // ay[3] is the most significant byte, so the offset goes out high byte first.
            b[4] = ay[3];
            b[5] = ay[2];
            b[6] = ay[1];
            b[7] = ay[0];
            SendCommand( b );

            byte[] az = new byte[ 2 ];
            CableCalc( CableLength, ref az );
            b = new byte[ 6 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'A' );
            b[3] = System.Convert.ToByte( 'z' );
            // az[1] is the high byte, so the cable delay also goes out high byte first.
            b[4] = az[1];
            b[5] = az[0];
            SendCommand( b );

            // 1st timezone choice is 0 = -12 hrs
            // Each subsequent timezone choice is +30 mins           
            float TimeOffset = ( cmbTimeZone.SelectedIndex - 24f ) / 2f;
            // Index 24 ("0 (UTC)") gives 0, which is not > 0, so it is sent with sign 255; index
            // 14 gives -5, sign 255, hours 5, minutes 0.
            byte TimeOffsetSign = ( ( TimeOffset > 0 ) ? (byte)0 : (byte)255 );

            byte TimeOffsetHours = (byte)Math.Abs( TimeOffset );
            // Fractional half hours become minutes: index 43 gives 9.5, sent as hours 9, minutes
            // 30.
            byte TimeOffsetMins = (byte)( ( Math.Abs( TimeOffset ) - TimeOffsetHours ) * 60f );

            b = new byte[ 14 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'G' );
            b[3] = System.Convert.ToByte( 'b' );
            b[4] = DateMonth;
            b[5] = DateDay;
            b[6] = YearMSB;
            b[7] = YearLSB;
            b[8] = TimeHour;
            b[9] = TimeMin;
            b[10] = TimeSec;
            b[11] = TimeOffsetSign;
            b[12] = TimeOffsetHours;
            b[13] = TimeOffsetMins;
            SendCommand( b );

            b = new byte[ 5 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'H' );
            b[3] = System.Convert.ToByte( 'a' );
            b[4] = 1;
            SendCommand( b );

            b = new byte[ 5 ];
            b[0] = System.Convert.ToByte( '@' );
            b[1] = System.Convert.ToByte( '@' );
            b[2] = System.Convert.ToByte( 'G' );
            b[3] = System.Convert.ToByte( 'c' );
            b[4] = 1;
            SendCommand( b );            
        }
        
        private void SendCommand( byte[] c )
        {
            byte checksum = 0;
            byte[] buf = new byte[ c.Length + 3 ];
            Array.Copy( c, 0, buf, 0, c.Length );

            for( int i = 0; i < c.Length; i++ )
            {   // XOR all bytes together
                checksum ^= c[ i ];
            }

            buf[ buf.Length - 3 ] = checksum;
            buf[ buf.Length - 2 ] = 13;
            buf[ buf.Length - 1 ] = 10;

            SerPort.Write( buf, 0, buf.Length );
        }

        /// <summary>
        /// Turns the millisecond offset into a 32-bit nanosecond count in ay, low byte at index 0;
        /// it also rewrites the text box when clamping.
        /// </summary>
        private void MilliCalc( int msOffset, ref byte[] ay )
        {
            ay[ 0 ] = 0;
            ay[ 1 ] = 0;
            ay[ 2 ] = 0;
            ay[ 3 ] = 0;

            int c = msOffset;

            // Range limits
            // (we control the input so we know integers, but still want to use ints below as they are easier to manage)
            if( c > 400 )
            {
                // Values outside ±400 are clamped and the box updated so the user sees what was
                // sent.
                c = 400;
                txtMillisecondOffset.Text = "400";
            }
            else if( c < -400 )
            {
                c = -400;
                txtMillisecondOffset.Text = "-400";
            }

            // Handle if they entered positive or negative
            if( ( c <= 400 ) && ( c > 0 ) )
            {
                // A positive offset is sent as the complement within a second: +100 becomes 900
                // ms, 900,000,000 ns, bytes 35 A4 E9 00.
                c = 1000 - c;
            }
            else
            {
                // Zero or negative offsets are sent as their magnitude: -100 becomes 100,000,000
                // ns.
                c = 0 - c;
            }

            // Convert from milliseconds to nanoseconds and maintain input range
            UInt32 d = (UInt32)( c * 1000000 );

            // Calculate bytes to send
            ay[ 3 ] = (byte)( ( d >> 24) & 0xFF );
            ay[ 2 ] = (byte)( ( d >> 16 ) & 0xFF );
            ay[ 1 ] = (byte)( ( d >> 8 ) & 0xFF );
            ay[ 0 ] = (byte)( d & 0xFF );
        }

        /// <summary>
        /// Sign of the length is dropped and the product truncated: 50 ft gives 77 ns, 1000 ft
        /// gives 1540 ns, split into high 6 and low 4.
        /// </summary>
        private void CableCalc( int CableLength, ref byte[] az )
        {
            // NOTE this formula assumes a cable travelling rate of 1.54 nanoseconds per foot
            int c = (int)( Math.Abs( CableLength ) * 1.54 );

            // Hi-Lo order
            az[ 0 ] = (byte)( c % 256 );
            // Only 16 bits are kept, so a delay of 65,536 ns or more wraps in the high byte.
            az[ 1 ] = (byte)( c / 256 );
        }

    }
}
