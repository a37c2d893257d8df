/*
 * Drives MainForm through its own controls while the tests play the module at the far end of the
 * serial line. ModuleLine queues every byte the program writes, and sent(n) takes them out so they
 * can be compared with CommandCodeMaker's frames. reply writes the module's answer and raises
 * DataReceived as Launcher does. Each test gets a new form, which the constructor shows and
 * connects to /tmp/ttyRDS once leftover bytes are drained; Dispose closes it. Message boxes are
 * closed by a timer so that the calls that open them return.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RdsProject.Stubs;
using Xunit;

namespace RdsProject.Tests
{
    /// <summary>The module's end of the stand-in line that stubs/rds.sh lays; the tests play the module.</summary>
    public class ModuleLine
    {
        /// <summary>
        /// A buffer size of 1 makes each Read and Write go straight to the line instead of waiting
        /// in a FileStream buffer.
        /// </summary>
        public FileStream line = new FileStream("/tmp/ttyRDS-module", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
        /// <summary>
        /// Holds one byte per item, in the order the program wrote them, so sent() reads whole
        /// frames back in order.
        /// </summary>
        public BlockingCollection<byte> received = new BlockingCollection<byte>();

        public ModuleLine()
        {
            // Read blocks until bytes come, and the loop ends only when Read returns 0, so this
            // thread lives as long as the fixture does.
            Thread reader = new Thread(() =>
            {
                byte[] buffer = new byte[256];
                int count;
                while ((count = line.Read(buffer, 0, buffer.Length)) > 0)
                    foreach (byte b in buffer.Take(count))
                        received.Add(b);
            });
            // A background thread, so a Read that is still blocked does not keep the test process
            // alive.
            reader.IsBackground = true;
            reader.Start();
        }
    }

    /// <summary>
    /// IClassFixture shares a single ModuleLine among all tests of this class, while xUnit builds a
    /// new MainFormTests, and so a new form, for each test.
    /// </summary>
    public class MainFormTests : IClassFixture<ModuleLine>, IDisposable
    {
        private static readonly byte[] endSign = { 0x53 };
        private ModuleLine module;
        private MainForm form = new MainForm();

        public MainFormTests(ModuleLine _module)
        {
            module = _module;
            byte ignored;
            // Stops only after 100 ms pass with no byte. Without it, bytes that are still arriving
            // would be taken by this test's sent() and break its comparisons.
            while (module.received.TryTake(out ignored, 100)) { } //till the last test's closing bytes have come

            form.Show();
            find<ComboBox>("comPortBox").Text = "/tmp/ttyRDS";
            click("connectBtn");
        }

        public void Dispose()
        {
            // Closing removes the form from Application.OpenForms, which
            // Launcher.raiseDataReceived walks, so later tests raise events only on their own
            // form.
            form.Close();
            form.Dispose();
        }

        private T find<T>(string name) where T : Control
        {
            // Searching all children reaches controls nested in tab pages. If no control has the
            // name, indexing [0] throws, and if the type differs, the cast throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        private void click(string name)
        {
            Button button = find<Button>(name);
            // Selects each enclosing TabPage in its TabControl, from the button outward, so the
            // button is on the shown tab before it is clicked.
            for (Control parent = button.Parent; parent != null; parent = parent.Parent)
                if (parent is TabPage)
                    ((TabControl)parent.Parent).SelectedTab = (TabPage)parent;
            button.PerformClick();
        }

        private SerialPort port()
        {
            // Reads the form's private field port by reflection, so the test sees whichever
            // SerialPort the form holds at that moment.
            return (SerialPort)typeof(MainForm).GetField("port", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private byte[] sent(int count)
        {
            byte[] bytes = new byte[count];
            // Each byte gets 5 s. On a timeout the message shows how far the frame got, for
            // example "the program sent 3 of 7 bytes".
            for (int i = 0; i < count; i++)
                Assert.True(module.received.TryTake(out bytes[i], 5000), "the program sent " + i + " of " + count + " bytes");
            return bytes;
        }

        /// <summary>The module answers; DataReceived is raised as the launcher raises it, or by raise.</summary>
        private void reply(byte[] bytes, ThreadStart raise = null)
        {
            module.line.Write(bytes, 0, bytes.Length);
            module.line.Flush();
            // Polls up to 500 times at 10 ms, about 5 s, until the program's port has the whole
            // reply waiting, so the raise finds BytesToRead > 0; the raise still runs if the bytes
            // never come.
            for (int wait = 0; port().BytesToRead < bytes.Length && wait < 500; wait++)
                Thread.Sleep(10);
            (raise ?? Launcher.raiseDataReceived)();
        }

        /// <summary>Does what opens a message box, and closes the box.</summary>
        private void closingMessageBox(Action action)
        {
            // A WinForms Timer ticks on the UI thread's message loop, which keeps running while
            // action() is blocked in a modal box, so each 100 ms tick can close every open form
            // except the tested one.
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
            closer.Interval = 100;
            closer.Tick += (sender, e) =>
            {
                // ToArray takes a copy first, because closing a form changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open != form).ToArray())
                    open.Close();
            };
            closer.Start();
            action();
            closer.Stop();
        }

        private void openSettingMode()
        {
            click("openSettingBtn");
            // Takes the 127-byte open code off the queue, so the next sent() sees only the next
            // command.
            sent(127);
        }

        [Fact]
        public void connectAndClose()
        {
            // The constructor's click has already connected.
            Assert.True(port().IsOpen);
            Assert.Equal("關閉", find<Button>("connectBtn").Text);

            // Disconnecting while the connection is up sends the 5-byte close-setting-mode code
            // before the port closes.
            click("connectBtn");

            Assert.Equal(CommandCodeMaker.makeCloseSettingModeCode(), sent(5));
            Assert.False(port().IsOpen);
            Assert.Equal("連接", find<Button>("connectBtn").Text);
        }

        [Fact]
        public void connectToAMissingPortStaysDisconnected()
        {
            // Disconnects first and drops the 5 closing bytes, so the next connect tries the path
            // that does not exist.
            click("connectBtn");
            sent(5);
            find<ComboBox>("comPortBox").Text = "/tmp/ttyRDS-missing";

            // The failed open shows a message box; afterwards the button keeps its disconnected
            // text and the port box stays enabled.
            closingMessageBox(() => click("connectBtn"));

            Assert.Equal("連接", find<Button>("connectBtn").Text);
            Assert.True(find<ComboBox>("comPortBox").Enabled);
        }

        [Fact]
        public void sendAsTextAndAsHex()
        {
            find<RichTextBox>("outputTextBox").Text = "AB";
            click("sendBtn");
            // Text mode sends the ASCII bytes: "AB" becomes 0x41 0x42.
            Assert.Equal(new byte[] { 0x41, 0x42 }, sent(2));

            find<CheckBox>("outputHexCheckBox").Checked = true;
            // Checking the hex box rewrites the text as "0x" pairs, each followed by a space, and
            // sending parses them back to the same two bytes.
            Assert.Equal("0x41 0x42 ", find<RichTextBox>("outputTextBox").Text);
            click("sendBtn");
            Assert.Equal(new byte[] { 0x41, 0x42 }, sent(2));
        }

        [Fact]
        public void sendTabPathDeleteAndClear()
        {
            find<ComboBox>("sendModeComboBox").SelectedIndex = 3;
            ListBox paths = find<ListBox>("outputPathListBox");
            paths.Items.AddRange(new object[] { "ABCD 01", "1122 33" });
            paths.SelectedIndex = 0;

            // With index 0 selected, delete leaves only the second path; clear then empties the
            // list. Neither writes to the line.
            click("outputPathDelBtn");
            Assert.Equal(new object[] { "1122 33" }, paths.Items.Cast<object>());

            click("outputPathClearBtn");
            Assert.Empty(paths.Items);
        }

        [Fact]
        public void receivedBytesAreShownAsHex()
        {
            // Shown as "0x01 0xAB ", one "0x" pair and a space per received byte.
            reply(new byte[] { 0x01, 0xAB });

            Assert.Equal("0x01 0xAB ", find<RichTextBox>("inputTextBox").Text);
        }

        [Fact]
        public void settingModeOnAndOff()
        {
            click("openSettingBtn");
            Assert.Equal(CommandCodeMaker.makeOpenSettingModeCode(), sent(127));
            Assert.Equal("關閉設定模式", find<Button>("openSettingBtn").Text);

            click("openSettingBtn");
            Assert.Equal(CommandCodeMaker.makeCloseSettingModeCode(), sent(5));
            Assert.Equal("開啟設定模式", find<Button>("openSettingBtn").Text);
        }

        [Fact]
        public void productInformationFillsNameAndFirmware()
        {
            openSettingMode();
            click("loadProductInfoBtn");
            Assert.Equal(CommandCodeMaker.makeProductInfoLoadingCode(), sent(7));

            // The answer is the information text, then the lone end sign 0x53; "RF433_2.1" fills
            // the name "RF433" and the firmware "2.1".
            reply(Encoding.ASCII.GetBytes("RF433_2.1"));
            reply(endSign);

            Assert.Equal("RF433", find<Label>("productNameContent").Text);
            Assert.Equal("2.1", find<Label>("firmwareVerContent").Text);
        }

        [Fact]
        public void productInformationRaisedOnTheSerialEventThread()
        {
            openSettingMode();
            click("loadProductInfoBtn");
            sent(7);

            // With a 2000 ms timeout, a Read made when nothing is waiting would make the stopwatch
            // check below fail.
            port().ReadTimeout = 2000; //where Mono's Read of no bytes waits for ever
            Stopwatch watch = Stopwatch.StartNew();
            Thread shownOn = null;
            find<Label>("productNameContent").TextChanged += (sender, e) => shownOn = Thread.CurrentThread;
            // "S" is the ASCII byte 0x53, the end sign, so the third piece ends the answer.
            foreach (string piece in new[] { "RF433", "_2.1", "S" })
            {
                //as on Windows: raised off the form's thread, and raised again before the first has read
                reply(Encoding.ASCII.GetBytes(piece), () =>
                {
                    Thread eventThread = new Thread(() => { Launcher.raiseDataReceived(); Launcher.raiseDataReceived(); });
                    eventThread.Start();
                    eventThread.Join();
                });
                // Runs the messages the handler posted to the form's thread; the label changes
                // here, on the test thread, as the Assert.Same below checks.
                Application.DoEvents();
            }

            Assert.True(watch.ElapsedMilliseconds < 2000, "a raise with nothing left to read waited on the port");
            Assert.Same(Thread.CurrentThread, shownOn);
            Assert.Equal("RF433", find<Label>("productNameContent").Text);
            Assert.Equal("2.1", find<Label>("firmwareVerContent").Text);
        }

        [Fact]
        public void loadParametersFillsEveryFieldAndThePaths()
        {
            openSettingMode();
            click("loadSettingBtn");
            Assert.Equal(CommandCodeMaker.makeSettingLoadingCode(), sent(7));

            // Replies with the 31 parameter bytes of the sample frame, without its leading 0xFE;
            // the end sign that follows opens a message box.
            reply(CommandCodeMaker.makeSettingChangeCode(ProtocolTests.sampleSetting()).Skip(1).ToArray());
            closingMessageBox(() => reply(endSign));

            // Each control holds the value set in ProtocolTests.sampleSetting, and the paths are
            // shown as "gid sid".
            Assert.Equal(2, find<ComboBox>("interfaceRateBox").SelectedIndex);
            Assert.Equal("12AB", find<TextBox>("gidTextBox").Text);
            Assert.Equal("3C", find<TextBox>("sidTextBox").Text);
            Assert.Equal(6, find<ComboBox>("transRateBox").SelectedIndex);
            Assert.Equal("433.5", find<TextBox>("workFreqTextBox").Text);
            Assert.Equal(5, find<ComboBox>("sendPowerBox").SelectedIndex);
            Assert.Equal(3, find<ComboBox>("workModeBox").SelectedIndex);
            Assert.Equal(new object[] { "ABCD 01-02", "1122 33" }, find<ListBox>("pathListbox").Items.Cast<object>());
        }

        [Fact]
        public void changeParametersSendsTheFrameOfTheFields()
        {
            openSettingMode();
            find<ComboBox>("transRateBox").SelectedIndex = 6;
            find<ComboBox>("interfaceRateBox").SelectedIndex = 2;
            find<TextBox>("gidTextBox").Text = "12AB";
            find<TextBox>("sidTextBox").Text = "3C";
            find<TextBox>("workFreqTextBox").Text = "433.5";
            find<ComboBox>("sendPowerBox").SelectedIndex = 5;
            find<ComboBox>("workModeBox").SelectedIndex = 3;
            find<ListBox>("pathListbox").Items.AddRange(new object[] { "ABCD 01-02", "1122 33" });

            // The form builds the 32-byte change frame from the fields, which match sampleSetting,
            // so it must equal that setting's frame byte for byte.
            click("changeSettingBtn");

            Assert.Equal(CommandCodeMaker.makeSettingChangeCode(ProtocolTests.sampleSetting()), sent(32));
        }

        [Fact]
        public void restoreSendsTheResetCode()
        {
            openSettingMode();
            click("resetSettingBtn");

            // The reset code is the 7-byte setting prefix ending in 0xFF.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0x55, 0xAA, 0xBB, 0xFF }, sent(7));
        }
    }
}
