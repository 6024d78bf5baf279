using System;
using System.Threading;
using System.Windows.Forms;

namespace WindowsApplication2
{
public partial class Window_LED_Programer : Form
{
    public void change_model_follow_series()
        {
            comboBox_model.Items.Clear();
            if (model_count[comboBox_series.SelectedIndex] > 0)
            {
                // This must be set before comboBox_model.SelectedIndex is assigned below. That
                // assignment raises comboBox_model_SelectedValueChanged, which indexes the tables
                // with selected_series.
                selected_series = (ushort)comboBox_series.SelectedIndex;
                for (ushort i = 0; i < model_count[comboBox_series.SelectedIndex]; i++)
                {
                    comboBox_model.Items.Add(model_buf[comboBox_series.SelectedIndex,i]);
                }
                // State 7 means a driver read has just completed. The model is taken once from the
                // reply, and the state moves to 8 so later series changes fall back to model 0.
                if (flag_read_ok == 7)
                {
                    flag_read_ok = 8;
                    // Only the low 5 bits give the model index (0..31). For example, 0x25 gives 5.
                    // An index past this series' model count falls back to 0.
                    byte model_index = (byte)(read_byte[4] & 0x1f);
                    if (model_index < model_count[comboBox_series.SelectedIndex])
                    {
                        comboBox_model.SelectedIndex = model_index;
                    }
                    else
                    {
                        comboBox_model.SelectedIndex = 0;
                    }
                }
                else
                {
                    comboBox_model.SelectedIndex = 0;
                }
                selected_model = (ushort)comboBox_model.SelectedIndex;
                // The series index is wrapped into 0..9 for the first table dimension.
                ed_P = max_P_buf[comboBox_series.SelectedIndex % 10, comboBox_model.SelectedIndex % 65535];
                ed_U = max_U_buf[comboBox_series.SelectedIndex % 10, comboBox_model.SelectedIndex % 65535];
                ed_I = max_I_buf[comboBox_series.SelectedIndex % 10, comboBox_model.SelectedIndex % 65535];
                zx_U = min_U_buf[comboBox_series.SelectedIndex % 10, comboBox_model.SelectedIndex % 65535];

                textBox_Max_I.Text = Convert.ToString(def_I_buf[comboBox_series.SelectedIndex % 10, comboBox_model.SelectedIndex % 65535]);
            }
            else
            {
                ed_I = 0;
                ed_U = 0;
                ed_P = 0;
                textBox_Max_I.Text = "0";
            }
            label_text_IUP.Text = "I:" + Convert.ToString(ed_I) + "A  U:" + Convert.ToString(ed_U) + "V  P:" + Convert.ToString(ed_P) + "W";
        }

    private void comboBox_series_SelectedValueChanged(object sender, EventArgs e)
    {
        change_model_follow_series();
    }

