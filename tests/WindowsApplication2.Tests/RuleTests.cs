/*
 * Each test runs one form inside Ui.Run, sets named controls, clicks buttons or calls form methods
 * directly, and reads the results back from control values, the connect status label and
 * Ui.Messages, which gathers the message texts the form shows. Where the form answers by message
 * rather than a return value, Ui.Pump waits for a condition for up to the given number of
 * milliseconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static WindowsApplication2.Tests.FormTests;

namespace WindowsApplication2.Tests
{
    // The rules that the form's work rests on: settings file, schedule steps, compensation checks,
    // current calibration and the reply gate.
    public class RuleTests
    {
        [Fact]
        public void Saveparam_and_Importparam_give_back_the_settings()
        {
            Ui.Run(w =>
            {
                string f = Tmp("roundtrip");
                string[] names = { "comboBox_model", "checkBox_Dim_timer", "checkBox_enable__middnight", "numericUpDown_time_ctr_H2",
                    "comboBox_MiddTime", "textBox_Set100_I", "textBox_OTP", "textBox_IP4", "textBox_kH14", "comboBox_PWM_rate",
                    "checkBox_enable_protection", "textBox_du", "comboBox_dimming_vol", "cb_time", "tb_softstartOut", "checkBox_LockDriver" };
                // Joins every listed control's value into one string, so a change in any field
                // makes two snapshots differ.
                Func<string> values = () => string.Join(" ", names.Select(n => V(w, n)));
                // The model is picked before restoring defaults, so every later change departs
                // from a known base.
                C<ComboBox>(w, "comboBox_model").SelectedIndex = 2;
                Ui.Click(w, "button_restore_defaults");
                S(w, "checkBox_Dim_timer", "1");
                S(w, "checkBox_enable__middnight", "1");
                S(w, "numericUpDown_time_ctr_H2", "5");
                S(w, "comboBox_MiddTime", "3");
                TypeIn(w, "textBox_Set100_I", "610");
                TypeIn(w, "textBox_OTP", "95");
                TypeIn(w, "textBox_IP4", "85");
                TypeIn(w, "textBox_kH14", "60");
                S(w, "comboBox_PWM_rate", "3");
                S(w, "checkBox_enable_protection", "1");
                S(w, "textBox_du", "77");
                S(w, "comboBox_dimming_vol", "2");
                S(w, "cb_time", "4");
                TypeIn(w, "tb_softstartOut", "30");
                S(w, "checkBox_LockDriver", "1");
                string saved = values();
                Assert.True(w.Saveparam(f), string.Join("|", Ui.Messages));
                Assert.Equal(107, new FileInfo(f).Length); // with the adaptive block and the soft start bytes of Jobs 1

                // Switches to another model with its defaults and changes further boxes, so the
                // check below shows that the import really changes something.
                C<ComboBox>(w, "comboBox_model").SelectedIndex = 1;
                Ui.Click(w, "button_restore_defaults");
                S(w, "checkBox_enable__middnight", "0");
                S(w, "checkBox_Dim_line", "1");
                Assert.NotEqual(saved, values());
                FileOk(w, "openFileDialog1", f); // the import as the user confirms a file
                // On timeout, the collected messages become the assertion text.
                Assert.True(Ui.Pump(() => Ui.Messages.Contains("Import success"), 3000), string.Join("|", Ui.Messages));
                Assert.Equal(saved, values());

                // a series that the catalogue lacks is skipped with its model; the fields after it stay in place
                byte[] b = File.ReadAllBytes(f);
                // Byte 3 gets a series the catalogue lacks.
                b[3] = 5;
                // The last byte is rebuilt as the low byte of the sum of all bytes before it (a
                // sum of 300 gives 44), so only the series is wrong and the checksum still passes.
                b[b.Length - 1] = (byte)b.Take(b.Length - 1).Sum(x => x);
                File.WriteAllBytes(f, b);
                // A changed current that the later fields of the file must set back to 610.
                S(w, "textBox_Set100_I", "250");
                FileOk(w, "openFileDialog1", f);
                Assert.True(Ui.Pump(() => Ui.Messages.Contains("Import finish"), 3000), string.Join("|", Ui.Messages));
                Assert.Contains("No this series", Ui.Messages);
                Assert.Equal(saved, values());
            });
        }

        // Each damage is refused with its own message (Chinese texts tell them apart) and changes nothing.
        [Theory]
        [InlineData("checksum", "文件校验错误")]
        [InlineData("header", "文件头字节错误")]
        [InlineData("short", "文件长度错误")]
        [InlineData("missing", "文件不存在")]
        public void Importparam_refuses_a_damaged_file(string damage, string message)
        {
            Ui.Run(w =>
            {
                string f = Tmp("damaged");
                Ui.Click(w, "button_restore_defaults");
                Assert.True(w.Saveparam(f));
                byte[] b = File.ReadAllBytes(f);
                // Flipping bit 2 of a data byte breaks only the checksum.
                if (damage == "checksum") b[60] ^= 4;
                // Raising the checksum by one with the header byte keeps the sum right modulo 256,
                // even when 255 wraps to 0, so only the header check fails.
                if (damage == "header") { b[1]++; b[b.Length - 1]++; }
                if (damage == "short") b = b.Take(b.Length - 1).ToArray();
                File.WriteAllBytes(f, b);
                // Deleted after writing, so the file is missing altogether.
                if (damage == "missing") File.Delete(f);
                // A marker value that a refused import must leave untouched.
                S(w, "textBox_Set100_I", "250");
                // Language 1 makes the form answer with the Chinese texts listed above.
                Ui.Set(w, "flag_language", (byte)1);
                Assert.False(w.Importparam(f, 1));
                Assert.True(Ui.Pump(() => Ui.Messages.Contains("导入失败"), 3000), string.Join("|", Ui.Messages));
                Assert.Contains(message, Ui.Messages);
                Assert.Equal("250", V(w, "textBox_Set100_I"));
            });
        }

        [Fact]
        public void Schedule_steps_stay_contiguous_from_step_1()
        {
            Ui.Run(w =>
            {
                Func<int, CheckBox> step = i => C<CheckBox>(w, "checkBox_time_ctr" + i);
                Func<string> on = () => string.Concat(Enumerable.Range(1, 7).Select(i => step(i).Checked ? "1" : "0"));
                // Steps 1 to 3 are on at start.
                Assert.Equal("1110000", on());
                // Switching on step 6 also switches on steps 4 and 5.
                step(6).Checked = true;
                Assert.Equal("1111110", on());
                // Switching off step 3 switches off every step after it.
                step(3).Checked = false;
                Assert.Equal("1100000", on());
                // Step 1 cannot be switched off.
                step(1).Checked = false;
                Assert.Equal("1100000", on());
                // a step switched on at or below the minimum level starts at 100 %
                S(w, "numericUpDown_time_ctr_P4", "5");
                step(4).Checked = true;
                Assert.Equal("1111000", on());
                Assert.Equal("100", V(w, "numericUpDown_time_ctr_P4"));
            });
        }

        [Fact]
        public void check_GSBC_param_without_change_leaves_the_boxes_and_shows_a_bad_entry_as_held()
        {
            Ui.Run(w =>
            {
                Ui.Click(w, "button_defaults");
                S(w, "textBox_IP3", "150");
                S(w, "textBox_kH4", "5");
                // With false, the check reports failure for these entries but writes nothing back
                // into the boxes.
                Assert.False(w.check_GSBC_param(false));
                Assert.Equal("150 5", V(w, "textBox_IP3") + " " + V(w, "textBox_kH4"));
                // an entry that is no number is refused and the box shows the value held
                S(w, "textBox_IP1", "x");
                Assert.False(w.check_GSBC_param(false));
                Assert.Equal("100", V(w, "textBox_IP1"));
            });
        }

        [Fact]
        public void AdjustCurrent_and_GetAdjustCurrent_round_trip_over_the_PWM_table()
        {
            Ui.Run(w =>
            {
                // as programmed (10-bit PWM share, truncated) and read back, for each model with a row
                foreach (ushort model in new ushort[] { 1, 2 })
                {
                    // The maximum comes from row 0 of max_I_buf, column model.
                    float max = Ui.Get<ushort[,]>(w, "max_I_buf")[0, model];
                    for (int set = 10; set <= max; set += 10)
                    {
                        // The PWM value is the programmed current as a share of max, scaled to
                        // 1023 and truncated to a whole number.
                        int pwm = (ushort)(1023f * (w.AdjustCurrent(model, set, max) / max));
                        // Reading that truncated share back must give the exact set value for
                        // every multiple of 10 up to max.
                        Assert.Equal(set, w.GetAdjustCurrent(model, pwm / 1023f, max));
                    }
                }
                // a table point: 50 % of the current takes the row's 50 % PWM (5100 / 10000)
                Assert.Equal(459f, w.AdjustCurrent(2, 450, 900), 2);
                // models without a row pass the value unchanged
                Assert.Equal(123f, w.AdjustCurrent(0, 123, 350));
                // Without a row, the reading is the share times max: 0.5 × 350 = 175.
                Assert.Equal(175f, w.GetAdjustCurrent(3, 0.5f, 350));
            });
        }

        [Theory]
        [InlineData(0xFFFFUL, true)]
        [InlineData(3UL, true)]
        [InlineData(4UL, false)]
        public void contuneGo_passes_no_model_and_catalogue_models_only(ulong model, bool passes)
        {
            // 0xFFFF and catalogue model 3 pass and keep the status, while 4 fails and names the
            // model in the status, without a message box in either case.
            Ui.Run(w =>
            {
                string before = Ui.Text(w, "label_connect_status");
                Assert.Equal(passes, (bool)Ui.Call(w, "contuneGo", model));
                Assert.Equal(passes ? before : "Unknown driver model " + model, Ui.Text(w, "label_connect_status"));
                Assert.Empty(Ui.Messages);
            });
        }
    }
}
