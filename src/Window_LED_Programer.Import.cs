/*
 * Loads a saved driver parameter file into the form. The whole file is read and checked three
 * ways: by its length, by a two-byte header and by a one-byte additive checksum. It is then
 * decoded field by field into combo boxes, check boxes, numeric controls, text boxes and form
 * fields such as the series, model, ratings and OTP value. A byte cursor walks the buffer in one
 * fixed order, so each field's position depends on every read before it. A three-state result code
 * tracks the outcome: success, finished with some out-of-range values replaced by defaults, or
 * failure. Only failure returns false, and when flag_alarm is 1, message boxes in the file's
 * language report each problem and the final result.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : Form
    {
        /// <summary>
        /// str_buf is the file path. flag_alarm 1 turns on the error boxes and the closing summary;
        /// with any other value the import runs silently, except that the catch always shows an
        /// exception's message. Returns false only when the result code ends at 0: a missing file,
        /// a bad length, header or checksum, or an exception. A result of 2, where some fields were
        /// replaced by defaults or check_GSBC_param rejected the values, still returns true.
        /// </summary>
        public bool Importparam(string str_buf, byte flag_alarm)
        {
            // This 128-byte array is replaced by the array ReadBytes returns, so the buffer's real
            // size is the number of bytes read from the file.
            byte[] buf = new byte[128];
            // j is a byte cursor into buf, and check_sum is a byte accumulator. The highest index
            // used below is 105, so j never wraps.
            byte j, check_sum;
            // i_value holds one bitmask byte at a time while its bits are spread over several
            // check boxes.
            byte i_value = 0;
            float sj_I_temp;
            UInt16 a_sj_V_temp;
			UInt16 a_sj_P_temp;
            // Result code: 1 means full success, 2 means finished with substituted values, 0 means
            // failure. It starts at 1, and the branches below set it to 2 or 0.
            byte fail;

            fail = 1;
            if (File.Exists(str_buf))
            {
                // The file is opened before the try, so an exception raised while opening it is
                // not caught here and reaches the caller.
                FileStream stream = new FileStream(str_buf, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(stream);
                try
                {
                    UInt16 temp;
                    int check_cnt;


                    // The cast keeps only the low eight bits of the file length. That byte is both
                    // the size test and the number of bytes read below. Example: a 100-byte file
                    // gives 100, so 100 bytes are read and index 99 holds the checksum.
                    check_sum = (byte)stream.Length;
                    if (check_sum >= SAVE_LENTH_MAX)
                    {
                        check_cnt = check_sum - 1;
                        // check_cnt + 1 equals the byte length, so the checksum byte is the last
                        // one read and sits at index check_cnt.
                        buf = br.ReadBytes(check_cnt + 1);
                        // Bytes 0 and 1 must be 0x00 and 0x11; any other pair stops the import
                        // with a header error before any control is touched.
                        if (buf[0] == 0 && buf[1] == 0x11)
                        {
                            check_sum = 0;
                            // check_sum is a byte, so the sum wraps modulo 256. Example: data
                            // bytes totalling 0x1F3 leave 0xF3, which must equal the final byte.
                            for (j = 0; j < check_cnt; j++)
                            {
                                check_sum += buf[j];
                            }
                            if (check_sum == buf[check_cnt])
                            {
                                // Decoding starts at index 2, and from here each read advances j,
                                // so the order of the statements below is the file layout. Byte 2
                                // equal to 1 sets flag_language to 1, and any other value sets 0.
                                // Since flag_language 0 selects the English texts of every later
                                // message box and 1 the Chinese ones, even errors found further on
                                // are reported in the file's language.
                                j = 2;
                                if(buf[j++]==0x01)  //version 1   language
                                {
                                    flag_language = 1;
                                }
                                else
                                {
                                    flag_language = 0;
                                }
                                show_language( );
                                // Only a series below series_count is applied. Either way j moves
                                // past the series and model bytes, so the following fields stay
                                // aligned.
                                if (buf[j] < series_count)  //series
                                {
                                    // The series byte is used both as an index into series_buf and
                                    // as the combo box index.
                                    selected_series = buf[j];
                                    selected_model = 0;
                                    comboBox_series.Text = series_buf[selected_series];
                                    comboBox_series.SelectedIndex = selected_series;
                                    j++;
                                    // The model number is two bytes, high byte first, at indexes 4
                                    // and 5. Example: 0x01, 0x02 gives 256 + 2 = 258.
                                    selected_model = Convert.ToUInt16(buf[j++] << 8);
                                    selected_model += buf[j++];
                                    // The model must be below model_count for the chosen series.
                                    // The same number then indexes model_buf and the model combo
                                    // box.
                                    if (selected_model < model_count[selected_series])  //model
                                    {
                                        comboBox_model.Text = model_buf[selected_series, selected_model];
                                        comboBox_model.SelectedIndex = selected_model;
                                        // ed_P, ed_U, ed_I and zx_U come from the rating tables
                                        // for this series and model. textBox_Max_I first shows the
                                        // table's default current, and the current read from bytes
                                        // 9 and 10 replaces that text further down.
                                        ed_P = max_P_buf[selected_series % 10, selected_model % 65535];
                                        ed_U = max_U_buf[selected_series % 10, selected_model % 65535];
                                        ed_I = max_I_buf[selected_series % 10, selected_model % 65535];
                                        zx_U = min_U_buf[selected_series % 10, selected_model % 65535];
                                        textBox_Max_I.Text = System.Convert.ToString(def_I_buf[selected_series % 10, selected_model % 65535]);
                                    }
                                    else
                                    {
                                        // An unknown model zeroes the three ratings shown in the
                                        // label and marks the import as finished with
                                        // substitutions, but decoding continues.
                                        ed_I = 0;
                                        ed_U = 0;
                                        ed_P = 0;
                                        textBox_Max_I.Text = "0";
                                        if (flag_alarm == 1)
                                        {
                                            if (flag_language == 0)
                                            {
                                                MessageBox.Show("No model");
                                            }
                                            else
                                            {
                                                MessageBox.Show("该系列无型号");
                                            }
                                        }
                                        fail = 2;
                                    }
                                    // Shows the ratings as one line, for example "I:0A  U:0V
                                    // P:0W" after an unknown model.
                                    label_text_IUP.Text = "I:" + System.Convert.ToString(ed_I) + "A  U:" + System.Convert.ToString(ed_U) + "V  P:" + System.Convert.ToString(ed_P) + "W";                            
                                }
                                else
                                {
                                    if (flag_alarm == 1)
                                    {
                                        if (flag_language == 0)
                                        {
                                            MessageBox.Show("No this series");
                                        }
                                        else
                                        {
                                            MessageBox.Show("没有指定的产品系列");
                                        }
                                    }
                                    j += 3;
                                    fail = 2;
                                }
                                // Byte 6 sets the dimming mode: 0 enables both line and timer
                                // dimming, 1 line only, and any other value timer only. Byte 45
                                // can override this further down.
                                if (buf[j] == 0)
                                {
                                    checkBox_Dim_line.Checked = true;
                                    checkBox_Dim_timer.Checked = true;
                                }
                                else if (buf[j] == 1)
                                {
                                    checkBox_Dim_line.Checked = true;
                                    checkBox_Dim_timer.Checked = false;
                                }
                                else 
                                {
                                    checkBox_Dim_line.Checked = false;
                                    checkBox_Dim_timer.Checked = true;
                                }
                                 j++;
                                // Byte 7 enables soft start only when it is exactly 1.
                                if (buf[j] == 1)   //soft_start_enable
                                {
                                    checkBox_soft_start.Checked = true;
                                }
                                else
                                {
                                    checkBox_soft_start.Checked = false;
                                }
                                j++;
                                // Range checks like this one guard a combo box. A value at or
                                // above the limit is replaced by a default index and the result
                                // code becomes 2 instead of failing. Byte 8 accepts 0 to 6 and
                                // defaults to index 1.
                                if (buf[j] < 7)   //soft_start_value
                                {
                                    comboBox_soft_start_value.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_soft_start_value.SelectedIndex = 1;
                                    fail = 2;
                                }
                                j++;

                                // Bytes 9 to 14 hold three 16-bit values, high byte first. C#
                                // evaluates operands left to right, so the first j++ in each line
                                // reads the high byte. The shift binds tighter than the mask, so
                                // the high half is masked after shifting.
                                temp = (UInt16)((buf[j++] << 8 & 0xff00) | (buf[j++] & 0x0ff));     //sj_I
                                a_sj_V_temp = (UInt16)((buf[j++] << 8 & 0xff00) | (buf[j++] & 0x0ff));     //sj_V
                                a_sj_P_temp = (UInt16)((buf[j++] << 8 & 0xff00) | (buf[j++] & 0x0ff));     //sj_P

                                // The current is stored in thousandths: 0x05, 0xDC is 1500, which
                                // becomes 1.5. Voltage and power are used as the raw integers.
                                sj_I_temp = (float)(temp / 1000.0);

                                sj_I = sj_I_temp;
                                sj_U = a_sj_V_temp;
                                sj_P = a_sj_P_temp;

                                // These three boxes show the values just stored in sj_I, sj_U and
                                // sj_P, overwriting the default current shown earlier.
                                textBox_Max_I.Text = System.Convert.ToString(sj_I);
                                textBox_Max_U.Text = System.Convert.ToString(sj_U);
                                textBox_Max_P.Text = System.Convert.ToString(sj_P);

                                // Bytes 15 and 16 each tick their check box only when exactly 1.
                                if (buf[j] == 1)
                                {
                                    checkBox_sense_direction.Checked = true;
                                }
                                else
                                {
                                    checkBox_sense_direction.Checked = false;
                                }
                                j++;
                                if (buf[j] == 1)
                                {
                                    checkBox_output_off_enable.Checked = true;
                                }
                                else
                                {
                                    checkBox_output_off_enable.Checked = false;
                                }
                                j++;
                                // Bytes 17 to 21 are range-checked indexes. Gear accepts 0 to 1,
                                // PWM rate 0 to 8, resistance 0 to 5, and off and on values 0 to
                                // 19. Each out-of-range value falls back to index 0 and sets the
                                // result code to 2.
                                if (buf[j] < 2)  //gear
                                {
                                    comboBox_DIM_gear.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_DIM_gear.SelectedIndex = 0;
                                    fail = 2;
                                }
                                j++;
                                if (buf[j] < 9) //PWM_rate
                                {
                                    comboBox_PWM_rate.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_PWM_rate.SelectedIndex = 0;
                                    fail = 2;
                                }
                                j++;
                                if (buf[j] < 6)  //resistance grade
                                {
                                    comboBox_resistance_gear.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_resistance_gear.SelectedIndex = 0;
                                    fail = 2;
                                }
                                j++;
                                if (buf[j] < 20)  //turn_off_value
                                {
                                    comboBox_off_value.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_off_value.SelectedIndex = 0;
                                    fail = 2;
                                }
                                j++;
                                if (buf[j] < 20)  //turn_on_value
                                {
                                    comboBox_on_value.SelectedIndex = buf[j];
                                }
                                else
                                {
                                    comboBox_on_value.SelectedIndex = 0;
                                    fail = 2;
                                }
                                j++;
                                // Byte 22 is a bitmask: bit 0 drives checkBox_time_ctr0, and so on
                                // up to bit 7 for checkBox_time_ctr7. Example: 0x05 ticks ctr0 and
                                // ctr2 only.
                                i_value = buf[j++];
                                if ((i_value & 0x01) == 0)  //enable_time_ctr1
                                {
                                    checkBox_time_ctr0.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr0.Checked = true;
                                }
                                if ((i_value & 0x02) == 0)   //enable_time_ctr2
                                {
                                    checkBox_time_ctr1.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr1.Checked = true;
                                }
                                if ((i_value & 0x04) == 0)  //enable_time_ctr3
                                {
                                    checkBox_time_ctr2.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr2.Checked = true;
                                }
                                if ((i_value & 0x08) == 0)  //enable_time_ctr4
                                {
                                    checkBox_time_ctr3.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr3.Checked = true;
                                }
                                if ((i_value & 0x10) == 0)  //enable_time_ctr5
                                {
                                    checkBox_time_ctr4.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr4.Checked = true;
                                }
                                if ((i_value & 0x20) == 0)  //enable_time_ctr6
                                {
                                    checkBox_time_ctr5.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr5.Checked = true;
                                }
                                if ((i_value & 0x40) == 0)  //enable_time_ctr7
                                {
                                    checkBox_time_ctr6.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr6.Checked = true;
                                }
                                if ((i_value & 0x80) == 0)  //enable_time_ctr8
                                {
                                    checkBox_time_ctr7.Checked = false;
                                }
                                else
                                {
                                    checkBox_time_ctr7.Checked = true;
                                }
                                // Bytes 23 to 29 fill H1 to H7, bytes 30 to 36 fill M1 to M7, and
                                // bytes 37 to 43 fill P1 to P7. NumericUpDown.Value throws
                                // ArgumentOutOfRangeException for a value outside the control's
                                // Minimum and Maximum. That ends in the catch with the result code
                                // 0, and controls set before that point keep their new values.
                                numericUpDown_time_ctr_H1.Value = buf[j++];
                                numericUpDown_time_ctr_H2.Value = buf[j++];
                                numericUpDown_time_ctr_H3.Value = buf[j++];
                                numericUpDown_time_ctr_H4.Value = buf[j++];
                                numericUpDown_time_ctr_H5.Value = buf[j++];
                                numericUpDown_time_ctr_H6.Value = buf[j++];
                                numericUpDown_time_ctr_H7.Value = buf[j++];
                                numericUpDown_time_ctr_M1.Value = buf[j++];
                                numericUpDown_time_ctr_M2.Value = buf[j++];
                                numericUpDown_time_ctr_M3.Value = buf[j++];
                                numericUpDown_time_ctr_M4.Value = buf[j++];
                                numericUpDown_time_ctr_M5.Value = buf[j++];
                                numericUpDown_time_ctr_M6.Value = buf[j++];
                                numericUpDown_time_ctr_M7.Value = buf[j++];
                                numericUpDown_time_ctr_P1.Value = buf[j++];
                                numericUpDown_time_ctr_P2.Value = buf[j++];
                                numericUpDown_time_ctr_P3.Value = buf[j++];
                                numericUpDown_time_ctr_P4.Value = buf[j++];
                                numericUpDown_time_ctr_P5.Value = buf[j++];
                                numericUpDown_time_ctr_P6.Value = buf[j++];
                                numericUpDown_time_ctr_P7.Value = buf[j++];
                                // Byte 44 ticks circulate for any nonzero value.
                                if (buf[j] == 0)
                                {
                                    checkBox_circulate.Checked = false;
                                }
                                else
                                {
                                    checkBox_circulate.Checked = true;
                                }
                                j++;
                                // A nonzero byte 45 turns timer dimming on and line dimming off,
                                // overriding the mode taken from byte 6. Zero leaves that mode as
                                // it was.
                                if (buf[j] == 0)
                                {
                                    checkBox_compatible_signal_dimming.Checked = false;
                                }
                                else
                                {
                                    checkBox_compatible_signal_dimming.Checked = true;
                                    checkBox_Dim_timer.Checked = true;
                                    checkBox_Dim_line.Checked = false;
                                }
                                j++;
                                // Byte 46 accepts 0 to 6 and falls back to index 4.
                                if (buf[j] < 7)  //gradual_change
                                {
                                    comboBox_gradual_change.SelectedIndex = buf[j];
                                }
                                else
                                {

                                    comboBox_gradual_change.SelectedIndex = 4;
                                    fail = 2;
                                }
                                j++;
                                // Bytes 47 and 48 go to SelectedIndex without a range check.
                                // ComboBox throws ArgumentOutOfRangeException for an index past
                                // its items, which ends in the catch with the result code 0.
                                comboBox_initial_grade.SelectedIndex = buf[j++];
                                comboBox_retention_time.SelectedIndex = buf[j++];
                                // Byte 49 ticks protection for any nonzero value.
                                if (buf[j] == 0)
                                {
                                    checkBox_enable_protection.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_protection.Checked = true;
                                }
                                j++;
                                // Bytes 50 to 53 are shown as decimal text.
                                textBox_du.Text = System.Convert.ToString(buf[j++]);
                                textBox_off_output.Text = System.Convert.ToString(buf[j++]);
                                textBox_protect_output1.Text = System.Convert.ToString(buf[j++]);
                                textBox_protect_V.Text = System.Convert.ToString(buf[j++]);
                                // Byte 54 is clamped to 100 in the buffer itself before it is
                                // shown, so 150 appears as 100. This happens after the checksum
                                // was verified, so the check is unaffected.
                                if (buf[j] > 100)
                                {
                                    buf[j] = 100;
                                }
                                textBox_protect_output2.Text = System.Convert.ToString(buf[j++]);
                                // Byte 55 is a bitmask: bit 0 enables compensate, bit 1 sets
                                // update DVCC and bit 2 sets enable DVCC.
                                if ((buf[j] & 0x01) == 0)
                                {
                                    checkBox_enable_compensate.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_compensate.Checked = true;
                                }
                                if ((buf[j] & 0x02) == 0)  //开路DVCC爬升过程
                                {
                                    checkBox_update_DVCC.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_DVCC.Checked = true;
                                }
                                if ((buf[j] & 0x04) == 0)  //开路DVCC 输出
                                {
                                    checkBox_enable_DVCC.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_DVCC.Checked = true;
                                }
                                j++;
                                // Bytes 56 to 69 go to IP1 to IP14, and bytes 70 to 83 go to kH1
                                // to kH14, each as decimal text.
                                textBox_IP1.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP2.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP3.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP4.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP5.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP6.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP7.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP8.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP9.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP10.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP11.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP12.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP13.Text = System.Convert.ToString(buf[j++]);
                                textBox_IP14.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH1.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH2.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH3.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH4.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH5.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH6.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH7.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH8.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH9.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH10.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH11.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH12.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH13.Text = System.Convert.ToString(buf[j++]);
                                textBox_kH14.Text = System.Convert.ToString(buf[j++]);
                                // check_GSBC_param runs only after the IP and kH boxes are filled,
                                // so it sees the imported values. A false result marks the import
                                // as finished with substitutions but does not stop decoding.
                                if (check_GSBC_param(true) == false)
                                {
                                    fail = 2;
                                }
                                // Bytes 84 to 86 are shown as text, and bytes 87 and 88 go to the
                                // S0 and P0 numeric controls, which can throw like the ones above.
                                textBox_off_value.Text = System.Convert.ToString(buf[j++]);
                                textBox_on_value.Text = System.Convert.ToString(buf[j++]);
                                textBox_min_value.Text = System.Convert.ToString(buf[j++]);
                                numericUpDown_time_ctr_S0.Value = buf[j++];
                                numericUpDown_time_ctr_P0.Value = buf[j++];
                                // Bytes 89 and 90 give I_set as a 16-bit value, high byte first,
                                // used as a whole number without the divide by 1000 applied to
                                // sj_I. Example: 0x00, 0x64 gives 100.
                                temp = (UInt16)((buf[j++] << 8 & 0xff00) | (buf[j++] & 0x0ff));//中途改变值
                                sj_I_temp = temp;
                                I_set = sj_I_temp;
                                textBox_Set100_I.Text = System.Convert.ToString((UInt16)sj_I_temp);
                                // Bytes 91 and 92 are skipped, so the OTP value comes from byte
                                // 93.
                                j+=2;//跳过profie相关选项
                                Value_OTP = buf[j++];
                                // An OTP byte outside 50 to 120 is replaced by 90 without changing
                                // the result code.
                                if (Value_OTP > 120 || Value_OTP < 50)
                                {
                                    Value_OTP = 90;
                                }
								// When none of the three version flags is set, the OTP value is
								// shown as is. Otherwise DeltaTC and DeltaOTP are subtracted and
								// the result is capped at OTPSpecTc. Example: Value_OTP 90 with
								// DeltaTC 5 and DeltaOTP 3 gives 82. That 82 is shown if OTPSpecTc
								// is above 82; otherwise OTPSpecTc is shown.
								if(bOsramver == false && bMOSOSVIPVer == false && bACUITY == false)
                                {
                                    textBox_OTP.Text = System.Convert.ToString(Value_OTP);  
                                }
                                else
                                {
                                    OTPSetTcX = (byte)(Value_OTP - DeltaTC - DeltaOTP);
                                    if (OTPSetTcX < OTPSpecTc)
                                    {
                                        textBox_OTP.Text = System.Convert.ToString(OTPSetTcX);
                                    }
                                    else
                                    {
                                        textBox_OTP.Text = System.Convert.ToString(OTPSpecTc);
                                    }
                                }
                                
                                // Byte 94 carries eight update flags, bit 0 through bit 7, in the
                                // order of the check boxes below.
                                i_value = buf[j++];
                                if ((i_value & 0x01) == 0) //update_current_setting
                                {
                                    checkBox_update_current_settings.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_current_settings.Checked = true;
                                }
                                if ((i_value & 0x02) == 0)   //update_min_current
                                {
                                    checkBox_update_min_current.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_min_current.Checked = true;
                                }
                                if ((i_value & 0x04) == 0)  //update_cut_off_setting
                                {
                                    checkBox_update_cut_off_settings.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_cut_off_settings.Checked = true;
                                }
                                if ((i_value & 0x08) == 0)  //update_OTP_value
                                {
                                    checkBox_update_OTP_value.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_OTP_value.Checked = true;
                                }
                                if ((i_value & 0x10) == 0)  // update_dimming vol
                                {
                                    checkBox_update_dimming_vol.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_dimming_vol.Checked = true;
                                }
                                if ((i_value & 0x20) == 0)  //update_xx_compensate
                                {
                                    checkBox_update_xx_compensate.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_xx_compensate.Checked = true;
                                }
                                if ((i_value & 0x40) == 0) //update_up_pull 
                                {
                                    checkBox_update_up_pull.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_up_pull.Checked = true;
                                }
                                if ((i_value & 0x80) == 0)  //update_dimming_mode
                                {
                                    checkBox_update_dimming_mode.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_dimming_mode.Checked = true;
                                }
                                // Byte 95 is shared. Bits 0 and 1 pick the dimming voltage index
                                // (0 to 3), and bits 3 to 7 drive the five check boxes below.
                                // Example: 0x29 gives index 1 and sets bits 3 and 5, ticking
                                // enable_xx_compensate and enable_up_pull.
                                comboBox_dimming_vol.SelectedIndex = buf[j] & 0x03;
                                i_value = buf[j++];
                                if ((i_value & 0x08) == 0)  //enable_xx_compensate
                                {
                                    checkBox_enable_xx_compensate.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_xx_compensate.Checked = true;
                                }
                                if ((i_value & 0x10) == 0)  //enable_opposite
                                {
                                    checkBox_enable_opposite.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_opposite.Checked = true;
                                }
                                if ((i_value & 0x20) == 0)  //上拉使能
                                {
                                    checkBox_enable_up_pull.Checked = false;
                                }
                                else
                                {
                                    checkBox_enable_up_pull.Checked = true;
                                }
                                if ((i_value & 0x40) == 0)  //update_time_dimming
                                {
                                    checkBox_update_time_dimming.Checked = false;
                                }
                                else
                                {
                                    checkBox_update_time_dimming.Checked = true;
                                }
                                if ((i_value & 0x80) == 0)  //set_compensate
                                {
                                    checkBox_set_compensate.Checked = false;
                                }
                                else
                                {
                                    checkBox_set_compensate.Checked = true;
                                }
                                // Bytes from index 96 on are read only when bAdaptEnable is true.
                                // Otherwise decoding stops after byte 95, and any later bytes
                                // before the checksum are ignored. If the file is too short for
                                // these reads, the index error lands in the catch.
                                if (bAdaptEnable == true)
                                {
                                    i_value = buf[j++];
                                    // Byte 96 goes to the adaptive reference day control, which
                                    // can throw for an out-of-range value like the other numeric
                                    // controls.
                                    numericUpDown1_adaptRefDay.Value = i_value;//adaptive refday
                                    i_value = buf[j++];
                                    // Byte 97 equal to 1 ticks midnight and calls set_timeData(1,
                                    // 2), and 0 clears it and calls set_timeData(1, 0). Any other
                                    // value leaves both untouched while j still moves on.
                                    if (i_value == 1)
                                    {
                                        set_timeData(1, 2);
                                        checkBox_enable__middnight.Checked = true;
                                    }
                                    else if (i_value == 0)
                                    {
                                        set_timeData(1, 0);
                                        checkBox_enable__middnight.Checked = false;
                                    }
                                    i_value = buf[j++];
                                    numericUpDown_refDay2.Value = i_value;//refday2

                                    // Bytes 99 and 100 are the midnight hour and minute. The hour
                                    // is padded to two digits and a zero minute is written as
                                    // "00", so 8 and 30 give "08:30", and 22 and 0 give "22:00".
                                    MiddHour = buf[j++];
                                    MiddMinu = buf[j++];
                                    comboBox_MiddTime.Text = "";
                                    if (MiddHour < 10) comboBox_MiddTime.Text += "0" + System.Convert.ToString(MiddHour) + ":";
                                    else comboBox_MiddTime.Text += System.Convert.ToString(MiddHour) + ":";
                                    if (MiddMinu == 0) comboBox_MiddTime.Text += "00";
                                    else comboBox_MiddTime.Text += System.Convert.ToString(MiddMinu);

                                    // Bytes 101 and 102 are the start hour, shown without padding,
                                    // and the start minute, where 0 is shown as "00".
                                    StartHour = buf[j++];
                                    StartMinu = buf[j++];
                                    comboBox_initrailTime_Hour.Text = System.Convert.ToString(StartHour);
                                    if (StartMinu == 0) comboBox_initrailTime_Minute.Text = "00";
                                    else comboBox_initrailTime_Minute.Text = System.Convert.ToString(StartMinu);

                                    // Byte 103 sets the lock only for 1 and clears it only for 0;
                                    // other values leave the check box as it was.
                                    i_value = buf[j++];
                                    if (i_value == 1)
                                    {
                                        checkBox_LockDriver.Checked = true;
                                    }
                                    else if (i_value == 0)
                                    {
                                        checkBox_LockDriver.Checked = false;
                                    }

                                    // Bytes 104 and 105 are read only when Check_jobs(Jobs, 1)
                                    // also returns true. Byte 104 is used unchecked as the cb_time
                                    // index.
                                    if (Check_jobs(Jobs, 1) == true)//1
                                    {
                                        i_value = buf[j++];
                                        cb_time.SelectedIndex = i_value;

                                        i_value = buf[j++];
                                        tb_softstartOut.Text = System.Convert.ToString(i_value);
                                    }
                                }

                            }
                            else
                            {
                                // A checksum mismatch fails before any control or field has been
                                // changed.
                                if (flag_alarm == 1)
                                {
                                    if (flag_language == 0)
                                    {
                                        MessageBox.Show("File error");
                                    }
                                    else
                                    {
                                        MessageBox.Show("文件校验错误");
                                    }
                                }
                                fail = 0;
                            }
                        }
                        else
                        {
                            // A wrong header fails the same way, with nothing applied to the form.
                            if (flag_alarm == 1)
                            {
                                if (flag_language == 0)
                                {
                                    MessageBox.Show("File error");
                                }
                                else
                                {
                                    MessageBox.Show("文件头字节错误");
                                }
                            }
                            fail = 0;
                        }
                    }
                    else
                    {
                        // Reached when the byte-cast length is below SAVE_LENTH_MAX; nothing is
                        // read from the file.
                        if (flag_alarm == 1)
                        {
                            if (flag_language == 0)
                            {
                                MessageBox.Show("File error");
                            }
                            else
                            {
                                MessageBox.Show("文件长度错误");
                            }
                        }
                        fail = 0;
                    }
                }
                catch (Exception e)
                {
                    // Covers any exception from reading or decoding, such as an index past the end
                    // of a short buffer or a control rejecting a value. Its message is shown even
                    // when flag_alarm is not 1. Controls already changed are not restored.
                    MessageBox.Show(e.Message);
                    fail = 0;
                }
                // The reader and stream are closed after both the try and the catch, since the
                // catch does not rethrow.
                br.Close();
                stream.Close();
            }
            else
            {
                if (flag_alarm == 1)
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("File not exist");
                    }
                    else
                    {
                        MessageBox.Show("文件不存在");
                    }
                }
                fail = 0;
            }
            // The summary comes after any specific message, so a failure with flag_alarm 1 shows
            // two boxes: the cause first, then the failure summary.
            if (flag_alarm == 1)
            {
                if (flag_language == 0)
                {
                    if (fail == 1)
                    {
                        MessageBox.Show("Import success");
                    }
                    else if (fail == 2)
                    {
                        MessageBox.Show("Import finish");
                    }
                    else if (fail == 0)
                    {
                        MessageBox.Show("Import fail");
                    }
                }
                else
                {
                    if (fail == 1)
                    {
                        MessageBox.Show("导入成功");
                    }
                    else if (fail == 2)
                    {
                        MessageBox.Show("导入完成");
                    }
                    else if (fail == 0)
                    {
                        MessageBox.Show("导入失败");
                    }
                }
            }
            // Result codes 1 and 2 both return true, so callers cannot tell a full import from one
            // with substituted values.
            if (fail == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

    }

}