    private void comboBox_model_SelectedValueChanged(object sender, EventArgs e)
    {
        // SelectedIndex is -1 when nothing is selected. Cast to ushort that becomes 65535, and
        // 65535 % 65535 is 0, so the lookups below use model 0.
        selected_model = (ushort)comboBox_model.SelectedIndex;
        try
        {
            ed_P = max_P_buf[selected_series % 10, selected_model % 65535];
            ed_U = max_U_buf[selected_series % 10, selected_model % 65535];
            ed_I = max_I_buf[selected_series % 10, selected_model % 65535];
            zx_U = min_U_buf[selected_series % 10, selected_model % 65535];
            textBox_Max_I.Text = Convert.ToString(def_I_buf[selected_series % 10, selected_model % 65535]);
            label_text_IUP.Text = "I:" + Convert.ToString(ed_I) + "A  U:" + Convert.ToString(ed_U) + "V  P:" + Convert.ToString(ed_P) + "W";
            textBox_Max100_I.Text = Convert.ToString(max_I_buf[selected_series % 10, selected_model % 65535]);
            textBox_Set100_I.Text = Convert.ToString(def_I_buf[selected_series % 10, selected_model % 65535]);
            textBox_min_value.Text = Convert.ToString(min_I_buf[selected_series % 10, selected_model % 65535]);
            nud_maxpo1.Value = (decimal)ed_P;
            if (off_or_no[selected_series % 10, selected_model % 65535] == 0)
            {
                checkBox_output_off_enable.Checked = false;
                panel_on_off.Enabled = false;
            }
            else
            {
                checkBox_output_off_enable.Checked = true;
                if (checkBox_update_cut_off_settings.Checked)
                {
                    panel_on_off.Enabled = true;
                }
            }
            if (bc_or_no[selected_series % 10, selected_model % 65535] == 0)
            {
                checkBox_enable_xx_compensate.Checked = false;
            }
            else
            {
                checkBox_enable_xx_compensate.Checked = true;
            }
            if (dvcc_or_no[selected_series % 10, selected_model % 65535] == 0)
            {
                checkBox_enable_DVCC.Checked = false;
            }
            else
            {
                checkBox_enable_DVCC.Checked = true;
            }
            textBox_off_value.Text = Convert.ToString(off_I_buf[selected_series % 10, selected_model % 65535]);
            textBox_on_value.Text = Convert.ToString(on_I_buf[selected_series % 10, selected_model % 65535]);
            if (bOsramver || bMOSOSVIPVer || bACUITY)
            {
                // The byte cast keeps only the low 8 bits of the difference. For example, 100 - 5
                // - 10 = 85. A difference below zero wraps to a large value, which the OTPSpecTc
                // test then caps.
                OTPSetTcX = (byte)(otp_buf[selected_series % 10, selected_model % 65535] - DeltaTC - DeltaOTP);

                if (OTPSetTcX >= OTPSpecTc)
                {
                    textBox_OTP.Text = Convert.ToString(OTPSpecTc);
                }
                else
                {
                    textBox_OTP.Text = Convert.ToString(OTPSetTcX);
                }
            }
            else
            textBox_OTP.Text = Convert.ToString(otp_buf[selected_series % 10, selected_model % 65535]);

            // Jobs is reloaded from jobs_buf only when Check_jobs(Jobs, 4) is false. Otherwise the
            // value already held, and shown in tb_jobs, is kept.
            if (!Check_jobs(Jobs, 4)){
                Jobs = jobs_buf[selected_series % 10, selected_model % 65535];
                tb_jobs.Text = Convert.ToString(Jobs);
            }
            if (Check_jobs(Jobs, 1))
            {
                gp_softstart.Visible = true;//SSTART
            }
            else
            {
                gp_softstart.Visible = false;
            }
            // The time unit is reset to entry 2 on every model change.
            cb_time.SelectedIndex = 2;

            if (Check_jobs(Jobs, 2) && (bProduceOrUser == 1))
            {
                // The Contains test keeps a repeated model change from inserting the page twice.
                // Insert at index 4 needs at least four pages already present.
                if (!tabControl2.TabPages.Contains(tp_adjustI)) tabControl2.TabPages.Insert(4, tp_adjustI);
                // Eleven set-points run from 100% down to 5% of Imax. For example, Imax 1400 gives
                // 1400, 1260, 1120 … 140, 70. Math.Round rounds halves to even, so 12.5 becomes
                // 12.
                float Imax = max_I_buf[selected_series % 10, selected_model % 65535];
                tb_Iset1.Text = Convert.ToString(Math.Round(Imax));
                tb_Iset2.Text = Convert.ToString(Math.Round(Imax * 0.9));
                tb_Iset3.Text = Convert.ToString(Math.Round(Imax * 0.8));
                tb_Iset4.Text = Convert.ToString(Math.Round(Imax * 0.7));
                tb_Iset5.Text = Convert.ToString(Math.Round(Imax * 0.6));
                tb_Iset6.Text = Convert.ToString(Math.Round(Imax * 0.5));
                tb_Iset7.Text = Convert.ToString(Math.Round(Imax * 0.4));
                tb_Iset8.Text = Convert.ToString(Math.Round(Imax * 0.3));
                tb_Iset9.Text = Convert.ToString(Math.Round(Imax * 0.2));
                tb_Iset10.Text = Convert.ToString(Math.Round(Imax * 0.1));
                tb_Iset11.Text = Convert.ToString(Math.Round(Imax * 0.05));

                // All 100 rows are scanned with no break, so if several rows carry this model in
                // column 0 the last one wins. Only the model index is matched, not the series.
                for (int i = 0; i < 100; i++)
                {
                    if (CurremtPWM[i, 0] == selected_model)
                    {
                        tb_pwm1.Text = Convert.ToString(CurremtPWM[i, 1]);
                        tb_pwm2.Text = Convert.ToString(CurremtPWM[i, 2]);
                        tb_pwm3.Text = Convert.ToString(CurremtPWM[i, 3]);
                        tb_pwm4.Text = Convert.ToString(CurremtPWM[i, 4]);
                        tb_pwm5.Text = Convert.ToString(CurremtPWM[i, 5]);
                        tb_pwm6.Text = Convert.ToString(CurremtPWM[i, 6]);
                        tb_pwm7.Text = Convert.ToString(CurremtPWM[i, 7]);
                        tb_pwm8.Text = Convert.ToString(CurremtPWM[i, 8]);
                        tb_pwm9.Text = Convert.ToString(CurremtPWM[i, 9]);
                        tb_pwm10.Text = Convert.ToString(CurremtPWM[i, 10]);
                        tb_pwm11.Text = Convert.ToString(CurremtPWM[i, 11]);
                    }
                }
            }
            else
            {
                tabControl2.TabPages.Remove(tp_adjustI);
            }
            if (Check_jobs(Jobs, 4))
            {
                groupBox_TimingDelay.Visible = true;
            }
            else
            {
                groupBox_TimingDelay.Visible = false;
            }
            if (Check_jobs(Jobs, 8))
            {
                cb_maxpower.Visible = true;
                nud_maxpo1.Visible = true;
                label41.Visible = true;
                if (bProduceOrUser == 1)
                {
                    // This page goes in at index 3, ahead of tp_adjustI when both are shown.
                    if (!tabControl2.TabPages.Contains(tp_adjustU)) tabControl2.TabPages.Insert(3, tp_adjustU);
                    // The thirteen points are ed_U times 1000 down to 400 in steps of 50. For
                    // example, ed_U 48 gives 48000, 45600 … 19200.
                    tb_volt13.Text = Convert.ToString(Math.Round(ed_U * 1000));
                    tb_volt12.Text = Convert.ToString(Math.Round(ed_U * 950));
                    tb_volt11.Text = Convert.ToString(Math.Round(ed_U * 900));
                    tb_volt10.Text = Convert.ToString(Math.Round(ed_U * 850));
                    tb_volt9.Text = Convert.ToString(Math.Round(ed_U * 800));
                    tb_volt8.Text = Convert.ToString(Math.Round(ed_U * 750));
                    tb_volt7.Text = Convert.ToString(Math.Round(ed_U * 700));
                    tb_volt6.Text = Convert.ToString(Math.Round(ed_U * 650));
                    tb_volt5.Text = Convert.ToString(Math.Round(ed_U * 600));
                    tb_volt4.Text = Convert.ToString(Math.Round(ed_U * 550));
                    tb_volt3.Text = Convert.ToString(Math.Round(ed_U * 500));
                    tb_volt2.Text = Convert.ToString(Math.Round(ed_U * 450));
                    tb_volt1.Text = Convert.ToString(Math.Round(ed_U * 400));

                    // As with CurremtPWM, the last row matching selected_model wins.
                    for (int i = 0; i < 100; i++)
                    {
                        if (VoltAdjust[i, 0] == selected_model)
                        {
                            tb_val13.Text = Convert.ToString(VoltAdjust[i, 13]);
                            tb_val12.Text = Convert.ToString(VoltAdjust[i, 12]);
                            tb_val11.Text = Convert.ToString(VoltAdjust[i, 11]);
                            tb_val10.Text = Convert.ToString(VoltAdjust[i, 10]);
                            tb_val9.Text = Convert.ToString(VoltAdjust[i, 9]);
                            tb_val8.Text = Convert.ToString(VoltAdjust[i, 8]);
                            tb_val7.Text = Convert.ToString(VoltAdjust[i, 7]);
                            tb_val6.Text = Convert.ToString(VoltAdjust[i, 6]);
                            tb_val5.Text = Convert.ToString(VoltAdjust[i, 5]);
                            tb_val4.Text = Convert.ToString(VoltAdjust[i, 4]);
                            tb_val3.Text = Convert.ToString(VoltAdjust[i, 3]);
                            tb_val2.Text = Convert.ToString(VoltAdjust[i, 2]);
                            tb_val1.Text = Convert.ToString(VoltAdjust[i, 1]);
                        }
                    }
                }
            }
            else
            {
                cb_maxpower.Visible = false;
                nud_maxpo1.Visible = false;
                label41.Visible = false;
                tabControl2.TabPages.Remove(tp_adjustU);
            }
            if (Check_jobs(Jobs, 16))
            {
                checkBox_LockDriver.Visible = true;
            }
            else
            {
                checkBox_LockDriver.Visible = false;
            }
        }
        catch (Exception e1)
        {
            // Any failure in the lookups, including an index outside a table, resets the fields to
            // fixed defaults. Visibility and tab changes already made above stay as they are.
            ed_I = 0;
            ed_U = 0;
            ed_P = 0;
            textBox_Max_I.Text = "0";
            label_text_IUP.Text = "I:" + Convert.ToString(ed_I) + "A  U:" + Convert.ToString(ed_U) + "V  P:" + Convert.ToString(ed_P) + "W";
            textBox_Max100_I.Text = "1000";
            textBox_Set100_I.Text = "1000";
            textBox_min_value.Text = "20";
            checkBox_output_off_enable.Checked = false;
            textBox_off_value.Text = "5";
            textBox_on_value.Text = "7";
            textBox_OTP.Text = "90";
            MessageBox.Show(e1.Message);
        }
        // Only models whose text contains one of these markers let the user edit Max100_I. The
        // compensate and DVCC boxes are then enabled only when their update box is ticked.
        if (comboBox_model.Text.Contains("Unbeknown") || comboBox_model.Text.Contains("User-defined"))
        {
            textBox_Max100_I.ReadOnly = false;
            textBox_Max100_I.BackColor = System.Drawing.Color.White;
            if (checkBox_update_xx_compensate.Checked)
            {
                checkBox_enable_xx_compensate.Enabled = true;
            }
            else
            {
                checkBox_enable_xx_compensate.Enabled = false;
            }
            if (checkBox_update_DVCC.Checked)
            {
                checkBox_enable_DVCC.Enabled = true;
            }
            else
            {
                checkBox_enable_DVCC.Enabled = false;
            }
        }
        else
        {
            textBox_Max100_I.ReadOnly = true;
            textBox_Max100_I.BackColor = textBox_current_temp.BackColor;
            checkBox_enable_xx_compensate.Enabled = false;
            checkBox_enable_DVCC.Enabled = false;
        }
        // Runs whether or not the lookups failed.
        Update_dim_curve();
    }

