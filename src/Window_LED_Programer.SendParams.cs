/*
 * Checks the form's LED driver settings and packs them into byte frames that are written to
 * serialPort1. check_configure_param reads the text boxes and range-checks them. It writes
 * fallback values back into the boxes, reports problems in English when flag_language is 0 and in
 * Chinese otherwise, and leaves Value_OTP set for send_param_datas, which runs it first and stops
 * when it returns false. In each frame, data sits at even indexes and odd indexes carry 0xFF,
 * after a fixed header and usually before a one-byte sum that wraps modulo 256. A frame is written
 * only while flag_send is 0; the write sets flag_send, and the reply-wait fields time1_count,
 * read_long, read_num_now, command_byte and read_time_out are then reset.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
namespace WindowsApplication2
{
    public partial class Window_LED_Programer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true only when every check passes. Each failure shows a message and returns
        /// false at once, so the later checks are skipped. As a side effect it sets Value_OTP,
        /// which send_param_datas later packs into byte 72. It may also rewrite text boxes with
        /// fallback values so the user sees the corrected entry.
        /// </summary>
        public bool check_configure_param()
        {
            byte off_value, on_value;
            float max_I;
            try
            {
                // The condition is true when bOsramver, bMOSOSVIPVer or bACUITY is true. In that
                // case the typed OTP is capped and shifted by DeltaTC + DeltaOTP; otherwise the
                // typed value is stored as is.
                if (!((bOsramver != true) && (bMOSOSVIPVer != true)) || bACUITY == true)
                {
                    // Convert.ToByte throws for text that is not a whole number in 0..255, and the
                    // catch below then falls back to a fixed value.
                    byte Opre_OTP = Convert.ToByte(textBox_OTP.Text);

                    // A typed value at or above OTPSpecTc is replaced by OTPSetTcX before the
                    // deltas are added. The (byte) casts wrap if the sum goes past 255.
                    if (Opre_OTP >= OTPSpecTc)//限制用户输入的 
                    {
                        Value_OTP = (byte)(OTPSetTcX + DeltaTC + DeltaOTP);
                    }
                    else
                    {
                        Value_OTP = (byte)(Opre_OTP + DeltaTC + DeltaOTP);//限制用户输入的 
                    }
                }
                else
                    Value_OTP = Convert.ToByte(textBox_OTP.Text);
                // The range test applies to the final stored value, deltas included. An
                // out-of-range result is reset to OTPSpecTc plus the same deltas, while the box
                // shows only the base value, OTPSpecTc or 100, without the deltas.
                if ((Value_OTP > 120) || (Value_OTP < 50))//restrict range
                {
                    Value_OTP = (byte)(OTPSpecTc+DeltaTC + DeltaOTP);
                    if (!((bOsramver != true) && (bMOSOSVIPVer != true)) || bACUITY == true)
                    {
                        textBox_OTP.Text = Convert.ToString(OTPSpecTc );
                    }
                    else
                        textBox_OTP.Text = "100";
                }
            }
            catch (Exception error_p)
            {
                // On any parse error the box is reset as in the range branch, but Value_OTP
                // becomes a fixed 90 instead of a delta-adjusted value, and validation goes on to
                // the other boxes.
                if (!((bOsramver != true) && (bMOSOSVIPVer != true)) || bACUITY == true)
                {
                    textBox_OTP.Text = Convert.ToString(OTPSpecTc);
                }
                else
                    textBox_OTP.Text = "100";
                Value_OTP = 90;
                MessageBox.Show(error_p.Message);
            }

            try
            {
                // The off value must be an integer from 1 to 98. Out-of-range input resets the box
                // to 5 and fails. Non-numeric text throws into the catch, which fails without
                // touching the box.
                if ((Convert.ToInt32((textBox_off_value.Text)) > 98) || (Convert.ToInt32((textBox_off_value.Text)) < 1))
                {
                    textBox_off_value.Text = Convert.ToString(5);//设置关断值5%
                    if (flag_language == 0)
                    {
                        MessageBox.Show("Off value is wrong");
                    }
                    else
                    {
                        MessageBox.Show("关断值错误");
                    }
                    return false;
                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message);
                return false;
            }

            try
            {
                // The on value must be from 3 to 100, and out-of-range input resets the box to 7.
                // With the off range above, both values fit a byte for the gap check further down.
                if ((Convert.ToInt32((textBox_on_value.Text)) > 100) || (Convert.ToInt32((textBox_on_value.Text)) < 3))
                {
                    textBox_on_value.Text = Convert.ToString(7);//设置恢复值7%

                    if (flag_language == 0)
                    {
                        MessageBox.Show("On value is wrong");
                    }
                    else
                    {
                        MessageBox.Show("恢复值错误");
                    }

                    return false;
                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message);
                return false;
            }

            try
            {
                // The min value accepts 0..100 and resets to 10 when outside. Only the box is
                // checked here; the current check below reads the separate P_min_value field.
                if ((Convert.ToInt32((textBox_min_value.Text)) > 100) || (Convert.ToInt32((textBox_min_value.Text)) < 0))
                {
                    textBox_min_value.Text = Convert.ToString(10);//设置最小值10%

                    if (flag_language == 0)
                    {
                        MessageBox.Show("Min value is wrong");
                    }
                    else
                    {
                        MessageBox.Show("最小值错误");
                    }

                    return false;
                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show("Min value  " + error_p.Message);
                return false;
            }


            // These two parses cannot throw: both boxes passed the integer range checks above.
            off_value = Convert.ToByte(textBox_off_value.Text);
            on_value = Convert.ToByte(textBox_on_value.Text);
            // The off threshold must sit at least 2 below the on threshold. Example: off 6 and on
            // 7 give 6 > 5, so on is raised to 8, both boxes show the new pair, and the call fails
            // so the user can confirm it. When bDeltaVer is set, the pair passes unchanged.
            if (off_value > (on_value - 2))
            {
                if (bDeltaVer == true)//delta版本，需要设置成一致 
                {

                }
                else
                {
                    if (off_value < 99)
                    {
                        on_value = (byte)(off_value + 2);
                    }
                    else
                    {
                        off_value = (byte)(on_value - 2);
                    }

                    if (flag_language == 0)
                    {
                        MessageBox.Show("Off value or On value is wrong");
                    }
                    else
                    {
                        MessageBox.Show("关断值，恢复值错误");
                    }
                    textBox_off_value.Text = Convert.ToString(off_value);
                    textBox_on_value.Text = Convert.ToString(on_value);
                    return false;
                }
            }

            max_I = (float)Convert.ToDouble(textBox_Max_I.Text);
            // The typed current may not exceed ed_I; on failure the box is refilled with ed_I.
            if (max_I > ed_I)
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("Error:Set current > Max current");
                }
                else
                {
                    MessageBox.Show("错误：设定电流 > 额定电流");
                }

                textBox_Max_I.Text = Convert.ToString(ed_I);
                return false;
            }
            else if (I_set < ed_I * P_min_value * 0.01)
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("Error:Set current < Min current");
                }
                else
                {
                    MessageBox.Show("错误：设定电流 < 最小电流");
                }

                textBox_Max_I.Text = Convert.ToString(ed_I);
                return false;
            }

            try
            {
                // check_GSBC_param2 is the left operand, so it runs on every pass. Its false
                // result fails validation only when compensation is enabled, and any exception
                // from it is reported here.
                if ((check_GSBC_param2(true) != true) && (checkBox_enable_compensate.Checked == true))
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("CLO param is wrong.Tips: \nOutput level: 70 ~ 100%\nTime parameter needs to be incremented.");
                    }
                    else
                    {
                        MessageBox.Show("光衰补偿参数错误。提示：\n电流输出: 70 ~ 100%\n时间参数需要递增");
                    }

                    return false;
                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show("Compensate error  " + error_p.Message);
                return false;
            }

            if (ed_I == 0)
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("The driver model param is wrong");
                }
                else
                {
                    MessageBox.Show("驱动型号参数错误");
                }

                return false;
            }

            // Only while the adjust window is open, the corrected current in textBox_AdjustMaxI
            // may not exceed the value in textBox_adjustTest. send_param_datas later divides these
            // same two boxes to build AdjIH and AdjIL.
            if (bOpenAdjustWindow)
            {
                try
                {
                    int adjust_value = Convert.ToInt32(textBox_AdjustMaxI.Text);
                    int set_value = Convert.ToInt32(textBox_adjustTest.Text);
                    if (adjust_value > set_value)
                    {
                        MessageBox.Show("校正电流 小于 最大电流（额定电流）！");
                        return false;
                    }
                }
                catch (Exception error_p)
                {
                    MessageBox.Show(error_p.Message);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Repeats only the off-value range check from check_configure_param, with the same reset
        /// to 5 and the same messages, for callers that need just that field.
        /// </summary>
        public bool check_off_value()
        {
            try
            {
                if ((Convert.ToInt32((textBox_off_value.Text)) > 98) || (Convert.ToInt32((textBox_off_value.Text)) < 1))
                {
                    textBox_off_value.Text = Convert.ToString(5);//设置关断值5%
                    if (flag_language == 0)
                    {
                        MessageBox.Show("Off value is wrong");
                    }
                    else
                    {
                        MessageBox.Show("关断值错误");
                    }

                    return false;
                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the main configuration frame: 167 bytes when flag_data_type is 0, or an 84-byte
        /// compact copy when it is 1. The layout is: header 0..13, current and cut-off settings
        /// 14..25, eight time-control steps 26..71, OTP 72, option bits 74, job and model ids
        /// 76..85, fourteen compensation points 86..141, adaptive fields 142..165, and the checksum
        /// at 166.
        /// </summary>
        public void send_param_datas(byte flag_data_type)
        {
            float set_I = 0, Max_I = 0;
            byte[] data_msg = new byte[180];
            // data_msg1 holds the compact frame: 83 data bytes followed by its own checksum.
            byte[] data_msg1 = new byte[90];
            byte cal_sum;
            byte cnt;
            UInt16 pwm_long;
            byte start_num = 0;

            // Validation runs first and fills Value_OTP; if it fails, nothing is built or sent.
            if (check_configure_param() == false)
            {
                return;
            }

            try
            {
                if (serialPort1.IsOpen)
                {

                    // Header: each letter or code is followed by 0xFF, the pattern every data byte
                    // in this frame keeps. The letter at index 8 ('W' here, 'B', 'D' and 'F' in
                    // the other senders) is what differs between the headers.
                    cal_sum = 0;
                    data_msg[0] = (Byte)'M';
                    data_msg[1] = 0xFF;
                    data_msg[2] = (Byte)'O';
                    data_msg[3] = 0xFF;
                    data_msg[4] = (Byte)'S';
                    data_msg[5] = 0xFF;
                    data_msg[6] = (Byte)'O';
                    data_msg[7] = 0xFF;
                    data_msg[8] = (Byte)'W';
                    data_msg[9] = 0xFF;
                    data_msg[10] = (Byte)0x00;
                    data_msg[11] = 0xFF;
                    data_msg[12] = (Byte)'L';
                    data_msg[13] = 0xFF;


                    // With the current update checked, the set current goes through AdjustCurrent
                    // for selected_model and becomes a PWM count out of 1023. When unchecked,
                    // bytes 14..17 are all 0xFF.
                    if (checkBox_update_current_settings.Checked == true)
                    {
                        set_I = (float)Convert.ToDouble(textBox_Set100_I.Text);
                        Max_I = (float)Convert.ToDouble(textBox_Max100_I.Text);
                        set_I = AdjustCurrent(selected_model, set_I, Max_I);

                        // The ratio is scaled to 1023 and truncated. Example: set 0.7 over max 1.4
                        // gives 511.5, stored as 511 = 0x01FF, so byte 14 gets 0x01 and byte 16
                        // gets 0xFF. A set current above the maximum gives more than 1023 and
                        // aborts the send.
                        pwm_long = ((UInt16)(1023.0f * (set_I / Max_I)));
                        if (pwm_long > 1023)
                        {
                            if (flag_language == 0)
                            {
                                MessageBox.Show("Send failed , The value of I_set is wrong");
                            }
                            else
                            {
                                MessageBox.Show("发送失败，电流设置错误");
                            }

                            pwm_long = 1023;
                            return;
                        }

                        data_msg[14] = ((Byte)(((pwm_long >> 8) & 0x00FF)));//highest current adjust value PWM value; value/1023*3.0/0.1245
                        data_msg[15] = 0xFF;
                        data_msg[16] = ((Byte)(((pwm_long) & 0x00FF)));
                        data_msg[17] = 0xFF;

                        I_set_16_data = pwm_long;
                    }
                    else
                    {
                        data_msg[14] = 0xFF;
                        data_msg[15] = 0xFF;
                        data_msg[16] = 0xFF;
                        data_msg[17] = 0xFF;
                    }

                    if (checkBox_update_min_current.Checked == true)
                    {
                        // Convert.ToByte succeeds here because validation limited the min box to
                        // 0..100.
                        data_msg[18] = Convert.ToByte(textBox_min_value.Text);
                        data_msg[19] = 0xFF;
                    }
                    else
                    {
                        data_msg[18] = (0xFF);
                        data_msg[19] = 0xFF;
                    }

                    // Byte 20 collects mode bits. Bits 0..1 hold the cut-off mode (0 when this
                    // update is unchecked, otherwise 1 or 2 from checkBox_output_off_enable), bit
                    // 2 is dim line, bit 3 is dim timer and bit 4 is the driver lock.
                    if (checkBox_update_cut_off_settings.Checked == true)
                    {
                        if (checkBox_output_off_enable.Checked == true)
                        {
                            data_msg[20] = ((0x02));//2:low level to trun off output 10V		
                        }
                        else
                        {
                            data_msg[20] = ((0x01));//low level to trun on output 10V		
                        }
                        data_msg[21] = (0xFF);
                        // The off and on bytes come from boxes already range-checked in
                        // check_configure_param, so both conversions fit a byte.
                        data_msg[22] = Convert.ToByte(textBox_off_value.Text);//close the light off current
                        data_msg[23] = (0xFF);
                        data_msg[24] = Convert.ToByte(textBox_on_value.Text);//resume upper value
                        data_msg[25] = (0xFF);
                    }
                    else
                    {
                        data_msg[20] = ((0x00));
                        data_msg[21] = (0xFF);
                        data_msg[22] = ((0xFF));
                        data_msg[23] = (0xFF);
                        data_msg[24] = ((0xFF));
                        data_msg[25] = (0xFF);
                    }

                    if (checkBox_update_dimming_mode.Checked == true)
                    {
                        if (checkBox_Dim_line.Checked == true)
                        {

                            data_msg[20] |= 4;//dim line   
                        }
                        if (checkBox_Dim_timer.Checked == true)
                        {

                            data_msg[20] |= 8;//dim timer    0：PWM
                        }
                    }
                    else
                    {
                        // 0xF3 is 1111 0011, so this clears bits 2 and 3, and no dimming-mode bits
                        // go out when that update is unchecked.
                        data_msg[20] &= 0xF3;
                    }

                    // Example: cut-off update with output-off enabled (2), dim line (4) and lock
                    // (16) gives byte 20 = 0x16.
                    if (checkBox_LockDriver.Checked == true)
                    {
                        data_msg[20] |= (1 << 4);
                    }
                    else
                    {
                        // 0xEF clears only bit 4.
                        data_msg[20] &= 0xEF;
                    }

                    // Step 0 gives its time in seconds and its percent at byte 28. An unchecked
                    // step sends a time of 0 but still sends its percent.
                    if (checkBox_time_ctr0.Checked == true)
                    {
                        data_msg[26] = (Byte)numericUpDown_time_ctr_S0.Value;//second
                    }
                    else
                    {
                        data_msg[26] = 0;//second
                    }

                    data_msg[27] = (0xFF);
                    data_msg[28] = (Byte)numericUpDown_time_ctr_P0.Value;//percent   
                    data_msg[29] = (0xFF);

                    // Steps 1..7 each take six bytes starting at 30 + 6*(k-1): hour, 0xFF, minute,
                    // 0xFF, percent, 0xFF. Step 7 therefore ends at byte 71.
                    if (checkBox_time_ctr1.Checked == true)
                    {
                        data_msg[30] = (Byte)numericUpDown_time_ctr_H1.Value;//Hour
                        data_msg[32] = (Byte)numericUpDown_time_ctr_M1.Value;//Miniter
                    }
                    else
                    {
                        data_msg[30] = 0;//Hour
                        data_msg[32] = 0;//Miniter
                    }
                    data_msg[31] = (0xFF);
                    data_msg[33] = (0xFF);
                    data_msg[34] = (Byte)numericUpDown_time_ctr_P1.Value;//percent   
                    data_msg[35] = (0xFF);

                    if (checkBox_time_ctr2.Checked == true)
                    {
                        data_msg[36] = (Byte)numericUpDown_time_ctr_H2.Value;//Hour
                        data_msg[38] = (Byte)numericUpDown_time_ctr_M2.Value;//Miniter
                    }
                    else
                    {
                        data_msg[36] = 0;//Hour
                        data_msg[38] = 0;//Miniter
                    }
                    data_msg[37] = (0xFF);
                    data_msg[39] = (0xFF);
                    data_msg[40] = (Byte)numericUpDown_time_ctr_P2.Value;//percent   
                    data_msg[41] = (0xFF);

                    if (checkBox_time_ctr3.Checked == true)
                    {
                        data_msg[42] = (Byte)numericUpDown_time_ctr_H3.Value;//Hour
                        data_msg[44] = (Byte)numericUpDown_time_ctr_M3.Value;//Miniter
                    }
                    else
                    {
                        data_msg[42] = 0;//Hour
                        data_msg[44] = 0;//Miniter
                    }
                    data_msg[43] = (0xFF);
                    data_msg[45] = (0xFF);
                    data_msg[46] = (Byte)numericUpDown_time_ctr_P3.Value;//percent   
                    data_msg[47] = (0xFF);

                    if (checkBox_time_ctr4.Checked == true)
                    {
                        data_msg[48] = (Byte)numericUpDown_time_ctr_H4.Value;//Hour
                        data_msg[50] = (Byte)numericUpDown_time_ctr_M4.Value;//Miniter
                    }
                    else
                    {
                        data_msg[48] = 0;//Hour
                        data_msg[50] = 0;//Miniter
                    }
                    data_msg[49] = (0xFF);
                    data_msg[51] = (0xFF);
                    data_msg[52] = (Byte)numericUpDown_time_ctr_P4.Value;//percent   
                    data_msg[53] = (0xFF);

                    if (checkBox_time_ctr5.Checked == true)
                    {
                        data_msg[54] = (Byte)numericUpDown_time_ctr_H5.Value;//Hour
                        data_msg[56] = (Byte)numericUpDown_time_ctr_M5.Value;//Miniter
                    }
                    else
                    {
                        data_msg[54] = 0;//Hour
                        data_msg[56] = 0;//Miniter
                    }
                    data_msg[55] = (0xFF);
                    data_msg[57] = (0xFF);
                    data_msg[58] = (Byte)numericUpDown_time_ctr_P5.Value;//percent   
                    data_msg[59] = (0xFF);

                    if (checkBox_time_ctr6.Checked == true)
                    {
                        data_msg[60] = (Byte)numericUpDown_time_ctr_H6.Value;//Hour
                        data_msg[62] = (Byte)numericUpDown_time_ctr_M6.Value;//Miniter
                    }
                    else
                    {
                        data_msg[60] = 0;//Hour
                        data_msg[62] = 0;//Miniter
                    }
                    data_msg[61] = (0xFF);
                    data_msg[63] = (0xFF);
                    data_msg[64] = (Byte)numericUpDown_time_ctr_P6.Value;//percent   
                    data_msg[65] = (0xFF);

                    if (checkBox_time_ctr7.Checked == true)
                    {
                        data_msg[66] = (Byte)numericUpDown_time_ctr_H7.Value;//Hour
                        data_msg[68] = (Byte)numericUpDown_time_ctr_M7.Value;//Miniter
                    }
                    else
                    {
                        data_msg[66] = 0;//Hour
                        data_msg[68] = 0;//Miniter
                    }
                    data_msg[67] = (0xFF);
                    data_msg[69] = (0xFF);
                    data_msg[70] = (Byte)numericUpDown_time_ctr_P7.Value;//percent   
                    data_msg[71] = (0xFF);


                    // Without adaptive mode, and with time dimming not being updated, the whole
                    // schedule is overwritten with 0xFF. start_num runs from 16 to 61, so
                    // start_num + 10 covers indexes 26..71 and replaces the step values just
                    // written.
                    if (bAdaptEnable == false)
                    {
                        if (checkBox_update_time_dimming.Checked == false)
                        {
                            for (start_num = 16; start_num < 62; start_num++)
                            {
                                data_msg[start_num + 6 + 4] = 0xff;
                            }


                        }
                    }

                    //Temperature sensor value setting
                    label_retention_time.Text = Convert.ToString(flag_save_end);

                    // Byte 72 carries the OTP temperature in its low 7 bits, or 0x7F when not
                    // updated. Bit 7 is then set only when bProduceOrUser is 1; for example,
                    // Value_OTP 90 in that mode sends 90 + 128 = 218.
                    if (checkBox_update_OTP_value.Checked == true)
                    {
                        data_msg[72] = Value_OTP;//OTP高温过热保护温度
                        data_msg[72] &= 0x7F;
                    }
                    else
                    {
                        data_msg[72] = 0x7F;
                    }

                    if (bProduceOrUser == 1)
                    {
                        data_msg[72] |= (1 << 7);
                    }

                    // count_download grows for every frame built past this point, including frames
                    // that flag_send later keeps from being written.
                    count_download += 1;
                    data_msg[73] = 0xFF;
                    // Bits 0..2 of byte 74 encode the dimming voltage range. When bOsramver or
                    // bACUITY is set it is always 1. With bVSVer or bDeltaVer, either the list
                    // index or the text may match, so index 0 and index 1 both give 1. Otherwise
                    // only the text is matched, and 0--9V gives 3. An unmatched entry sends 4 or 7
                    // and turns the status label red.
                    if (checkBox_update_dimming_vol.Checked == true)
                    {
                        if (bOsramver == true || bACUITY == true)
                        {
                            data_msg[74] = 1;
                        }
                        else if (bVSVer == true || bDeltaVer == true)
                        {
                            if (comboBox_dimming_vol.SelectedIndex == 0 || comboBox_dimming_vol.Text == "1--10V")
                            {
                                data_msg[74] = 1;
                            }
                            else if (comboBox_dimming_vol.SelectedIndex == 1 || comboBox_dimming_vol.Text == "0--10V")
                            {
                                data_msg[74] = 1;
                            }
                            else if (comboBox_dimming_vol.SelectedIndex == 2 || comboBox_dimming_vol.Text == "0--5V")
                            {
                                data_msg[74] = 0;
                            }
                            else if (comboBox_dimming_vol.SelectedIndex == 3 || comboBox_dimming_vol.Text == "0--3.3V")
                            {
                                data_msg[74] = 2;
                            }
                            else
                            {
                                data_msg[74] = 4;
                                if (flag_language == 0)
                                {
                                    label_connect_status.Text = "Dimming vol is wrong";
                                }
                                else
                                {
                                    label_connect_status.Text = "调光电压错误";
                                }

                                label_connect_status.ForeColor = Color.Red;
                            }
                        }
                        else
                        {
                            if (comboBox_dimming_vol.Text == "0--10V")
                            {
                                data_msg[74] = 1;
                            }
                            else if (comboBox_dimming_vol.Text == "0--9V")
                            {
                                data_msg[74] = 3;
                            }
                            else if (comboBox_dimming_vol.Text == "0--5V")
                            {
                                data_msg[74] = 0;
                            }
                            else if (comboBox_dimming_vol.Text == "0--3.3V")
                            {
                                data_msg[74] = 2;
                            }
                            else
                            {
                                data_msg[74] = 7;
                                if (flag_language == 0)
                                {
                                    label_connect_status.Text = "Dimming vol is wrong";
                                }
                                else
                                {
                                    label_connect_status.Text = "调光电压错误";
                                }

                                label_connect_status.ForeColor = Color.Red;
                            }
                        }
                    }
                    else
                    {
                        data_msg[74] = 7;//unchecked
                    }

                    // These bits are added with += instead of |=, which works as OR because bits
                    // 0..2 hold at most 7 and each addition sets a separate higher bit: 8 for
                    // compensation, 16 + 8 when its update is unchecked, 32 and 64 for opposite
                    // and pull-up, and 32 + 64 + 128 when not updating. Example: 0--10V with
                    // compensation and pull-up gives 1 + 8 + 64 = 73; every update unchecked gives
                    // 7 + 24 + 224 = 255.
                    if (checkBox_update_xx_compensate.Checked == true)
                    {
                        if (checkBox_enable_xx_compensate.Checked == true)
                        {
                            data_msg[74] += 8;
                        }
                    }
                    else
                    {
                        data_msg[74] += (16 + 8);
                    }

                    if (checkBox_update_up_pull.Checked == true)
                    {
                        if (checkBox_enable_opposite.Checked == true)
                        {
                            data_msg[74] += 32;
                        }
                        if (checkBox_enable_up_pull.Checked == true)
                        {
                            data_msg[74] += 64;
                        }
                    }
                    else
                    {
                        data_msg[74] += (128 + 64 + 32);
                    }
                    data_msg[75] = 0xFF;

                    //Module selection parameters
                    driver_model = (UInt64)comboBox_model.SelectedIndex;
                    // Jobs is sent big-endian as two bytes at 76 and 78, and driver_model, the
                    // combo index, as its low 24 bits at 80, 82 and 84. For example, index 5 sends
                    // 0x00, 0x00, 0x05.
                    data_msg[76] = (Byte)((Jobs >> 8) & 0x00FF);
                    data_msg[77] = 0xFF;
                    data_msg[78] = (Byte)((Jobs >> 0) & 0x00FF);
                    data_msg[79] = 0xFF;
                    data_msg[80] = (Byte)((driver_model >> 16) & 0x00FF);
                    data_msg[81] = 0xFF;
                    data_msg[82] = (Byte)((driver_model >> 8) & 0x00FF);
                    data_msg[83] = 0xFF;
                    data_msg[84] = (Byte)((driver_model >> 0) & 0x00FF);
                    data_msg[85] = 0xFF;

                    // The sum is taken over 0..85 here, and the loops below add each later byte as
                    // it is written. The flag additions to bytes 86 and 88 add the same amount to
                    // cal_sum. Byte addition wraps modulo 256: 0xF0 + 0x20 leaves 0x10.
                    cal_sum = 0;
                    //parameter
                    for (cnt = 0; cnt <= 85; cnt++)
                    {
                        cal_sum += data_msg[cnt];
                    }

                    // Fourteen compensation points from byte_KH[1..14] and byte_IP[1..14] take
                    // four bytes each at 86 + 4*cnt: the KH value, 0xFF, the IP level minus 70,
                    // and 0xFF. Levels below 70 send 0, so 85 sends 15 and 60 sends 0.
                    for (cnt = 0; cnt < 14; cnt++)
                    {
                        data_msg[86 + cnt * 4] = (byte_KH[cnt + 1]);
                        cal_sum += data_msg[86 + cnt * 4];
                        data_msg[87 + cnt * 4] = 0xFF;
                        cal_sum += data_msg[87 + cnt * 4];
                        if ((byte_IP[cnt + 1]) >= 70)
                            data_msg[88 + cnt * 4] = (byte)(byte_IP[cnt + 1] - 70);
                        else
                            data_msg[88 + cnt * 4] = 0x00;
                        cal_sum += data_msg[88 + cnt * 4];
                        data_msg[89 + cnt * 4] = 0xFF;
                        cal_sum += data_msg[89 + cnt * 4];
                    }

                    // Flag bits are added onto the first point. Bit 7 of byte 86 is cleared when
                    // checkBox_set_compensate is checked and added otherwise. In byte 88, bits 7,
                    // 6 and 5 mark compensation enabled, DVCC not updated, and DVCC enabled.
                    if (checkBox_set_compensate.Checked == true)
                    {
                        data_msg[86] &= 0x7F;
                    }
                    else
                    {
                        data_msg[86] += (1 << 7);
                        cal_sum += (1 << 7);
                    }

                    if (checkBox_enable_compensate.Checked == true)
                    {
                        data_msg[88] += (1 << 7);
                        cal_sum += (1 << 7);
                    }
                    else
                    {

                    }

                    if (checkBox_update_DVCC.Checked == false)
                    {
                        data_msg[88] += (1 << 6);
                        cal_sum += (1 << 6);
                    }
                    else
                    {
                    }

                    if (checkBox_enable_DVCC.Checked == true)
                    {
                        data_msg[88] += (1 << 5);
                        cal_sum += (1 << 5);
                    }
                    else
                    {
                    }

                    // Bytes 142..165 default to 0xFF and are summed one at a time. With
                    // bAdaptEnable only even offsets 0, 2, 4, 6, 8 and 10 carry data, and offset
                    // 22 (byte 164) is always 0xFE.
                    for (cnt = 0; cnt < 24; cnt++)
                    {
                        data_msg[142 + cnt] = 0xFF;

                        if (bAdaptEnable == true)
                        {
                            if (cnt == 0)
                            {
                                if (checkBox_update_time_dimming.Checked == true)
                                {
                                    // Byte 142 is the adaptive mode. Time dimming gives 1 (0 in
                                    // the Syrovio and Acuity builds), midnight gives 2, and none
                                    // gives 0. Time dimming wins when both are checked.
                                    if (bOsramver == true || bACUITY == true)
                                        data_msg[142 + cnt] = (0x00);
                                    else
                                        data_msg[142 + cnt] = (0x01);
                                }
                                else if (checkBox_enable__middnight.Checked == true)
                                {
                                    data_msg[142 + cnt] = (0x02);
                                }
                                else
                                {
                                    data_msg[142 + cnt] = (0x00);
                                }
                            }

                            // Offset 2 takes the reference day from whichever mode byte 142
                            // selected, or 0 when neither mode is on.
                            if (cnt == 2)
                            {
                                if (checkBox_update_time_dimming.Checked == true)
                                {
                                    data_msg[142 + cnt] = (byte)numericUpDown1_adaptRefDay.Value;
                                }
                                else if (checkBox_enable__middnight.Checked == true)
                                {
                                    data_msg[142 + cnt] = (byte)numericUpDown_refDay2.Value;
                                }
                                else
                                    data_msg[142 + cnt] = 0;
                            }

                            // The midnight time packs the hour above two bits of quarter-hours:
                            // 23:45 gives (23 << 2) + 45/15 = 92 + 3 = 95. When midnight is not
                            // enabled, offsets 4 and 6 stay 0xFF.
                            if (cnt == 4)
                            {
                                if (checkBox_enable__middnight.Checked == true)
                                {
                                    data_msg[142 + cnt] = (0);
                                    data_msg[142 + cnt] = (byte)(MiddHour << 2);
                                    data_msg[142 + cnt] += (byte)(MiddMinu / 15);
                                }
                            }

                            // The start time puts (hour - 7) in the high nibble and five-minute
                            // steps in the low nibble: 9:30 gives (2 << 4) + 30/5 = 32 + 6 = 38.
                            if (cnt == 6)
                            {
                                if (checkBox_enable__middnight.Checked == true)
                                {
                                    data_msg[142 + cnt] = (0);
                                    data_msg[142 + cnt] = (byte)((StartHour - 7) << 4);
                                    data_msg[142 + cnt] += (byte)(StartMinu / 5);
                                }
                            }

                            // Adding 0.00005 before truncating rounds the ratio to four decimals,
                            // which are then split into hundreds and remainder. Example: 950/1000
                            // gives about 9500.5 after scaling, truncated to 9500, so AdjIH is 95
                            // and AdjIL is 0. This is recomputed on every pass while bAdaptEnable
                            // is set, and non-numeric boxes end the send through the outer catch.
                            double adjust_ratio = ((double)(Convert.ToInt32(textBox_AdjustMaxI.Text)) / (double)(Convert.ToInt32(textBox_adjustTest.Text))) + 0.00005;
                            ushort ratio_x10000 = (ushort)((adjust_ratio) * 10000);
                            AdjIH = (byte)(ratio_x10000 / 100);
                            AdjIL = (byte)(ratio_x10000 % 100);
                            // AdjIH and AdjIL go into offsets 8 and 10 only while the adjust
                            // window is open; otherwise those bytes stay 0xFF.
                            if (cnt == 8)
                            {
                                if (bOpenAdjustWindow == true)
                                {
                                    data_msg[142 + cnt] = AdjIH;
                                }
                            }
                            if (cnt == 10)
                            {
                                if (bOpenAdjustWindow == true)
                                {
                                    data_msg[142 + cnt] = AdjIL;
                                }
                            }
                        }

                        if (cnt == (24 - 2))
                        {
                            data_msg[142 + cnt] = 0xFE;
                        }

                        cal_sum += data_msg[142 + cnt];
                    }
                    // Byte 166 closes the long frame with the wrapping sum of bytes 0..165.
                    data_msg[166] = cal_sum;

                    // Nothing is written while flag_send is nonzero, and each write sets it.
                    // Before writing, any bytes already waiting in the input buffer are discarded
                    // so they are not taken as part of the reply.
                    if (flag_send == 0)
                    {
                        if (serialPort1.BytesToRead > 0)
                        {
                            serialPort1.DiscardInBuffer();
                        }

                        // Type 0 writes bytes 0..166 and sets flag_send to 9. Type 1 writes the
                        // compact frame and sets it to 13. Any other type writes nothing but still
                        // resets the reply-wait fields below.
                        if (flag_data_type == 0)
                        {
                            send_long = 167;
                            serialPort1.Write(data_msg, 0, send_long);

                            flag_send = 9;
                        }
                        else if (flag_data_type == 1)
                        {
                            // The compact frame keeps only the even indexes 0..164, dropping the
                            // 0xFF fillers; for example, data_msg1[7] is data_msg[14], the PWM
                            // high byte. cnt ends at 83, so the new sum lands right after the
                            // data.
                            cal_sum = 0;
                            for (cnt = 0; cnt < 83; cnt++)
                            {
                                data_msg1[cnt] = data_msg[cnt * 2];
                                cal_sum += data_msg1[cnt];
                            }
                            data_msg1[cnt] = cal_sum;
                            send_long = 84;
                            serialPort1.Write(data_msg1, 0, send_long);

                            flag_send = 13;
                        }

                        // Arms the reply wait: time1_count restarts, 4 reply bytes are expected
                        // from read_num_now 0, and command_byte is 'I'.
                        time1_count = 0;
                        read_long = 4;
                        read_num_now = 0;
                        command_byte = (Byte)'I';
                        read_time_out = 70;//70ms
                    }
                    else
                    {

                    }
                }
                else
                {
                    // With the port closed nothing is built; the status label turns red and the
                    // user is asked to reconnect.
                    if (flag_language == 0)
                    {
                        label_connect_status.Text = "Disconnected";
                        MessageBox.Show("COM is closed,please reconnect");
                    }
                    else
                    {
                        label_connect_status.Text = "未连接";
                        MessageBox.Show("端口未打开，请重新连接");
                    }

                    label_connect_status.ForeColor = Color.Red;
                }
            }
            catch (Exception error_p)
            {
                // Any exception while building or writing, including parse errors from the boxes
                // read above, is shown with the failure text, and the frame is abandoned.
                MessageBox.Show(error_p.Message + "  配置驱动失败");
            }
        }
        //ON mode setting parameters
        public void send_softstart_datas(byte flag_data_type)
        {
            // Builds the soft-start frame with header letter 'B'. Byte 14 holds the enable flag
            // 0x10 plus the time code from cb_time, and byte 16 holds the soft-start output. The
            // short form is 19 bytes; for job 2 in production mode it grows to 63 bytes carrying
            // eleven PWM values.
            byte[] data_msg = new byte[180];
            byte cal_sum;
            byte cnt;
            byte start_num = 0;

            try
            {
                if (serialPort1.IsOpen)
                {

                    cal_sum = 0;
                    data_msg[0] = (Byte)'M';
                    data_msg[1] = 0xFF;
                    data_msg[2] = (Byte)'O';
                    data_msg[3] = 0xFF;
                    data_msg[4] = (Byte)'S';
                    data_msg[5] = 0xFF;
                    data_msg[6] = (Byte)'O';
                    data_msg[7] = 0xFF;
                    data_msg[8] = (Byte)'B';
                    data_msg[9] = 0xFF;
                    data_msg[10] = (Byte)0x00;
                    data_msg[11] = 0xFF;
                    data_msg[12] = (Byte)'L';
                    data_msg[13] = 0xFF;

                    if (cb_softstart.Checked)
                    {
                        data_msg[14] = 0x10;
                    }
                    else
                    {
                        data_msg[14] = 0x00;
                    }
                    // The time code is added onto the flag, so a checked box with an item of 3
                    // gives 0x13.
                    data_msg[14] += Convert.ToByte(cb_time.SelectedItem);
                    data_msg[15] = 0xff;

                    try
                    {
                        // SoftStartOut is a field, so the fallback 20 used for unparsable text
                        // stays in it after this call.
                        SoftStartOut = Convert.ToByte(tb_softstartOut.Text);
                    }
                    catch
                    {
                        SoftStartOut = 20;
                    }
                    data_msg[16] = SoftStartOut;
                    data_msg[17] = 0xff;

                    // Byte 18 holds the sum of bytes 0..17 only when Check_jobs(Jobs, 1) is true;
                    // otherwise cal_sum is still 0 and byte 18 is 0. send_long 19 covers the
                    // header, two data pairs and this byte.
                    if (Check_jobs(Jobs, 1) == true)
                    {
                        for (cnt = 0; cnt < (14 + 4); cnt++)
                        {
                            cal_sum += data_msg[cnt];
                        }
                    }
                    data_msg[14 + 4] = cal_sum;
                    send_long = 19;

                    // For job 2 with bProduceOrUser 1 the frame is extended: byte 18 is
                    // overwritten, and tb_pwm11 down to tb_pwm1 fill bytes 18..60 as big-endian
                    // 16-bit values, with the high byte at each step and the low byte two later.
                    // Example: 600 = 0x0258 sends 0x02 at 18 and 0x58 at 20.
                    if (Check_jobs(Jobs, 2) == true)
                    {
                        if (bProduceOrUser == 1)
                        {
                            Int16 xx = Convert.ToInt16(tb_pwm11.Text);
                            data_msg[18] = (byte)(xx >> 8);
                            data_msg[20] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm10.Text);
                            data_msg[22] = (byte)(xx >> 8);
                            data_msg[24] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm9.Text);
                            data_msg[26] = (byte)(xx >> 8);
                            data_msg[28] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm8.Text);
                            data_msg[30] = (byte)(xx >> 8);
                            data_msg[32] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm7.Text);
                            data_msg[34] = (byte)(xx >> 8);
                            data_msg[36] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm6.Text);
                            data_msg[38] = (byte)(xx >> 8);
                            data_msg[40] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm5.Text);
                            data_msg[42] = (byte)(xx >> 8);
                            data_msg[44] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm4.Text);
                            data_msg[46] = (byte)(xx >> 8);
                            data_msg[48] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm3.Text);
                            data_msg[50] = (byte)(xx >> 8);
                            data_msg[52] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm2.Text);
                            data_msg[54] = (byte)(xx >> 8);
                            data_msg[56] = (byte)(xx & 0xff);
                            xx = Convert.ToInt16(tb_pwm1.Text);
                            data_msg[58] = (byte)(xx >> 8);
                            data_msg[60] = (byte)(xx & 0xff);

                            // Every odd index from 19 to 61 becomes the 0xFF filler after the
                            // values are placed.
                            for (start_num = 18; start_num <= 61; start_num++)
                            {
                                if ((start_num % 2) != 0)
                                {
                                    data_msg[start_num] = 0xFF;
                                }
                            }

                            // The long frame's checksum covers bytes 0..61 afresh.
                            cal_sum = 0;
                            for (cnt = 0; cnt <= 61; cnt++)
                            {
                                cal_sum += data_msg[cnt];
                            }

                            data_msg[62] = cal_sum;
                            send_long = 63;
                        }
                    }
                }

                // Only flag_data_type 0 writes the frame (send_long bytes, 19 or 63) and sets
                // flag_send to 9; the reply-wait fields are reset for any type.
                if (flag_send == 0)
                {
                    if (serialPort1.BytesToRead > 0)
                    {
                        serialPort1.DiscardInBuffer();
                    }

                    if (flag_data_type == 0)
                    {
                        serialPort1.Write(data_msg, 0, send_long);

                        flag_send = 9;
                    }

                    time1_count = 0;
                    read_long = 4;
                    read_num_now = 0;
                    command_byte = (Byte)'I';
                    read_time_out = 70;//70ms
                }
                else
                {

                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message + "  配置驱动失败");
            }
        }

        /// <summary>
        /// Builds the timing-delay frame with header letter 'D'. Byte 14 is the adjust mode from
        /// checkBox_TimingDelay, bytes 16..26 carry six delays, bytes 28..41 are 0xFF padding, and
        /// byte 42 holds the sum of 0..41, 43 bytes in all.
        /// </summary>
        public void send_timing_delay_datas(byte flag_data_type)
        {
            byte[] data_msg = new byte[180];
            byte cal_sum;
            byte cnt;

            try
            {
                if (serialPort1.IsOpen)
                {

                    cal_sum = 0;
                    data_msg[0] = (Byte)'M';
                    data_msg[1] = 0xFF;
                    data_msg[2] = (Byte)'O';
                    data_msg[3] = 0xFF;
                    data_msg[4] = (Byte)'S';
                    data_msg[5] = 0xFF;
                    data_msg[6] = (Byte)'O';
                    data_msg[7] = 0xFF;
                    data_msg[8] = (Byte)'D';
                    data_msg[9] = 0xFF;
                    data_msg[10] = (Byte)0x00;
                    data_msg[11] = 0xFF;
                    data_msg[12] = (Byte)'L';
                    data_msg[13] = 0xFF;


                    if (checkBox_TimingDelay.Checked == true)
                    {
                        data_msg[14] = 1;//adjustMode = 1; 
                    }
                    else
                    {
                        data_msg[14] = 0;//adjustMode = 0; No adjust; 
                    }
                    data_msg[15] = (0xFF);


                    // Each delay follows the next schedule step: nud_delay1 at 16 is gated by
                    // checkBox_time_ctr2, and so on up to nud_delay6 at 26, gated by
                    // checkBox_time_ctr7. An unchecked step sends 0.
                    if (checkBox_time_ctr2.Checked == true)
                    {
                        try
                        {
                            // Convert.ToByte on the decimal value rounds fractions and throws
                            // outside 0..255, and the catch then substitutes 5.
                            data_msg[16] = Convert.ToByte(nud_delay1.Value);
                        }
                        catch
                        {
                            data_msg[16] = 5;
                        }
                    }
                    else
                    {
                        data_msg[16] = (0);
                    }
                    data_msg[17] = 0xFF;

                    if (checkBox_time_ctr3.Checked == true)
                    {
                        try
                        {
                            data_msg[18] = Convert.ToByte(nud_delay2.Value);
                        }
                        catch
                        {
                            data_msg[18] = 5;
                        }
                    }
                    else
                    {
                        data_msg[18] = (0);
                    }
                    data_msg[19] = 0xFF;

                    if (checkBox_time_ctr4.Checked == true)
                    {
                        try
                        {
                            data_msg[20] = Convert.ToByte(nud_delay3.Value);
                        }
                        catch
                        {
                            data_msg[20] = 5;
                        }
                    }
                    else
                    {
                        data_msg[20] = 0;
                    }
                    data_msg[21] = 0xFF;

                    if (checkBox_time_ctr5.Checked == true)
                    {
                        try
                        {
                            data_msg[22] = Convert.ToByte(nud_delay4.Value);
                        }
                        catch
                        {
                            data_msg[22] = 5;
                        }
                    }
                    else
                    {
                        data_msg[22] = 0;
                    }
                    data_msg[23] = 0xFF;

                    if (checkBox_time_ctr6.Checked == true)
                    {
                        try
                        {
                            data_msg[24] = Convert.ToByte(nud_delay5.Value);
                        }
                        catch
                        {
                            data_msg[24] = 5;
                        }

                    }
                    else
                    {
                        data_msg[24] = 0;
                    }
                    data_msg[25] = 0xFF;

                    if (checkBox_time_ctr7.Checked == true)
                    {
                        try
                        {
                            data_msg[26] = Convert.ToByte(nud_delay6.Value);
                        }
                        catch
                        {
                            data_msg[26] = 5;
                        }
                    }
                    else
                    {
                        data_msg[26] = 0;
                    }
                    data_msg[27] = 0xFF;

                    // ii from 1 to 14 fills indexes 28..41, the padding before the checksum.
                    for (byte ii = 1; ii <= 14; ii += 1)
                    {
                        data_msg[27 + ii] = 0xFF;
                    }

                    cal_sum = 0;
                    for (cnt = 0; cnt <= 41; cnt++)
                    {
                        cal_sum += data_msg[cnt];
                    }
                    data_msg[42] = cal_sum;

                    send_long = 43;
                }

                // Same guarded write as the other senders: only type 0 writes the 43 bytes and
                // sets flag_send to 9.
                if (flag_send == 0)
                {
                    if (serialPort1.BytesToRead > 0)
                    {
                        serialPort1.DiscardInBuffer();
                    }

                    if (flag_data_type == 0)
                    {
                        serialPort1.Write(data_msg, 0, send_long);

                        flag_send = 9;
                    }

                    time1_count = 0;
                    read_long = 4;
                    read_num_now = 0;
                    command_byte = (Byte)'I';
                    read_time_out = 70;//70ms
                }
                else
                {

                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message + "  配置驱动失败");
            }
        }

        /// <summary>
        /// Builds the power-curve frame, header 'F' with 0x01 at index 10. It carries the maximum
        /// power, ed_I and ed_U, then thirteen curve values from tb_val1..tb_val13, the cb_maxpower
        /// flag at 78, and the sum of 0..79 at 80, 81 bytes in all. Each 16-bit value is
        /// big-endian, with the high byte at an even index and the low byte two later.
        /// </summary>
        public void send_power_curve_datas(byte flag_data_type)
        {
            byte[] data_msg = new byte[180];
            byte cal_sum;
            byte cnt;
            byte start_num = 0;

            try
            {
                if (serialPort1.IsOpen)
                {

                    cal_sum = 0;
                    data_msg[0] = (Byte)'M';
                    data_msg[1] = 0xFF;
                    data_msg[2] = (Byte)'O';
                    data_msg[3] = 0xFF;
                    data_msg[4] = (Byte)'S';
                    data_msg[5] = 0xFF;
                    data_msg[6] = (Byte)'O';
                    data_msg[7] = 0xFF;
                    data_msg[8] = (Byte)'F';
                    data_msg[9] = 0xFF;
                    data_msg[10] = (Byte)0x01;
                    data_msg[11] = 0xFF;
                    data_msg[12] = (Byte)'L';
                    data_msg[13] = 0xFF;

                    // The box value is cast to UInt32 and only its low 16 bits are sent: 1200 =
                    // 0x04B0 puts 0x04 at 14 and 0xB0 at 16.
                    UInt32 max_power = (UInt32)(nud_maxpo1.Value);

                    data_msg[14] = (Byte)((max_power >> 8) & 0xff);
                    data_msg[16] = (Byte)(max_power & 0xff);

                    // ed_I and ed_U lose their fractions before packing, so 1400.7 is sent as 1400
                    // = 0x0578, bytes 0x05 and 0x78.
                    data_msg[18] = (Byte)(((int)ed_I) >> 8);
                    data_msg[20] = (Byte)((int)ed_I & 0xff);

                    data_msg[22] = (Byte)(((int)(ed_U)) >> 8);
                    data_msg[24] = (Byte)((int)(ed_U) & 0xff);

                    // Convert.ToUInt16 accepts 0..65535; any other text throws, and the outer
                    // catch abandons the frame.
                    UInt32 xx = Convert.ToUInt16(tb_val1.Text);

                    data_msg[26] = (Byte)((xx >> 8) & 0xff);
                    data_msg[28] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val2.Text);
                    data_msg[30] = (Byte)((xx >> 8) & 0xff);
                    data_msg[32] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val3.Text);
                    data_msg[34] = (Byte)((xx >> 8) & 0xff);
                    data_msg[36] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val4.Text);
                    data_msg[38] = (Byte)((xx >> 8) & 0xff);
                    data_msg[40] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val5.Text);
                    data_msg[42] = (Byte)((xx >> 8) & 0xff);
                    data_msg[44] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val6.Text);
                    data_msg[46] = (Byte)((xx >> 8) & 0xff);
                    data_msg[48] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val7.Text);
                    data_msg[50] = (Byte)((xx >> 8) & 0xff);
                    data_msg[52] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val8.Text);
                    data_msg[54] = (Byte)((xx >> 8) & 0xff);
                    data_msg[56] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val9.Text);
                    data_msg[58] = (Byte)((xx >> 8) & 0xff);
                    data_msg[60] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val10.Text);
                    data_msg[62] = (Byte)((xx >> 8) & 0xff);
                    data_msg[64] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val11.Text);
                    data_msg[66] = (Byte)((xx >> 8) & 0xff);
                    data_msg[68] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val12.Text);
                    data_msg[70] = (Byte)((xx >> 8) & 0xff);
                    data_msg[72] = (Byte)(xx & 0xff);

                    xx = Convert.ToUInt16(tb_val13.Text);
                    data_msg[74] = (Byte)((xx >> 8) & 0xff);
                    data_msg[76] = (Byte)(xx & 0xff);

                    // start_num steps over odd indexes 15..75, filling every filler slot between
                    // the values; 77 and 79 are set separately.
                    for (start_num = 15; start_num < 76; start_num += 2)
                    {
                        data_msg[start_num] = 0xFF;
                    }

                    data_msg[77] = 0xFF;
                    if (cb_maxpower.Checked == true)
                    {
                        data_msg[78] = 0x01;
                    }
                    else
                    {
                        data_msg[78] = 0x00;
                    }
                    data_msg[79] = 0xFF;

                    cal_sum = 0;
                    for (cnt = 0; cnt <= 79; cnt++)
                    {
                        cal_sum += data_msg[cnt];
                    }

                    data_msg[80] = cal_sum;
                    send_long = 81;
                }

                // Same guarded write as the other senders, except that the expected reply command
                // is 'F' instead of 'I'.
                if (flag_send == 0)
                {
                    if (serialPort1.BytesToRead > 0)
                    {
                        serialPort1.DiscardInBuffer();
                    }

                    if (flag_data_type == 0)
                    {
                        serialPort1.Write(data_msg, 0, send_long);

                        flag_send = 9;
                    }

                    time1_count = 0;
                    read_long = 4;
                    read_num_now = 0;
                    command_byte = (Byte)'F';
                    read_time_out = 70;//70ms
                }
                else
                {

                }
            }
            catch (Exception error_p)
            {
                MessageBox.Show(error_p.Message + "  配置驱动失败");
            }
        }
    }
}
