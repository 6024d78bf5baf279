/*
 * Exercises the LED programmer form without a serial driver, reaching its private controls and
 * fields by name through the Ui helper. V and S read and write any control as text: numbers, combo
 * indexes and check states become strings, so one encoding serves setup, assertions and theory
 * data. TypeIn and FileOk raise the same handlers that leaving a box or confirming a dialog would.
 * XY, Curve and Boxes let a test compare the compensation chart with its text boxes. Each test
 * runs inside Ui.Run, and waits with Ui.Pump wherever the form updates on its timer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace WindowsApplication2.Tests
{
    // The form's own work that needs no driver (the import is in RuleTests).
    public class FormTests
    {
        /// <summary>
        /// Shorthand used throughout this class and by PortTests' helpers to fetch a form member by
        /// field name as the type the caller needs.
        /// </summary>
        internal static T C<T>(Window_LED_Programer w, string name) { return Ui.Get<T>(w, name); }

        // A control's value as text: numeric boxes by value, combo boxes by index, check boxes 1/0.
        internal static string V(Window_LED_Programer w, string name)
        {
            // Fetched as object so the type tests below pick the representation; NumericUpDown,
            // ComboBox and CheckBox are all controls, so the Text fallback must come last.
            object c = Ui.Get<object>(w, name);
            // Format "0" rounds the decimal Value to a whole number so it matches the integer
            // strings used in the test data.
            if (c is NumericUpDown) return ((NumericUpDown)c).Value.ToString("0");
            if (c is ComboBox) return ((ComboBox)c).SelectedIndex.ToString();
            if (c is CheckBox) return ((CheckBox)c).Checked ? "1" : "0";
            // Any other member must be a Control; a non-control field would make this cast throw
            // InvalidCastException.
            return ((Control)c).Text;
        }

        /// <summary>
        /// Inverse of V with the same encoding, so a value read with V can be written back
        /// unchanged, as the save test does with textBox_Max_U. Setting Text this way raises
        /// TextChanged but not Leave, so corrections done on leaving do not run; TypeIn exists for
        /// that.
        /// </summary>
        internal static void S(Window_LED_Programer w, string name, string v)
        {
            object c = Ui.Get<object>(w, name);
            // int.Parse throws on non-numeric text, and a value outside Minimum..Maximum makes
            // NumericUpDown throw ArgumentOutOfRangeException, so theory data must stay within
            // each control's range.
            if (c is NumericUpDown) ((NumericUpDown)c).Value = int.Parse(v);
            else if (c is ComboBox) ((ComboBox)c).SelectedIndex = int.Parse(v);
            else if (c is CheckBox) ((CheckBox)c).Checked = v == "1";
            else ((Control)c).Text = v;
        }

        // Types into a box and leaves it.
        internal static void TypeIn(Window_LED_Programer w, string box, string text)
        {
            TextBox b = C<TextBox>(w, box);
            b.Text = text;
            // OnLeave is protected, so it is invoked by reflection; it raises the box's Leave
            // handlers, where the form corrects out-of-range entries.
            Ui.Call(b, "OnLeave", EventArgs.Empty);
        }

        // A dialog confirmed on a file name, as the user's OK raises it.
        internal static void FileOk(Window_LED_Programer w, string dialog, string path)
        {
            FileDialog d = C<FileDialog>(w, dialog);
            d.FileName = path;
            // Raising OnFileOk runs the form's FileOk handler without showing the dialog; a fresh
            // CancelEventArgs has Cancel false, as after a real OK.
            Ui.Call(d, "OnFileOk", new CancelEventArgs());
        }

        /// <summary>
        /// Returns {x, y} of a chart point, reading private fields x and y when the runtime's
        /// DataPoint has them, otherwise XValue and the first of YValues.
        /// </summary>
        internal static double[] XY(DataPoint p)
        {
            BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            FieldInfo x = p.GetType().GetField("x", f);
            if (x != null) return new[] { (double)x.GetValue(p), (double)p.GetType().GetField("y", f).GetValue(p) };
            PropertyInfo X = p.GetType().GetProperty("XValue"), Y = p.GetType().GetProperty("YValues");
            return new[] { (double)X.GetValue(p), ((double[])Y.GetValue(p))[0] };
        }

        // The compensation chart's 14 points as "kH,IP", and the same read from the boxes.
        internal static string[] Curve(Window_LED_Programer w)
        {
            // The series holds 16 points: the 14 box points plus one before and one after, e.g.
            // "0,75" ahead of the first box and "102,100" after the last in the compensation test.
            DataPointCollection p = C<Chart>(w, "chart_GSBC").Series[0].Points;
            // An empty array until exactly 16 points exist, so a SequenceEqual against Boxes fails
            // and a Pump keeps waiting while the chart is still being redrawn.
            return p.Count != 16 ? new string[0] : Enumerable.Range(1, 14).Select(i => string.Join(",", XY(p[i]))).ToArray();
        }

        internal static string[] Boxes(Window_LED_Programer w)
        {
            // Same "kH,IP" format as Curve, so whole-number doubles such as 12.0 print as "12" and
            // compare equal to the box text.
            return Enumerable.Range(1, 14).Select(i => V(w, "textBox_kH" + i) + "," + V(w, "textBox_IP" + i)).ToArray();
        }

        /// <summary>
        /// A fixed name per caller in the temp directory; callers delete it first so a file left by
        /// an earlier run cannot pass the checks.
        /// </summary>
        internal static string Tmp(string name) { return Path.Combine(Path.GetTempPath(), "formtests_" + name + ".bin"); }

        [Fact]
        public void Language_switches_captions_and_is_used_at_the_next_start()
        {
            Ui.Run(w =>
            {
                // Starts from flag_language 0 whatever an earlier run left, so the first caption
                // checked is the English one.
                if (Ui.Get<byte>(w, "flag_language") != 0) Ui.Click(w, "button_language");
                try
                {
                    Assert.Equal("Save", Ui.Text(w, "button_save_configure"));
                    Ui.Click(w, "button_language");
                    Assert.Equal("保存配置", Ui.Text(w, "button_save_configure"));
                    Assert.Equal("未连接", Ui.Text(w, "label_connect_status"));
                    // A form built afterwards already shows the other language's caption, which
                    // proves the choice is stored and read when a form starts.
                    using (Window_LED_Programer next = new Window_LED_Programer())
                        Assert.Equal("保存配置", Ui.Text(next, "button_save_configure"));
                    Ui.Click(w, "button_language");
                    Assert.Equal("Save", Ui.Text(w, "button_save_configure"));
                    Assert.Equal("Disconnected", Ui.Text(w, "label_connect_status"));
                }
                finally
                {
                    // Puts English back even when an assertion fails, so later tests and later
                    // form starts see flag_language 0.
                    if (Ui.Get<byte>(w, "flag_language") != 0) Ui.Click(w, "button_language");
                }
            });
        }

        [Fact]
        public void Model_choice_sets_ratings_defaults_panels_and_tabs()
        {
            Ui.Run(w =>
            {
                ComboBox model = C<ComboBox>(w, "comboBox_model");
                TabControl tabs = C<TabControl>(w, "tabControl2");
                // True when the page is currently in tabControl2's collection; the calibration
                // pages are added and removed with the model rather than hidden.
                Func<string, bool> tab = n => tabs.TabPages.Contains(C<TabPage>(w, n));
                Func<string, bool> shown = n =>
                {
                    Control c = C<Control>(w, n);
                    // Control.Visible is false while any parent is hidden, including a tab page
                    // that is not selected, so each enclosing page is selected first, up the
                    // parent chain.
                    for (Control p = c; p != null; p = p.Parent)
                        if (p is TabPage && p.Parent is TabControl) ((TabControl)p.Parent).SelectedTab = (TabPage)p;
                    return c.Visible;
                };
                string[] boxes = { "textBox_Max100_I", "textBox_Set100_I", "textBox_min_value", "textBox_off_value", "textBox_on_value", "textBox_OTP", "checkBox_output_off_enable" };
                // Reads, in order: rated current, set current, min, off and on values, OTP and the
                // output-off check box as 1/0.
                Func<string> values = () => string.Join(" ", boxes.Select(b => V(w, b)));

                Assert.Equal("Model A", model.Text);
                Assert.Equal("I:350A  U:42V  P:14W", Ui.Text(w, "label_text_IUP"));
                Assert.Equal("350 300 10 5 7 90 1", values());
                Assert.False(tab("tp_adjustI") || tab("tp_adjustU") || shown("gp_softstart") || shown("groupBox_TimingDelay") || shown("checkBox_LockDriver"));

                // Index 2 is Model C: higher ratings, both calibration tabs, soft start and driver
                // lock shown, and the PWM table filled.
                model.SelectedIndex = 2;
                Assert.Equal("I:900A  U:56V  P:48W", Ui.Text(w, "label_text_IUP"));
                Assert.Equal("900 700 15 6 9 100 0", values());
                Assert.True(tab("tp_adjustI") && tab("tp_adjustU") && shown("gp_softstart") && shown("checkBox_LockDriver"));
                Assert.Equal("690", Ui.Text(w, "tb_pwm11"));

                // Model B (Jobs 2|8): calibration tabs, no soft start, no timing delays, no driver lock.
                model.SelectedIndex = 1;
                Assert.Equal("I:700A  U:54V  P:35W", Ui.Text(w, "label_text_IUP"));
                Assert.True(tab("tp_adjustI") && tab("tp_adjustU"));
                Assert.False(shown("gp_softstart") || shown("groupBox_TimingDelay") || shown("checkBox_LockDriver"), "Model B after Model C keeps Model C's panels");
            });
        }

        [Fact]
        public void Save_writes_the_form_settings_and_their_checksum()
        {
            Ui.Run(w =>
            {
                string f = Tmp("save");
                File.Delete(f);
                // Model B, so the saved bytes carry its defaults rather than those of the model
                // the form starts with.
                C<ComboBox>(w, "comboBox_model").SelectedIndex = 1;
                TypeIn(w, "textBox_OTP", "95");
                FileOk(w, "saveFileDialog1", f);
                Assert.Equal("Save Success", Ui.Text(w, "label_connect_status"));
                Assert.Equal(f, Ui.Text(w, "textBox_file"));
                byte[] b = File.ReadAllBytes(f);
                // 104 setting bytes plus one checksum byte, the low byte of the sum of the first
                // 104.
                Assert.Equal(105, b.Length);
                Assert.Equal(new byte[] { 0, 0x11, 0, 0, 0, 1 }, b.Take(6));
                // The cast to byte keeps only the low 8 bits of the int sum, as the form's
                // checksum does.
                Assert.Equal((byte)b.Take(104).Sum(x => x), b[104]);
                // off, on and min value, set current (high byte first), then the OTP shown
                Assert.Equal(new byte[] { 8, 10, 20 }, b.Skip(84).Take(3));
                // Set current is stored high byte first: 500 is 0x01F4, so b[89] is 1 and b[90] is
                // 0xF4.
                Assert.Equal(500, b[89] << 8 | b[90]);
                // Compared with what the box shows rather than the 95 typed, since leaving the box
                // may have corrected the entry.
                Assert.Equal(V(w, "textBox_OTP"), b[93].ToString());

                // an entry that is no number, or a name that cannot be written, saves nothing
                Ui.Get<Label>(w, "label_connect_status").Text = "";
                string volts = V(w, "textBox_Max_U");
                S(w, "textBox_Max_U", "x");
                FileOk(w, "saveFileDialog1", f);
                S(w, "textBox_Max_U", volts);
                FileOk(w, "saveFileDialog1", Path.GetTempPath());
                // Neither refused save (a non-numeric voltage, or a directory as the file name)
                // changed the status or the file written above.
                Assert.Equal("", Ui.Text(w, "label_connect_status"));
                Assert.Equal(b, File.ReadAllBytes(f));
                // Each refusal raises one message; Pump waits because the messages may arrive
                // after FileOk returns.
                Assert.True(Ui.Pump(() => Ui.Messages.Count == 2, 3000), string.Join("|", Ui.Messages));
            });
        }

        [Fact]
        public void Output_current_entries_are_corrected_on_leaving_and_the_curve_follows()
        {
            Ui.Run(w =>
            {
                // Series 5 of chart_UI marks the set current; its single point's label carries the
                // value in mA.
                Series set = C<Chart>(w, "chart_UI").Series[5];
                TypeIn(w, "textBox_Set100_I", "283");
                // 283 is not kept: after leaving, the box shows 290, and the chart point follows
                // once the form redraws it.
                Assert.Equal("290", V(w, "textBox_Set100_I"));
                Assert.True(Ui.Pump(() => set.Points.Count == 1 && set.Points[0].Label.Contains(" 290mA"), 3000), set.Points.Count > 0 ? set.Points[0].Label : "no point");
                // 60 is refused for the min value and the box falls back to 10, while 30 is kept
                // as entered.
                TypeIn(w, "textBox_min_value", "60");
                Assert.Equal("10", V(w, "textBox_min_value"));
                TypeIn(w, "textBox_min_value", "30");
                Assert.Equal("30", V(w, "textBox_min_value"));
                TypeIn(w, "textBox_OTP", "130");
                Assert.Equal("90", V(w, "textBox_OTP"));
                TypeIn(w, "textBox_off_value", "0");
                Assert.Equal("5", V(w, "textBox_off_value"));
                // Raising the off value to 20 pushes the on value to 22, and an on value of 21,
                // below that, is put back to 22.
                TypeIn(w, "textBox_off_value", "20");
                Assert.Equal("22", V(w, "textBox_on_value"));
                TypeIn(w, "textBox_on_value", "21");
                Assert.Equal("22", V(w, "textBox_on_value"));
                // These corrections happen silently; no message box is raised.
                Assert.Empty(Ui.Messages);
            });
        }

        [Fact]
        public void Dimming_modes_stay_exclusive_and_the_curve_picture_follows_the_voltage()
        {
            Ui.Run(w =>
            {
                CheckBox line = C<CheckBox>(w, "checkBox_Dim_line"), timer = C<CheckBox>(w, "checkBox_Dim_timer");
                Control timing = C<Control>(w, "groupBox_traditional_timing_program");
                timer.Checked = true;
                // Checking one dimming mode unchecks the other, and the traditional timing group
                // is enabled only with timer dimming.
                Assert.False(line.Checked);
                Assert.True(timing.Enabled);
                line.Checked = true;
                Assert.False(timer.Checked);
                Assert.False(timing.Enabled);
                line.Checked = false;
                // Unchecking line dimming checks timer dimming again, so in this sequence one mode
                // stays chosen.
                Assert.True(timer.Checked);

                C<CheckBox>(w, "checkBox_update_dimming_vol").Checked = true;
                ComboBox vol = C<ComboBox>(w, "comboBox_dimming_vol");
                Assert.True(vol.Enabled);
                PictureBox pic = C<PictureBox>(w, "pictureBox_dim_curve");
                System.Drawing.Image before = pic.Image;
                string[] labels = { "label_dim_curve6", "label_dim_curve5", "label_dim_curve8", "label_dim_curve9" };
                Func<string> texts = () => string.Join(" ", labels.Select(n => Ui.Text(w, n)));
                vol.SelectedIndex = 2;
                // With index 2 every curve label is half its index 0 value: 10 becomes 5, 1
                // becomes 0.5, 0.5 becomes 0.25 and 0.7 becomes 0.35.
                Assert.Equal("5 0.5 0.25 0.35", texts());
                Assert.NotSame(before, pic.Image);
                vol.SelectedIndex = 0;
                Assert.Equal("10 1 0.5 0.7", texts());
                // a box emptied before leaving it: the curve keeps its last value
                C<TextBox>(w, "textBox_min_value").Text = "";
                vol.SelectedIndex = 2;
                vol.SelectedIndex = 0;
                Assert.Equal("10 1 0.5 0.7", texts());
                // Without output-off, label 10 takes the place of label 5 in the picture.
                C<CheckBox>(w, "checkBox_output_off_enable").Checked = false;
                Assert.True(C<Label>(w, "label_dim_curve10").Visible);
                Assert.False(C<Label>(w, "label_dim_curve5").Visible);
                Assert.Equal("1", Ui.Text(w, "label_dim_curve10"));
            });
        }

        [Fact]
        public void Schedule_curve_follows_and_each_mode_keeps_its_own_schedule()
        {
            Ui.Run(w =>
            {
                C<CheckBox>(w, "checkBox_Dim_timer").Checked = true;
                // Selects the schedule page so its controls are visible while timer1 copies them.
                C<TabControl>(w, "tabControl2").SelectedTab = C<TabPage>(w, "tabPage2_2");
                NumericUpDown h1 = C<NumericUpDown>(w, "numericUpDown_time_ctr_H1"), h3 = C<NumericUpDown>(w, "numericUpDown_time_ctr_H3");
                CheckBox midnight = C<CheckBox>(w, "checkBox_enable__middnight");
                // timer1 copies the shown steps into their mode's row of TimeData once a second
                Func<int, int, bool> kept = (row, h) => Ui.Pump(() => Ui.Get<byte[,,]>(w, "TimeData")[row, 0, 1] == h, 3000);
                Func<string> scale = () => Ui.Text(w, "label_time_H1");
                // 7+4+3 h fit the 15 h scale; 7+4+5 h need the 30 h scale
                Assert.True(Ui.Pump(() => scale() == "1", 3000));
                h3.Value = 5;
                Assert.True(Ui.Pump(() => scale() == "2", 3000));

                h1.Value = 6;
                // Waiting for the copy before switching matters: the midnight check loads row 1
                // into the controls, and an uncopied 6 would be lost.
                Assert.True(kept(0, 6));
                midnight.Checked = true;
                // Switching on midnight shows row 1's own first step, 9 h, not the 6 just entered.
                Assert.Equal(9, h1.Value);
                h1.Value = 8;
                Assert.True(kept(1, 8));
                midnight.Checked = false;
                // Switching back restores row 0 as last copied, 6 h and 5 h, and checking midnight
                // again brings back row 1's 8.
                Assert.Equal("6 5", h1.Value + " " + h3.Value);
                midnight.Checked = true;
                Assert.Equal(8, h1.Value);
            });
        }

        [Fact]
        public void Compensation_points_are_corrected_and_the_chart_follows()
        {
            Ui.Run(w =>
            {
                C<TabControl>(w, "tabControl2").SelectedTab = C<TabPage>(w, "tabPage2_3");
                // Defaults first, so every point the corrections are checked against is known
                // whatever earlier tests left.
                Ui.Click(w, "button_defaults");
                TypeIn(w, "textBox_IP1", "75");
                TypeIn(w, "textBox_IP2", "120");
                TypeIn(w, "textBox_kH3", "5");
                TypeIn(w, "textBox_kH14", "150");
                Ui.Click(w, "button_formation_curve");
                // IP2 120 is capped at 100; kH3 5 is raised to 12, kH2's value, so the kH column
                // does not fall; kH14 150 is capped at 100.
                Assert.Equal("100 12 100", V(w, "textBox_IP2") + " " + V(w, "textBox_kH3") + " " + V(w, "textBox_kH14"));
                DataPointCollection p = C<Chart>(w, "chart_GSBC").Series[0].Points;
                Func<int, string> at = i => string.Join(",", XY(p[i]));
                Assert.True(Ui.Pump(() => p.Count == 16 && at(3) == "12,100", 3000));
                // Point 0 repeats IP1's 75 at kH 0, point 1 is box 1 (10,75) and point 2 is box 2
                // (12,100).
                Assert.Equal("0,75 10,75 12,100", at(0) + " " + at(1) + " " + at(2));
                // The last point lies 2 past kH14, at 102, with IP14's value.
                Assert.Equal("100,100 102,100", at(14) + " " + at(15));
                // Default alone puts the model's points back, and the chart follows at once.
                Ui.Click(w, "button_defaults");
                // No button_formation_curve click here: the defaults button redraws the chart by
                // itself.
                Assert.True(Ui.Pump(() => Curve(w).SequenceEqual(Boxes(w)), 3000), string.Join(" ", Curve(w)));
            });
        }

        // Each button puts its part back: "control=changed:default" pairs.
        [Theory]
        [InlineData("button_restore_defaults", "textBox_Set100_I=250:300 textBox_OTP=80:90 comboBox_dimming_vol=2:0 numericUpDown_time_ctr_H1=5:7 textBox_IP1=90:100")]
        [InlineData("button_DIM_defaults", "comboBox_PWM_rate=0:8 checkBox_sense_direction=1:0 comboBox_off_value=0:4")]
        [InlineData("button_timing_dim_defaults", "numericUpDown_time_ctr_H2=1:4 numericUpDown_time_ctr_P3=20:90 checkBox_circulate=1:0")]
        [InlineData("button_protection_defaults", "textBox_du=50:90 textBox_protect_V=1:4")]
        [InlineData("button_defaults", "textBox_IP5=75:100 textBox_kH5=40:18")]
        public void Defaults_buttons_put_their_part_back(string button, string spec)
        {
            Ui.Run(w =>
            {
                // Each space-separated entry "name=changed:default" becomes {name, changed,
                // default}; splitting on both '=' and ':' gives the three parts.
                string[][] rows = spec.Split(' ').Select(r => r.Split('=', ':')).ToArray();
                foreach (string[] r in rows) S(w, r[0], r[1]);
                // Confirms every changed value really took, so the check after the click cannot
                // pass on values that were never altered.
                Assert.Equal(string.Join(" ", rows.Select(r => r[1])), string.Join(" ", rows.Select(r => V(w, r[0]))));
                Ui.Click(w, button);
                // The expected defaults are Model A's, the model the form starts with.
                Assert.Equal(string.Join(" ", rows.Select(r => r[2])), string.Join(" ", rows.Select(r => V(w, r[0]))));
            });
        }

        [Fact]
        public void Extras_timed_clicks_toggle_the_port_controls_and_the_picture_shows_the_credits()
        {
            Ui.Run(w =>
            {
                Control com = C<Control>(w, "comboBox_com"), connect = C<Control>(w, "button_connect");
                // True once the form's click counter reaches 19, which it does some time after a
                // click, so the clicks below must be spaced by waiting for it.
                Func<bool> timed = () => Ui.Get<byte>(w, "click_form_count") >= 19;
                Action click = () => Ui.Call(w, "OnClick", EventArgs.Empty);
                Assert.True(com.Visible);
                // Three quick clicks leave the port controls alone; the wait that follows lets the
                // click sequence lapse back to flag 0.
                click(); click(); click();
                Assert.True(com.Visible);
                Assert.True(Ui.Pump(() => Ui.Get<byte>(w, "click_form_flag") == 0, 4000));
                click();
                Assert.True(Ui.Pump(timed, 3000));
                click();
                Assert.True(Ui.Pump(timed, 3000));
                click();
                // Only after the spaced clicks are both the port list and the connect button
                // hidden.
                Assert.False(com.Visible || connect.Visible);

                Label name = C<Label>(w, "Label_name1");
                Assert.Equal("", name.Text);
                Ui.Click(w, "pictureBox3");
                // Each picture click advances flag_name over time; the name text appears only on
                // the third click, after flag_name has reached 4.
                Assert.True(Ui.Pump(() => Ui.Get<byte>(w, "flag_name") == 2, 4000));
                Ui.Click(w, "pictureBox3");
                Assert.True(Ui.Pump(() => Ui.Get<byte>(w, "flag_name") == 4, 4000));
                Ui.Click(w, "pictureBox3");
                Assert.NotEqual("", name.Text);

            });
        }

        [Fact]
        public void Close_stops_the_timer()
        {
            Ui.Run(w =>
            {
                Timer t = C<Timer>(w, "timer1");
                Assert.True(t.Enabled);
                w.Close();
                // Closing disables timer1.
                Assert.False(t.Enabled);
                byte tick = Ui.Get<byte>(w, "time_tick");
                // Pumps messages for 300 ms without a stop condition, so a tick still pending
                // after Close would show as a changed time_tick.
                Ui.Pump(() => false, 300);
                Assert.Equal(tick, Ui.Get<byte>(w, "time_tick"));
            });
        }
    }
}