    private void button_connect_Click(object sender, EventArgs e)
    {
        // Both the Chinese and English captions are tested because the caption is set per
        // flag_language. Any other caption takes the disconnect branch.
        if ((button_connect.Text == "连接" || button_connect.Text == "Connect") && comboBox_com.Text != null)
        {
            try
            {
                serialPort1.PortName = comboBox_com.Text;
                serialPort1.Open();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }//打开串口
            // The status changes only when the port really opened. A failed Open shows its message
            // and leaves the caption as it was.
            if (serialPort1.IsOpen)
            {
                if (flag_language == 0)
                {
                    button_connect.Text = "Disconnect";
                    label_connect_status.Text = "COM is open";
                }
                else
                {
                    button_connect.Text = "断开";
                    label_connect_status.Text = "端口已打开";
                }
                label_connect_status.ForeColor = System.Drawing.Color.Green;
                comboBox_com.Enabled = false;
                comboBox_boud.Enabled = false;
            }

        }
        else
        {
            serialPort1.Close();
            if (!serialPort1.IsOpen)
            {
                if (flag_language == 0)
                {
                    button_connect.Text = "Connect";
                    label_connect_status.Text = "COM is closed";
                }
                else
                {
                    button_connect.Text = "连接";
                    label_connect_status.Text = "端口已关闭";
                }
                label_connect_status.ForeColor = System.Drawing.Color.Red;
                comboBox_com.Enabled = true;
                comboBox_boud.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Closes any open port, then tries ports from index com_count_now - 1 downward. It sends one
    /// connect frame on the first port that opens and returns. If none opens it ends silently.
    /// </summary>
    public void send_connect_command()
    {
        byte[] send_buf = new byte[30];

        flag_connect_status = 0;
        if (serialPort1.IsOpen)
        {
            serialPort1.Close();
            if (flag_language == 0)
            {
                button_connect.Text = "Connect";
            }
            else
            {
                button_connect.Text = "连接";
            }
            comboBox_com.Enabled = true;
            comboBox_boud.Enabled = true;
        }
        while (com_count_now > 0)
        {
            try
            {
                // The count is decremented before use, so with com_count_now 3 the indices tried
                // are 2, 1, 0. It is left at the index of the opened port.
                com_count_now--;
                comboBox_com.SelectedIndex = com_count_now;
                serialPort1.PortName = comboBox_com.Text;
                serialPort1.Open();
            }
            catch (Exception)
            {}//打开串口
            if (serialPort1.IsOpen)
            {
                if (flag_language == 0)
                {
                    button_connect.Text = "Disconnect";
                }
                else
                {
                    button_connect.Text = "断开";
                }
                comboBox_com.Enabled = false;
                comboBox_boud.Enabled = false;

                byte re = 0;
                send_buf[0] = 0x4D;
                send_buf[1] = 0xff;
                send_buf[2] = 0x4f;
                send_buf[3] = 0xff;
                send_buf[4] = 0x53;
                send_buf[5] = 0xff;
                send_buf[6] = 0x4f;
                send_buf[7] = 0xff;
                send_buf[8] = 0x4c;// 'L'
                send_buf[9] = 0xff;
                send_buf[10] = 0xff;
                send_buf[11] = 0xff;
                send_buf[12] = 0x00;
                send_buf[13] = 0xff;
                re = 0;
                // Byte 14 is the 8-bit wrapping sum of bytes 0..13. For this frame that is 2434
                // mod 256 = 0x82.
                for (byte j = 0; j <= 13; j++) re += send_buf[j];
                send_buf[14] = re;
                // Stale input is dropped so the byte count seen in DataReceived covers only this
                // exchange.
                if (serialPort1.BytesToRead > 0)
                {
                    serialPort1.DiscardInBuffer();
                }
                send_long = 15;
                serialPort1.Write(send_buf, 0, send_long);
                time1_count = 0;
                // State 11 waits for 15 + 13 = 28 bytes.
                flag_send = 11;
                read_long = 13;//通信驱动型号13//
                read_num_now = 0;
                command_byte = 0x4C;
                read_time_out = 35;

                return;
            }
        }
    }

    private void button_reconnect_Click(object sender, EventArgs e)
    {
        // Runs only when no request is pending. Clearing flag_connect_configure makes a bad
        // connect reply go back to waiting instead of failing.
        if (flag_send == 0)
        {
            flag_connect_configure = 0;
            check_com();
            if (com_count_now > 0)
            {
                send_connect_command();
            }
        }
    }

    /// <summary>
    /// SerialPort raises DataReceived on a secondary thread, not the UI thread. The only link to
    /// the rest of the form is flag_send (which reply is awaited), flag_read_ok (the outcome) and
    /// read_byte (the data).
    /// </summary>
    private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
    {
        byte bytes_waiting = 0;
        byte j;

        byte re_data = 0;
        byte re_check = 0;

        try
        {
            // BytesToRead is cut down to a byte, so every threshold below only works while
            // send_long + read_long stays at or below 255. The largest here is 15 + 153 = 168, for
            // state 10.
            bytes_waiting = (byte)(serialPort1.BytesToRead);
        }
        catch (System.Exception e1)
        {
            MessageBox.Show(e1.Message + " 串口读取2");
        }

        // With flag_send at 0 nothing is awaited, and whatever arrived is thrown away in the final
        // else. Each waiting state returns flag_send to 0 once it has taken its reply.
        if (flag_send > 0)
        {
            // State 6 only clears flag_read_ok and leaves the received bytes in the buffer.
            if (flag_send == 6)
            {
                flag_read_ok = 0;

            }
            else if (bytes_waiting >= send_long + read_long && flag_send == 9)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    // The read spans send_long + read_long bytes. The reply is parsed from offset
                    // send_long, so the first send_long bytes are skipped.
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取3");
                }
                // Only bytes 0 and 2 of the reply are tested. Byte 1 is not checked.
                if ((read_byte[send_long + 0] == 0x4f) && (read_byte[send_long + 2] == 0x4b))
                {
                    flag_read_ok = 4;

                }
                else if ((read_byte[send_long + 0] == 0xCC) && (read_byte[send_long + 2] == 0x33))
                {
                    flag_read_ok = 12;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 清理串口1");
                }
            }
            else if (bytes_waiting >= send_long + read_long && flag_send == 10)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    // Sleeps before the read even though the byte count is already met.
                    Thread.Sleep(100);
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取4");
                }
                // The last reply byte holds the 8-bit sum of the reply bytes before it. For the
                // connect reply (15 + 13) that is bytes 15..26 summed and compared with byte 27.
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                // A checksum byte of 0xA5 is accepted whatever the sum comes to.
                if ((re_data == re_check) || (re_check == 0xA5))
                {
                    flag_read_ok = 3;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
            else if (bytes_waiting >= send_long + read_long && flag_send == 11)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    flag_read_ok = 6;
                    MessageBox.Show(e1.Message + " 串口读取4");
                }
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                // The connect reply must also start with 0x4C, the same byte placed at send_buf[8]
                // of the connect frame.
                if ((re_data == re_check) && (read_byte[send_long] == 0x4C))
                {
                    flag_read_ok = 5;

                }
                else
                {
                    // During a connect (flag_connect_configure 0) a bad reply does not end the
                    // exchange. The state goes back to 11 and time1_count is set to read_time_out.
                    // Otherwise flag_read_ok reports 11.
                    if (flag_connect_configure == 0)
                    {
                        flag_send = 11;
                        time1_count = read_time_out;
                    }
                    else
                    {
                        flag_read_ok = 11;
                    }

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
            else if (bytes_waiting >= send_long + read_long && flag_send == 12)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取4");
                }
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                if ((re_data == re_check))
                {
                    flag_read_ok = 9;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
            else if (bytes_waiting >= read_long && flag_send == 13)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    serialPort1.Read(read_byte, 0, read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取3");
                }
                if ((read_byte[0] == 0x4f) && (read_byte[2] == 0x4b))
                {
                    flag_read_ok = 4;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 清理串口1");
                }
            }
            else if (bytes_waiting > 0 && flag_send == 14)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    Thread.Sleep(300);
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取5");
                }
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                if ((re_data == re_check))
                {
                    flag_read_ok = 13;
                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
            else if (bytes_waiting > 0 && flag_send == 15)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    Thread.Sleep(300);
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取5");
                }
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                if ((re_data == re_check))
                {
                    flag_read_ok = 14;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
            else if (bytes_waiting > 0 && flag_send == 16)
            {
                flag_send = 0;
                flag_read_ok = 0;
                try
                {
                    Thread.Sleep(500);
                    serialPort1.Read(read_byte, 0, send_long + read_long);
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + " 串口读取5");
                }
                re_check = read_byte[send_long + read_long - 1];
                re_data = 0;
                for (j = (byte)send_long; j <= (send_long + read_long - 2); j++)
                    re_data = (byte)(re_data + read_byte[j]);
                if ((re_data == re_check))
                {
                    flag_read_ok = 15;

                }
                else
                {
                    flag_read_ok = 2;

                }
                try
                {
                    serialPort1.DiscardInBuffer();
                }
                catch (System.Exception e1)
                {
                    MessageBox.Show(e1.Message + "清理串口1");
                }
            }
        }
        else
        {
            try
            {
                serialPort1.DiscardInBuffer();
            }
            catch (System.Exception e1)
            {
                MessageBox.Show(e1.Message + "清理串口2");
            }

        }
    }

