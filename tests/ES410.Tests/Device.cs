/*
 * Starts python3 on es410_device.py from the test's base directory, with the link path as its only
 * argument, and collects each line it writes to standard output into a list guarded by a lock.
 * Tests read copies of that list, pause and resume the process with kill signals, and end it with
 * Stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ES410.Tests
{
    // Runs the stand-in ES-410 (stubs/es410_device.py) on a link path of the test's own.
    class Device
    {
        private readonly Process _process;
        private readonly List<string> _lines = new List<string>();

        public string Link { get; private set; }

        public Device( string link )
        {
            Link = link;
            string script = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "es410_device.py" );
            _process = new Process { StartInfo = new ProcessStartInfo( "python3", script + " " + link ) {
                UseShellExecute = false, RedirectStandardOutput = true } };
            _process.OutputDataReceived += ( s, e ) => { if( e.Data != null ) lock( _lines ) _lines.Add( e.Data ); };
            _process.Start();
            _process.BeginOutputReadLine();
            // Waits at most 100 × 50 ms = 5 s for the first output line, so tests begin after the
            // script has written something; if nothing comes, the constructor returns anyway.
            for( int i = 0; i < 100 && Lines.Count == 0; i++ )
                Thread.Sleep( 50 );
        }

        public List<string> Lines
        {
            // Returns a copy, so callers can count and index it while the output thread keeps
            // adding lines.
            get { lock( _lines ) return new List<string>( _lines ); }
        }

        public void Stop()
        {
            if( _process.HasExited )
                return;
            // TERM goes first and CONT after it, because a process paused with STOP keeps a TERM
            // pending until it is resumed; without CONT, WaitForExit would hang.
            Signal( "TERM" );
            Signal( "CONT" );
            _process.WaitForExit();
        }

        public void Signal( string name )
        {
            Process.Start( "kill", "-" + name + " " + _process.Id ).WaitForExit();
        }
    }
}
