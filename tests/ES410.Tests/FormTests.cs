/*
 * xUnit tests that drive frmES410 forms only through their controls, looked up by name, against
 * device processes that each serve their own link path. Each test starts from default Settings,
 * records every form and device it creates, and Dispose closes each form's port and disposes it
 * before stopping the devices. The tests check the status strip text, the clock label, the saved
 * Settings, and the lines each device prints for the commands it receives.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ES410.Properties;
using Xunit;

namespace ES410.Tests
{
    public class FormTests : IDisposable
    {
        /// <summary>
        /// Forms and devices are tracked so that Dispose, which xUnit calls after each test, cleans
        /// them up even when an assertion has failed.
        /// </summary>
        private readonly List<frmES410> _forms = new List<frmES410>();
        private readonly List<Device> _devices = new List<Device>();

        public FormTests()
        {
            Settings.Default.Reset();   // each test starts from the defaults, whatever an earlier run saved
        }

        public void Dispose()
        {
            foreach( frmES410 f in _forms )
            {
                f.CloseSerialPort();
                f.Dispose();
            }
            foreach( Device d in _devices )
                d.Stop();
        }

        private frmES410 NewForm()
        {
            frmES410 f = new frmES410();
            f.Show();
            _forms.Add( f );
            return f;
        }

        private Device StartDevice()
        {
            // The process id and device count keep paths distinct across parallel runs and within
            // one test; with pid 4321, the second device gets /dev/ttyUSB-test4321-1. The ttyUSB
            // prefix puts the path among the names the SerialPort class shown here lists from
            // /dev.
            Device d = new Device( "/dev/ttyUSB-test" + Process.GetCurrentProcess().Id + "-" + _devices.Count );
            _devices.Add( d );
            return d;
        }

        private static T Find<T>( Form f, string name ) where T : class
        {
            // Single throws when no control, or more than one, has the name, and the as cast gives
            // null when the control has another type.
            return f.Controls.Find( name, true ).Single() as T;
        }

        private static string Status( Form f )
        {
            return Find<StatusStrip>( f, "statusStrip1" ).Items[ "tsslStatus" ].Text;
        }

        private static void WaitFor( Func<bool> done )
        {
            // Polls every 50 ms for up to 200 tries, about 10 s, then asserts once more, so a
            // timeout fails the test instead of passing silently.
            for( int i = 0; i < 200 && !done(); i++ )
                Thread.Sleep( 50 );
            Assert.True( done() );
        }

        // The form updates its controls from the serial line's thread, as on Windows; under Mono
        // that must not meet the test's own work on them, so the device is paused around it.
        private frmES410 Connect( Device d )
        {
            frmES410 f = NewForm();
            d.Signal( "STOP" );
            Find<ComboBox>( f, "cmbSerialPorts" ).SelectedItem = d.Link;
            // Because the device is paused, the status can only show the connecting text here,
            // before any reply has arrived.
            Assert.Equal( "Connecting to device...", Status( f ) );
            d.Signal( "CONT" );
            WaitFor( () => Status( f ) == "Connected to device" );
            return f;
        }

        [Fact]
        public void ChosenZoneAndModeAreSavedAndANewFormShowsThemWithOffsetAndCable()
        {
            // The offset and cable length are saved before the first form exists, so the second
            // form can show them only by reading Settings.
            Settings.Default.MillsecondOffset = -25;
            Settings.Default.CableLength = 60;
            Settings.Default.Save();
            frmES410 first = NewForm();
            Assert.Equal( "ES-410 Control Panel", first.Text );
            // The time zone list is expected to hold 49 entries.
            Assert.Equal( 49, Find<ComboBox>( first, "cmbTimeZone" ).Items.Count );
            // Reload drops unsaved changes, so the second form shows index 14 only if the form
            // saved the choice itself; an unsaved change would revert to the default, 0.
            Find<ComboBox>( first, "cmbTimeZone" ).SelectedIndex = 14;
            Settings.Default.Reload();  // read back what was stored, as a new run does
            Find<ComboBox>( first, "cmbTimeMode" ).SelectedIndex = 1;
            Settings.Default.Reload();

            frmES410 second = NewForm();
            Assert.Equal( 14, Find<ComboBox>( second, "cmbTimeZone" ).SelectedIndex );
            Assert.Equal( 1, Find<ComboBox>( second, "cmbTimeMode" ).SelectedIndex );
            Assert.Equal( "-25", Find<TextBox>( second, "txtMillisecondOffset" ).Text );
            Assert.Equal( "60", Find<TextBox>( second, "txtCableLength" ).Text );
        }

        [Fact]
        public void ChoosingTheDevicePortConnectsAndShowsItsClockAndANewFormReopensIt()
        {
            Device d = StartDevice();
            frmES410 f = Connect( d );
            Assert.True( Find<Button>( f, "btnSet" ).Enabled );
            Label clock = Find<Label>( f, "lblClockTime" );
            WaitFor( () => clock.Text != "" );
            DateTime shown = DateTime.ParseExact( clock.Text, "MM-dd-yyyy  HH:mm:ss", CultureInfo.InvariantCulture );
            // The device clock is compared with UTC and may be up to 1 s ahead of it or 3 s behind
            // it.
            Assert.InRange( ( DateTime.UtcNow - shown ).TotalSeconds, -1, 3 );
            f.CloseSerialPort();

            // The device is paused before the new form opens, so the check that it preselects the
            // last link runs before any replies update it.
            d.Signal( "STOP" );
            frmES410 again = NewForm();
            Assert.Equal( d.Link, Find<ComboBox>( again, "cmbSerialPorts" ).SelectedItem );
            d.Signal( "CONT" );
            WaitFor( () => Status( again ) == "Connected to device" );
        }

        [Fact]
        public void APortThatCannotBeOpenedDisconnects()
        {
            Device good = StartDevice();
            Device gone = StartDevice();
            frmES410 f = Connect( good );
            WaitFor( () => Find<Label>( f, "lblClockTime" ).Text != "" );
            good.Signal( "STOP" );
            // Ending this device's process leaves its link unopenable, while the good device stays
            // paused and sends nothing during the switch.
            gone.Stop();

            Find<ComboBox>( f, "cmbSerialPorts" ).SelectedItem = gone.Link;
            Assert.Equal( "Could not open " + gone.Link, Status( f ) );
            // A failed open disables Set and clears the clock.
            Assert.False( Find<Button>( f, "btnSet" ).Enabled );
            Assert.Equal( "", Find<Label>( f, "lblClockTime" ).Text );
        }

        [Fact]
        public void SetSendsEveryCommandAndTheClockRunsFromTheTimeSet()
        {
            Device d = StartDevice();
            frmES410 f = Connect( d );
            d.Signal( "STOP" );
            Find<ComboBox>( f, "cmbTimeZone" ).SelectedIndex = 14;     // -5
            Find<ComboBox>( f, "cmbTimeMode" ).SelectedIndex = 1;
            Find<TextBox>( f, "txtMillisecondOffset" ).Text = "500";
            Find<TextBox>( f, "txtCableLength" ).Text = "100";
            Find<DateTimePicker>( f, "dtpDate" ).Value = new DateTime( 2030, 7, 4 );
            Find<DateTimePicker>( f, "dtpTime" ).Value = new DateTime( 2030, 7, 4, 13, 14, 15 );
            Find<Button>( f, "btnSet" ).PerformClick();
            d.Signal( "CONT" );

            Assert.Equal( "Sent", Status( f ) );
            Assert.Equal( "400", Find<TextBox>( f, "txtMillisecondOffset" ).Text );
            Assert.Equal( 500, Settings.Default.MillsecondOffset );
            Assert.Equal( 100, Settings.Default.CableLength );
            // The device prints one line at startup and one for each of the nine commands, giving
            // 10 lines, and Skip(1) leaves out the startup line.
            WaitFor( () => d.Lines.Count == 10 );
            Assert.Equal( new[] {
                "Ci ok: data 0",
                "Cg ok: data 1",
                "Aw ok: time mode 1",
                "Ax ok: data 0 0",
                "Ay ok: offset 600000000 ns",
                "Az ok: cable delay 154 ns",
                "Gb ok: date 07-04-2030 time 13:14:15 zone sign 255 hours 5 minutes 0",
                "Ha ok: data 1",
                "Gc ok: data 1" }, d.Lines.Skip( 1 ) );
            // Only the date, hour and minute are matched, because the seconds move on after the
            // time is set.
            WaitFor( () => Find<Label>( f, "lblClockTime" ).Text.StartsWith( "07-04-2030  13:14:" ) );

            d.Signal( "STOP" );
            Find<ComboBox>( f, "cmbTimeZone" ).SelectedIndex = 35;     // +5.5
            Find<TextBox>( f, "txtMillisecondOffset" ).Text = "-100";
            Find<Button>( f, "btnSet" ).PerformClick();
            d.Signal( "CONT" );
            // The second Set adds nine more lines, giving 19; Lines[14] is its fifth reply (Ay)
            // and Lines[16] its seventh (Gb).
            WaitFor( () => d.Lines.Count == 19 );
            Assert.Equal( "Ay ok: offset 100000000 ns", d.Lines[ 14 ] );
            // Index 35, +5.5, is expected as sign 0 with 5 hours and 30 minutes, where index 14,
            // -5, gave sign 255.
            Assert.EndsWith( "zone sign 0 hours 5 minutes 30", d.Lines[ 16 ] );
        }

        [Fact]
        public void BadOffsetOrCableLengthIsRefusedAndNothingSent()
        {
            Device d = StartDevice();
            frmES410 f = Connect( d );
            d.Signal( "STOP" );
            TextBox offset = Find<TextBox>( f, "txtMillisecondOffset" );
            TextBox cable = Find<TextBox>( f, "txtCableLength" );

            offset.Text = "abc";
            Find<Button>( f, "btnSet" ).PerformClick();
            Assert.Equal( "Invalid Offset", Status( f ) );
            // After a refused value, the offset box is reset to 0 and the cable box, below, to 15.
            Assert.Equal( "0", offset.Text );

            cable.Text = "x";
            Find<Button>( f, "btnSet" ).PerformClick();
            Assert.Equal( "Invalid Cable Length", Status( f ) );
            Assert.Equal( "15", cable.Text );

            d.Signal( "CONT" );
            // After half a second, only the startup line is present, which shows that neither
            // refused Set sent a command.
            Thread.Sleep( 500 );
            Assert.Single( d.Lines );
        }
    }
}