    private void button_read_driver_Click(object sender, EventArgs e)
    {
        byte[] send_buf = new byte[30];
        if (check_configure_param())
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    byte re = 0;
                    send_buf[0] = 0x4D;
                    send_buf[1] = 0xff;
                    send_buf[2] = 0x4f;
                    send_buf[3] = 0xff;
                    send_buf[4] = 0x53;
                    send_buf[5] = 0xff;
                    send_buf[6] = 0x4f;
                    send_buf[7] = 0xff;
                    send_buf[8] = 0x52;// 'R'
                    send_buf[9] = 0xff;
                    send_buf[10] = 0x00;
                    send_buf[11] = 0xff;
                    send_buf[12] = 0x4c;
                    send_buf[13] = 0xff;
                    re = 0;
                    for (byte j = 0; j <= 13; j++) re += send_buf[j];
                    send_buf[14] = re;
                    // The frame is always built, but it is written only when no other request is
                    // pending. Only one exchange may be in flight because read_byte and the flags
                    // are shared.
                    if (flag_send == 0)
                    {
                        if (serialPort1.BytesToRead > 0)
                        {
                            serialPort1.DiscardInBuffer();
                        }
                        send_long = 15;
                        serialPort1.Write(send_buf, 0, send_long);
                        time1_count = 0;
                        // State 10 waits for 15 + 153 = 168 bytes, within the byte limit in
                        // DataReceived.
                        flag_send = 10;
                        read_long = 153;
                        read_num_now = 0;
                        command_byte = 0x52;
                        read_time_out = 80;
                    }
                    else
                    {
                        if (flag_language == 0)
                        {
                            MessageBox.Show("It is busy now");
                        }
                        else
                        {
                            MessageBox.Show("系统正忙");
                        }
                    }

                }
                else
                {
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
                    label_connect_status.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message + "  读取驱动失败");
            }
        }

    }

    //read parameter
    private void ReadSoftStart()
    {
        byte[] send_buf = new byte[30];
        if (check_off_value())
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    byte re = 0;
                    send_buf[0] = 0x4D;
                    send_buf[1] = 0xff;
                    send_buf[2] = 0x4f;
                    send_buf[3] = 0xff;
                    send_buf[4] = 0x53;
                    send_buf[5] = 0xff;
                    send_buf[6] = 0x4f;
                    send_buf[7] = 0xff;
                    send_buf[8] = 0x41;//'A'
                    send_buf[9] = 0xff;
                    send_buf[10] = 0x00;
                    send_buf[11] = 0xff;
                    send_buf[12] = 0x4c;
                    send_buf[13] = 0xff;
                    re = 0;
                    for (byte j = 0; j <= 13; j++) re += send_buf[j];
                    send_buf[14] = re;
                    if (flag_send == 0)
                    {
                        if (serialPort1.BytesToRead > 0)
                        {
                            serialPort1.DiscardInBuffer();
                        }
                        send_long = 15;
                        serialPort1.Write(send_buf, 0, send_long);
                        time1_count = 0;
                        flag_send = 14;
                        // The expected reply length depends on the Jobs flags: 5 bytes for the
                        // soft-start-only case, 49 otherwise. DataReceived reads exactly send_long
                        // + read_long bytes.
                        if (Check_jobs(Jobs, 1) && !Check_jobs(Jobs, 2))
                        {
                            read_long = 5;
                        }
                        else
                        {
                            read_long = 49;
                        }
                        read_num_now = 0;
                        command_byte = 0x41;//A
                        read_time_out = 80;
                    }
                    else
                    {
                        if (flag_language == 0)
                        {
                            MessageBox.Show("It is busy now");
                        }
                        else
                        {
                            MessageBox.Show("系统正忙");
                        }
                    }

                }
                else
                {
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
                    label_connect_status.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message + "  读取驱动失败");
            }
        }
    }

    private void ReadTimingDelay()
    {
        byte[] send_buf = new byte[30];
        try
        {
            if (serialPort1.IsOpen)
            {
                byte re = 0;
                send_buf[0] = 0x4D;
                send_buf[1] = 0xff;
                send_buf[2] = 0x4f;
                send_buf[3] = 0xff;
                send_buf[4] = 0x53;
                send_buf[5] = 0xff;
                send_buf[6] = 0x4f;
                send_buf[7] = 0xff;
                send_buf[8] = 0x43;// 'C'
                send_buf[9] = 0xff;
                send_buf[10] = 0x00;
                send_buf[11] = 0xff;
                send_buf[12] = 0x4c;
                send_buf[13] = 0xff;
                re = 0;
                for (byte j = 0; j <= 13; j++) re += send_buf[j];
                send_buf[14] = re;
                if (flag_send == 0)
                {
                    if (serialPort1.BytesToRead > 0)
                    {
                        serialPort1.DiscardInBuffer();
                    }
                    send_long = 15;
                    serialPort1.Write(send_buf, 0, send_long);
                    time1_count = 0;
                    flag_send = 15;
                    // State 15 reads 15 + 29 = 44 bytes after its 300 ms wait.
                    read_long = 29;
                    read_num_now = 0;
                    command_byte = 0x41;//A
                    read_time_out = 80;
                }
                else
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("It is busy now");
                    }
                    else
                    {
                        MessageBox.Show("系统正忙");
                    }
                }
            }
            else
            {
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
                label_connect_status.ForeColor = System.Drawing.Color.Red;
            }
        }
        catch (Exception e1)
        {
            MessageBox.Show(e1.Message + "  读取驱动失败");
        }
    }



    private void ReadPowerCurve()
    {
        byte[] send_buf = new byte[30];
        try
        {
            if (serialPort1.IsOpen)
            {
                byte re = 0;
                send_buf[0] = 0x4D;
                send_buf[1] = 0xff;
                send_buf[2] = 0x4f;
                send_buf[3] = 0xff;
                send_buf[4] = 0x53;
                send_buf[5] = 0xff;
                send_buf[6] = 0x4f;
                send_buf[7] = 0xff;
                send_buf[8] = 0x45;// 'E'
                send_buf[9] = 0xff;
                send_buf[10] = 0x01;
                send_buf[11] = 0xff;
                send_buf[12] = 0x4c;
                send_buf[13] = 0xff;
                re = 0;
                for (byte j = 0; j <= 13; j++) re += send_buf[j];
                send_buf[14] = re;
                if (flag_send == 0)
                {
                    if (serialPort1.BytesToRead > 0)
                    {
                        serialPort1.DiscardInBuffer();
                    }
                    send_long = 15;
                    serialPort1.Write(send_buf, 0, send_long);
                    time1_count = 0;
                    flag_send = 16;
                    // State 16 reads 15 + 67 = 82 bytes after a 500 ms wait.
                    read_long = 67;
                    read_num_now = 0;
                    command_byte = 0x45;
                    read_time_out = 80;
                }
                else
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("It is busy now");
                    }
                    else
                    {
                        MessageBox.Show("系统正忙");
                    }
                }
            }
            else
            {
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
                label_connect_status.ForeColor = System.Drawing.Color.Red;
            }
        }
        catch (Exception e1)
        {
            MessageBox.Show(e1.Message + "  读取驱动失败");
        }
    }

}
}
