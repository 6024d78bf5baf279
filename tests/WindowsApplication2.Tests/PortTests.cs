/*
 * Drives the form against serial ports: a driver program on one port, an instrument on another,
 * and, for the checksum and refusal tests, a pseudo-terminal pair where the test plays the driver
 * itself. Connect, Program and Read click a button and wait for their own sign of success, then
 * call Idle, which waits until flag_send and flag_read_ok have stayed zero for a while, because
 * extra blocks and timer1's once-a-second decoding continue after the first status. Tests flip
 * each value away from what the driver holds, so a read-back proves the write. Stand_in restarts
 * the driver program with other options for one test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using W = WindowsApplication2.Window_LED_Programer;

namespace WindowsApplication2.Tests
{
    // The tests that talk to the driver (stand-in on /dev/ttyUSB0, Model C, Jobs 31) or the
    // instrument (/dev/ttyUSB1), then the reply checksums and the refusals of check_configure_param.
    // Each test programs what it reads back, so the order of the tests does not matter.
    public class PortTests
    {
        static TextBox Box(W w, string n) { return Ui.Get<TextBox>(w, n); }
        static NumericUpDown Nud(W w, string n) { return Ui.Get<NumericUpDown>(w, n); }
        static CheckBox Check(W w, string n) { return Ui.Get<CheckBox>(w, n); }
        static string Status(W w) { return Ui.Text(w, "label_connect_status"); }
        /// <summary>
        /// Appends the messages collected so far, in brackets, to a failure text so a failed wait
        /// shows what the form said.
        /// </summary>
        static string Said() { return " [" + string.Join("|", Ui.Messages) + "]"; }

        static int Count(W w)
        {
            // The first run of digits in the programming counter box, 0 when there is none;
            // Program compares it before and after a click.
            Match m = Regex.Match(Ui.Text(w, "tb_progrmTimes"), @"\d+");
            return m.Success ? int.Parse(m.Value) : 0;
        }

        // No exchange pending or waiting to be decoded for a while (the extra reads follow the
        // main one, and timer1 decodes a reply once a second).
        static void Idle(W w)
        {
            DateTime quiet = DateTime.Now;
            Ui.Pump(() =>
            {
                // Any pending send or undecoded reply restarts the quiet period.
                if (Ui.Get<byte>(w, "flag_send") != 0 || Ui.Get<byte>(w, "flag_read_ok") != 0) quiet = DateTime.Now;
                // 1.2 s of quiet outlasts timer1's one-second period, so a reply still waiting to
                // be decoded is seen. Pump's result is ignored: after 10 s Idle returns without
                // failing.
                return (DateTime.Now - quiet).TotalMilliseconds > 1200;
            }, 10000);
        }

        // As Reconnect does: the listed ports are tried, the driver answers and is read.
        static void Connect(W w)
        {
            Ui.Click(w, "button_reconnect");
            // Up to 15 s, since each listed port is tried in turn before the driver answers.
            Assert.True(Ui.Pump(() => Status(w).Contains("success"), 15000), Status(w) + Said());
            Idle(w);
        }

        static void Program(W w, string button = "button_configure_param")
        {
            int n = Count(w);
            Ui.Click(w, button);
            // Success is judged by the counter rising, not by the status text, which may still
            // show an earlier result.
            Assert.True(Ui.Pump(() => Count(w) > n, 8000), button + ": " + Status(w) + Said());
            Idle(w);
        }

        static void Read(W w, Action during = null)
        {
            // Cleared so a "Read data successfully" left by an earlier read cannot satisfy the
            // wait below.
            Ui.Get<Label>(w, "label_connect_status").Text = "";
            Ui.Click(w, "button_read_driver");
            // Runs right after the click, while the read is still under way.
            if (during != null) during();
            Assert.True(Ui.Pump(() => Status(w) == "Read data successfully", 8000), Status(w) + Said());
            Idle(w);
        }

        [Fact]
        public void Port_opens_at_the_chosen_baud_and_closes_by_hand()
        {
            Ui.Run(w =>
            {
                ComboBox com = Ui.Get<ComboBox>(w, "comboBox_com");
                SerialPort port = Ui.Get<SerialPort>(w, "serialPort1");
                com.SelectedItem = "/dev/ttyUSB0";
                Ui.Get<ComboBox>(w, "comboBox_boud").SelectedItem = "19200";
                Ui.Click(w, "button_connect");
                // The port is opened synchronously by the click, so no Pump is needed before
                // checking it.
                Assert.True(port.IsOpen, Said());
                Assert.Equal("/dev/ttyUSB0", port.PortName);
                Assert.Equal(19200, port.BaudRate);
                Assert.Equal("COM is open", Status(w));
                Assert.Equal("Disconnect", Ui.Text(w, "button_connect"));
                Assert.False(com.Enabled);
                Ui.Click(w, "button_connect");
                Assert.False(port.IsOpen);
                Assert.Equal("COM is closed", Status(w));
                Assert.Equal("Connect", Ui.Text(w, "button_connect"));
                // Disconnecting enables the port list again so another port can be chosen.
                Assert.True(com.Enabled);
            });
        }

        [Fact]
        public void Read_fills_the_main_settings_then_the_extra_blocks()
        {
            Ui.Run(w =>
            {
                Connect(w);
                // Other values that the checks before a read accept.
                string[][] main = { new[] { "textBox_Set100_I", "300", "310" }, new[] { "textBox_min_value", "30", "31" },
                    new[] { "textBox_off_value", "3", "4" }, new[] { "textBox_on_value", "9", "10" }, new[] { "textBox_OTP", "80", "81" } };
                // The values the driver holds, shown since Connect's read; the read below must
                // bring them back.
                string before = string.Join(" ", main.Select(n => Box(w, n[0]).Text));
                // Each box gets whichever of its two accepted values differs from the current one,
                // so a successful read must change it.
                foreach (string[] n in main) Box(w, n[0]).Text = Box(w, n[0]).Text == n[1] ? n[2] : n[1];
                Box(w, "tb_softstartOut").Text = "";    // block A (Jobs 1)
                Box(w, "tb_val1").Text = "";            // block E (Jobs 8)
                // The compensation chart drawn from other points than the driver's.
                FormTests.TypeIn(w, "textBox_IP1", Box(w, "textBox_IP1").Text == "90" ? "95" : "90");
                Ui.Get<TabControl>(w, "tabControl2").SelectedTab = Ui.Get<TabPage>(w, "tabPage2_3");
                Ui.Click(w, "button_formation_curve");
                // The chart is first drawn from a changed IP1, so the equality after the read
                // proves the read redraws it from the driver's points.
                Assert.True(Ui.Pump(() => FormTests.Curve(w).SequenceEqual(FormTests.Boxes(w)), 3000));
                Read(w);
                Assert.Equal(before, string.Join(" ", main.Select(n => Box(w, n[0]).Text)));
                // Boxes emptied before the read are filled again only if the read also fetched
                // extra blocks A and E.
                Assert.Equal("A:True E:True", "A:" + (Box(w, "tb_softstartOut").Text != "") + " E:" + (Box(w, "tb_val1").Text != ""));
                Assert.Equal(FormTests.Boxes(w), FormTests.Curve(w));
            });
        }

        [Fact]
        public void Program_sends_checked_settings_that_a_read_gives_back()
        {
            Ui.Run(w =>
            {
                Connect(w);
                // Chooses whichever of 600 and 650 the driver does not already hold, so the
                // read-back proves the write.
                string set = Box(w, "textBox_Set100_I").Text == "600" ? "650" : "600";
                // Enables timing step 2 so its hour is among the values programmed and read back.
                Check(w, "checkBox_time_ctr2").Checked = true;
                decimal hour = Nud(w, "numericUpDown_time_ctr_H2").Value == 5 ? 4 : 5;
                Box(w, "textBox_Set100_I").Text = set;
                Nud(w, "numericUpDown_time_ctr_H2").Value = hour;
                Check(w, "checkBox_update_xx_compensate").Checked = true;
                Check(w, "checkBox_enable_xx_compensate").Checked = true;
                Program(w);
                Assert.StartsWith("Succeed", Ui.Text(w, "tb_progrmTimes"));
                // Overwritten locally so that only a real read can bring the programmed values
                // back.
                Box(w, "textBox_Set100_I").Text = "300";
                Nud(w, "numericUpDown_time_ctr_H2").Value = 1;
                Check(w, "checkBox_enable_xx_compensate").Checked = false;
                // Emptying the box mid-read must not stop the read from finishing.
                Read(w, () => Box(w, "textBox_AdjustMaxI").Text = "");   // emptied while the read is under way
                Assert.Equal(set, Box(w, "textBox_Set100_I").Text);
                Assert.Equal(hour, Nud(w, "numericUpDown_time_ctr_H2").Value);
                Assert.True(Check(w, "checkBox_enable_xx_compensate").Checked);
            });
        }

        [Fact]
        public void Load_to_the_production_programmer_sends_the_short_form()
        {
            Ui.Run(w =>
            {
                Connect(w);
                // Again a value differing from the current one; the short form must still carry
                // the min value, as the read-back shows.
                string min = Box(w, "textBox_min_value").Text == "20" ? "25" : "20";
                Box(w, "textBox_min_value").Text = min;
                Program(w, "button_load_to_scslq");
                Assert.Equal("Succeed", Status(w));
                Box(w, "textBox_min_value").Text = "50";
                Read(w);
                Assert.Equal(min, Box(w, "textBox_min_value").Text);
            });
        }

        [Fact]
        public void System_record_shows_temperatures_and_work_time()
        {
            Ui.Run(w =>
            {
                Connect(w);
                Ui.Click(w, "button_read_system_param");
                // The version box is filled last, so waiting on it means the whole record has
                // arrived.
                Assert.True(Ui.Pump(() => Box(w, "textBox_vesion").Text != "", 8000), Status(w) + Said());
                Assert.Equal("Succeed", Status(w));
                // Fixed temperatures set by the driver program.
                Assert.Equal("65 92 81 74", string.Join(" ", new[] { "textBox_current_temp", "textBox_Nax_temp", "textBox_Max_temp_time1", "textBox_Max_temp_time0" }.Select(n => Box(w, n).Text)));
                // At least 1234, not equal, since the reported work time may grow.
                Assert.True(int.Parse(Box(w, "textBox_work_time_Y").Text) >= 1234);
                Assert.Equal("007 2.3", Box(w, "textBox_vesion_high").Text + " " + Box(w, "textBox_vesion").Text);
            });
        }

        [Fact]
        public void Lock_greys_the_settings_and_the_driver_lock_is_sent_and_read()
        {
            Ui.Run(w =>
            {
                string[] areas = { "groupBox_select_driver", "groupBox_output_current_settings", "panel_dim_mode", "panel_system_param", "panel3", "button_restore_defaults", "button_defaults", "button_timing_dim_defaults" };
                Func<string> state = () => string.Join(" ", areas.Select(n => Ui.Get<Control>(w, n).Enabled));
                string before = state();
                // Every area starts enabled, so the restore check below is meaningful.
                Assert.DoesNotContain("False", before);
                Check(w, "checkBox_lock").Checked = true;
                Assert.DoesNotContain("True", state());
                Check(w, "checkBox_lock").Checked = false;
                // Unlocking restores exactly the earlier states, not merely enables everything.
                Assert.Equal(before, state());

                Connect(w);
                CheckBox driver = Check(w, "checkBox_LockDriver");
                // Visible only because Connect read a Model C driver.
                Assert.True(driver.Visible);
                foreach (bool on in new[] { true, false })
                {
                    driver.Checked = on;
                    Program(w);
                    // Inverted before the read, so the box ends equal to the programmed value only
                    // if the read set it.
                    driver.Checked = !on;
                    Read(w);
                    Assert.Equal(on, driver.Checked);
                }
            });
        }

        [Fact]
        public void Soft_start_delays_and_power_limit_are_checked_sent_and_read_back()
        {
            Ui.Run(w =>
            {
                Connect(w);
                TextBox output = Box(w, "tb_softstartOut");
                NumericUpDown power = Nud(w, "nud_maxpo1"), delay = Nud(w, "nud_delay1");
                string start = output.Text == "30" ? "40" : "30";
                // Values chosen to differ from what the form already shows, so the read-back
                // proves each one was sent.
                decimal wait = delay.Value == 12 ? 13 : 12, watts = power.Value == 40 ? 35 : 40;
                // Checked: soft start output 10..50 %, power between the set current times the
                // minimum and the rated voltage, never above the rated power (Model C: 900 mA, 28..56 V, 48 W).
                foreach (string[] c in new[] { new[] { "60", "50" }, new[] { "5", "10" } })
                {
                    output.Text = c[0];
                    Ui.Call(output, "OnLeave", EventArgs.Empty);
                    Assert.Equal(c[1], output.Text);
                }
                Box(w, "textBox_Set100_I").Text = "900";
                power.Value = 10;
                // With a set current of 900 mA the minimum is 0.9 A × 28 V = 25.2 W, so 10 becomes
                // 25; 100 is held at the rated 48 W.
                Assert.Equal(25, power.Value);
                power.Value = 100;
                Assert.Equal(48, power.Value);
                Box(w, "textBox_Set100_I").Text = "";
                power.Value = 20;
                // Without a set current there is no lower bound to apply, so 20 is kept.
                Assert.Equal(20, power.Value);
                Box(w, "textBox_Set100_I").Text = "900";

                // Timer dimming with step 2 on (at least one hour) and timing delay checked, so
                // the delay is part of what is programmed.
                Check(w, "checkBox_Dim_timer").Checked = true;
                Check(w, "checkBox_time_ctr2").Checked = true;
                if (Nud(w, "numericUpDown_time_ctr_H2").Value < 1) Nud(w, "numericUpDown_time_ctr_H2").Value = 2;
                Check(w, "checkBox_TimingDelay").Checked = true;
                output.Text = start;
                delay.Value = wait;
                power.Value = watts;
                Program(w);
                // Changed locally so the comparison below can only pass after a read.
                output.Text = "";
                delay.Value = 20;
                power.Value = 30;
                Read(w);
                Assert.Equal("soft start " + start + ", delay " + wait + ", power " + watts,
                    "soft start " + output.Text + ", delay " + delay.Value + ", power " + power.Value);
            });
        }

        // The stand-in restarted with other arguments (stubs/ports.sh restarts it when they change).
        static void Stand_in(string args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs/ports.sh"))) dir = Path.GetDirectoryName(dir);
            ProcessStartInfo start = new ProcessStartInfo("bash", "stubs/ports.sh " + args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // block the script.
            using (Process p = Process.Start(start)) { p.StandardOutput.ReadToEnd(); p.WaitForExit(); }
        }

        // A driver of Model B (Jobs 2|8): with Jobs 1 the soft start takes the place of the PWM
        // table in the read (timer1_Tick, flag_read_ok 13).
        [Fact]
        public void Current_calibration_gives_the_PWM_table_sent_to_and_read_from_the_driver()
        {
            // Restarts the driver program as Model B with a 700 mA rating; the finally below
            // restarts it with no options even if the test fails.
            Stand_in("--model 1 --jobs 10 --imax 700");
            try { Ui.Run(w =>
            {
                Connect(w);
                Assert.Equal("Model B", Ui.Text(w, "comboBox_model"));
                Assert.Contains(Ui.Get<TabPage>(w, "tp_adjustI"), Ui.Get<TabControl>(w, "tabControl2").TabPages.Cast<TabPage>());
                // Set currents of the calibration rows, from row 1 at the full 700 down to row 11
                // at 35.
                Assert.Equal("700 630 35", Box(w, "tb_Iset1").Text + " " + Box(w, "tb_Iset2").Text + " " + Box(w, "tb_Iset11").Text);
                // Measured currents: row 1 below its set current (capped at full scale), row 2
                // above it, the others exact.
                for (int i = 1; i <= 11; i++) Box(w, "tb_outI" + i).Text = Box(w, "tb_Iset" + i).Text;
                Box(w, "tb_outI1").Text = "650";
                Box(w, "tb_outI2").Text = "700";
                Box(w, "tb_outI5").Text = "";
                Box(w, "tb_pwm3").Text = "1";
                Ui.Click(w, "button4");
                // With tb_outI5 empty the calculation does nothing, so the marker 1 left in
                // tb_pwm3 survives.
                Assert.Equal("1", Box(w, "tb_pwm3").Text);   // one measurement missing: nothing computed
                Box(w, "tb_outI5").Text = Box(w, "tb_Iset5").Text;
                Ui.Click(w, "button4");
                string table = string.Join(" ", Enumerable.Range(1, 11).Select(i => Box(w, "tb_pwm" + i).Text));
                // Row 1 read below its set current and row 2 above it, so those rows differ from
                // the even steps of the exact rows; row 1 is capped at 10000.
                Assert.Equal("10000 8100 8000 7000 6000 5000 4000 3000 2000 1000 500", table);

                Program(w);
                // Zeroed so only a read from the driver can restore the table.
                for (int i = 1; i <= 11; i++) Box(w, "tb_pwm" + i).Text = "0";
                Read(w);
                Assert.Equal(table, string.Join(" ", Enumerable.Range(1, 11).Select(i => Box(w, "tb_pwm" + i).Text)));
            }); }
            finally { Stand_in(""); }
        }

        [Fact]
        public void Voltage_calibration_table_is_shown_sent_and_read_back()
        {
            Ui.Run(w =>
            {
                Connect(w);
                Assert.Contains(Ui.Get<TabPage>(w, "tp_adjustU"), Ui.Get<TabControl>(w, "tabControl2").TabPages.Cast<TabPage>());
                Assert.Equal("22400 33600 56000", Box(w, "tb_volt1").Text + " " + Box(w, "tb_volt5").Text + " " + Box(w, "tb_volt13").Text);
                // Every voltage calibration value must parse as an unsigned 16-bit number.
                for (int i = 1; i <= 13; i++) Assert.True(ushort.TryParse(Box(w, "tb_val" + i).Text, out ushort v), "tb_val" + i);
                // A value differing from the current one, so the read-back proves the write.
                string value = Box(w, "tb_val5").Text == "31234" ? "31235" : "31234";
                Box(w, "tb_val5").Text = value;
                Program(w, "bt_setpower");
                // Cleared locally; bt_readpower must bring back the programmed value.
                Box(w, "tb_val5").Text = "0";
                Ui.Click(w, "bt_readpower");
                Assert.True(Ui.Pump(() => Box(w, "tb_val5").Text == value, 8000), Box(w, "tb_val5").Text + " " + Status(w) + Said());
            });
        }

        [Fact]
        public void Auto_adjust_corrects_the_current_until_within_accuracy()
        {
            Ui.Run(w =>
            {
                Connect(w);
                TextBox test = Box(w, "textBox_adjustTest");
                string max = Box(w, "textBox_AdjustMaxI").Text;
                // The adjustment limit starts at the rated current.
                Assert.Equal(Ui.Text(w, "textBox_Max100_I"), max);
                // Test current from the rated one, by steps of 2 that never go below it.
                test.Text = max;
                Ui.Click(w, "button3");
                // One step of button3 adds 2; two steps of button2 go back down but stop at the
                // rated current.
                Assert.Equal((int.Parse(max) + 2).ToString(), test.Text);
                Ui.Click(w, "button2");
                Ui.Click(w, "button2");
                Assert.Equal(max, test.Text);
                Box(w, "textBox_Set100_I").Text = max;
                Program(w, "button1");

                // The instrument port, which supplies the measured current shown in label_InsI.
                Ui.Get<ComboBox>(w, "comboBox1_com2").SelectedItem = "/dev/ttyUSB1";
                Ui.Click(w, "button_connect2");
                Assert.Equal("Disconnect", Ui.Text(w, "button_connect2"));
                Ui.Get<ComboBox>(w, "comboBox_accurent").SelectedItem = "2";
                // The driver gives more than it is set to: outside the accuracy before adjusting.
                Assert.True(Ui.Pump(() => int.Parse(Ui.Text(w, "label_InsI")) > int.Parse(max) + 2, 5000), Ui.Text(w, "label_InsI"));
                Ui.Click(w, "button_autoAdjustI");
                Assert.Equal("Adjusting", Ui.Text(w, "LB_adjustStatus"));
                // Adjusting repeats measure-and-correct steps, so up to 20 s is allowed.
                Assert.True(Ui.Pump(() => Ui.Text(w, "LB_adjustStatus") == "Finished", 20000), Ui.Text(w, "LB_adjustStatus") + " " + Ui.Text(w, "label_InsI") + Said());
                Assert.InRange(int.Parse(Ui.Text(w, "label_InsI")), int.Parse(max) - 2, int.Parse(max) + 2);
                // The adjusted test current ends above the rated current, offsetting the driver's
                // excess.
                Assert.True(int.Parse(test.Text) > int.Parse(max), test.Text);
                Assert.Equal("Auto-adjust", Ui.Text(w, "button_autoAdjustI"));
            });
        }

        // A pseudo-terminal pair of the test's own: the form opens one end by hand (button_connect),
        // the test plays the driver on the other and sees every byte that the form sends.
        sealed class FakeDriver : IDisposable
        {
            /// <summary>
            /// Symlink to the pty end that the form opens; the test holds the other end.
            /// </summary>
            public const string Port = "/tmp/porttests_port";
            readonly Process socat;
            public readonly SerialPort End;

            public FakeDriver(W w)
            {
                // Old links are removed first so the wait below sees only links made by this
                // socat.
                File.Delete(Port);
                File.Delete("/tmp/porttests_end");
                // raw and echo=0 make the ptys pass bytes unaltered and send nothing back on their
                // own.
                socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=/tmp/porttests_end") { UseShellExecute = false });
                Ui.Pump(() => File.Exists(Port) && File.Exists("/tmp/porttests_end"), 5000);
                End = new SerialPort("/tmp/porttests_end", 9600);
                End.Open();
                ComboBox com = Ui.Get<ComboBox>(w, "comboBox_com");
                // The link is not among the listed ports, so it is added before being selected.
                com.Items.Add(Port);
                com.SelectedItem = Port;
                Ui.Click(w, "button_connect");
                Assert.Equal("COM is open", Status(w));
            }

            /// <summary>
            /// Waits up to ms for n bytes, then returns whatever has arrived: possibly fewer than
            /// n, or none.
            /// </summary>
            public byte[] Receive(int n, int ms)
            {
                Ui.Pump(() => End.BytesToRead >= n, ms);
                byte[] b = new byte[End.BytesToRead];
                if (b.Length > 0) End.Read(b, 0, b.Length);   // a read of nothing would wait for a byte
                return b;
            }

            public void Dispose()
            {
                // Closes the test's end, then stops socat, which removes both links.
                End.Close();
                if (!socat.HasExited) socat.Kill();
                socat.WaitForExit();
            }
        }

        /// <summary>
        /// Sum of b[from..to) kept in a byte, so it wraps mod 256: 200 + 100 gives 44.
        /// </summary>
        static byte Sum(byte[] b, int from, int to)
        {
            byte s = 0;
            for (int i = from; i < to; i++) s += b[i];
            return s;
        }

        [Theory]
        [InlineData("button_read_system_param", 66, 1, "fail")]
        [InlineData("button_read_driver", 152, 1, "fail")]
        [InlineData("bt_readpower", 66, 1, "fail")]
        public void A_reply_with_a_wrong_checksum_is_refused(string button, int length, int error, string status)
        {
            Ui.Run(w =>
            {
                // Model B shows tp_adjustU, where bt_readpower lives.
                if (button == "bt_readpower") Ui.Get<ComboBox>(w, "comboBox_model").SelectedIndex = 1;   // Model B shows tp_adjustU
                using (FakeDriver driver = new FakeDriver(w))
                {
                    Ui.Click(w, button);
                    byte[] request = driver.Receive(15, 3000);
                    Assert.Equal(15, request.Length);
                    // Each request is 15 bytes, the last being the wrapped sum of the first 14.
                    Assert.Equal(Sum(request, 0, 14), request[14]);
                    // The reply echoes the 15-byte request, then length payload bytes, then one
                    // checksum byte.
                    byte[] reply = new byte[15 + length + 1];
                    request.CopyTo(reply, 0);
                    // Odd bytes are 0xFF and even ones 60+i, so the payload is not all zeros.
                    for (int i = 0; i < length; i++) reply[15 + i] = (byte)(i % 2 == 1 ? 0xFF : 60 + i);
                    // Adding error (1) makes the checksum wrong by exactly one, so only the check
                    // itself can cause the refusal.
                    reply[15 + length] = (byte)(Sum(reply, 15, 15 + length) + error);
                    driver.End.Write(reply, 0, reply.Length);
                    Assert.True(Ui.Pump(() => Status(w) == status, 5000), Status(w) + Said());
                }
            });
        }

        [Theory]
        [InlineData("textBox_off_value", "", "format", "")]
        [InlineData("textBox_off_value", "99", "Off value is wrong", "5")]
        [InlineData("textBox_on_value", "101", "On value is wrong", "7")]
        [InlineData("textBox_min_value", "101", "Min value is wrong", "10")]
        [InlineData("textBox_on_value", "6", "Off value or On value is wrong", "7")]
        [InlineData("textBox_Max_I", "400", "Error:Set current > Max current", "350")]
        [InlineData("textBox_AdjustMaxI", "", "format", "")]
        [InlineData("textBox_adjustTest", "300", "adjust", "300")]
        [InlineData("textBox_min_value", "20", null, "20")]
        public void Program_refuses_a_bad_entry_with_a_message_and_sends_nothing(string box, string value, string message, string after)
        {
            Ui.Run(w =>
            {
                // Model A is the form's starting model.
                Assert.Equal("Model A", Ui.Text(w, "comboBox_model"));   // 350 mA, Jobs 0: the main block alone
                using (FakeDriver driver = new FakeDriver(w))
                {
                    Box(w, box).Text = value;
                    Ui.Click(w, "button_configure_param");
                    // An accepted program is 167 bytes, waited for up to 3 s; for a refusal a
                    // short wait is enough to show nothing is sent.
                    byte[] sent = driver.Receive(167, message == null ? 3000 : 500);
                    // Some refused entries are reset (an off value of 99 becomes 5), while others
                    // keep what was typed.
                    Assert.Equal(after, Box(w, box).Text);
                    if (message == null)
                    {
                        Assert.Empty(Ui.Messages);
                        Assert.Equal(167, sent.Length);
                        // The last byte is the wrapped sum of the first 166.
                        Assert.Equal(Sum(sent, 0, 166), sent[166]);
                    }
                    else
                    {
                        // The adjust check speaks Chinese only ("calibration current ..."); kept out of the
                        // case data, which the test runner passes between processes.
                        string text = message == "adjust" ? "\u6821\u6b63\u7535\u6d41" : message;
                        // Only the message's presence is checked, not its full wording.
                        Assert.Contains(Ui.Messages, m => m.Contains(text));
                        Assert.Empty(sent);
                    }
                }
            });
        }
    }
}
