/*
 * Runs the serial-port and option controls of the main LED programming form. serialPort1 talks to
 * the device: its connect button opens and closes it, and read_record and the read button send a
 * 15-byte checksummed request that is guarded by the busy flag flag_send. serialPort2 talks to a
 * measuring instrument: sendReadCurrent2Instrument requests readings, and each call to
 * AutoAdjustCurrent compares a reading with the target and either resends parameters with a new
 * test value or ends the adjustment. The checkbox handlers keep pairs of options mutually
 * exclusive and enable or disable the editing groups, and the lock box freezes all of them. Edits
 * to the compensation curve set flag_GSBC_change, which a panel click or RefreshGSBCCurve
 * validates and clears before repainting. Numeric handlers clamp delays and the power limit, and
 * compute PWM duty values from current readings.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : System.Windows.Forms.Form
    {
        /// <summary>
        /// The button's own caption serves as the connection state. Either language's "connect"
        /// caption means the port is closed, so it is opened with the name in comboBox_com; any
        /// other caption closes it. The UI only changes after the IsOpen check, so a failed Open
        /// leaves the caption and the enabled combo boxes as they were. That failure's exception is
        /// shown in a message box.
        /// </summary>
        private void button_connect_Click_1(object sender, System.EventArgs e)
        {
            if ((button_connect.Text == "连接" || button_connect.Text == "Connect") && comboBox_com.Text != null)
            {
                try
                {
                    // PortName is assigned before Open, because SerialPort throws
                    // InvalidOperationException when PortName is changed on an open port.
                    serialPort1.PortName = comboBox_com.Text;
                    serialPort1.Open();
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                }
                if (serialPort1.IsOpen == true)
                {
                    // flag_language 0 selects the English captions and any other value selects the
                    // Chinese ones. Both forms are accepted by the caption check above.
                    if (flag_language == 0)
                    {
                        button_connect.Text = "Disconnect";       //改显示
                        label_connect_status.Text = "COM is open";
                    }
                    else
                    {
                        button_connect.Text = "断开";       //改显示
                        label_connect_status.Text = "端口已打开";
                    }
                    label_connect_status.ForeColor = System.Drawing.Color.Green;
                    comboBox_com.Enabled = false;
                    comboBox_boud.Enabled = false;
                }
            }
            else
            {
                // Close is called however the previous open ended. The captions are reset only if
                // the port really reports closed afterwards.
                serialPort1.Close();
                if (serialPort1.IsOpen == false)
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
        private void label_com_Click(object sender, System.EventArgs e)
        {

        }
        private void comboBox_com_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }
        private void comboBox_boud_SelectedIndexChanged_1(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// The two dimming-mode boxes are kept as exact opposites. Checking this one unchecks
        /// checkBox_Dim_timer, whose handler then sets this box to the value it already has, so no
        /// further event fires and the exchange stops after one round. DisableTimeOrNot therefore
        /// runs twice, once in each handler.
        /// </summary>
        private void checkBox_Dim_line_CheckedChanged_1(object sender, System.EventArgs e)
        {
            if (checkBox_Dim_line.Checked == true)
            {
                checkBox_Dim_timer.Checked = false;
            }
            else
            {
                checkBox_Dim_timer.Checked = true;
            }
            DisableTimeOrNot();
        }

        /// <summary>
        /// This mirrors the line-mode handler. Through these two handlers the pair always ends in
        /// opposite states and can never both be unchecked.
        /// </summary>
        private void checkBox_Dim_timer_CheckedChanged_1(object sender, System.EventArgs e)
        {
            if (checkBox_Dim_timer.Checked == true)
            {
                checkBox_Dim_line.Checked = false;
            }
            else
            {
                checkBox_Dim_line.Checked = true;
            }
            DisableTimeOrNot();
        }


        /// <summary>
        /// Sends the fixed 15-byte read request to the device on serialPort1. It only sends when
        /// check_configure_param passes, the port is open and no other exchange is pending. An
        /// exception from Write is caught and shown with a read-failure suffix.
        /// </summary>
        private void read_record()
        {
            byte i, temp_check = 0;
            byte[] send_datas = new byte[30];
            if (check_configure_param() == true)                                   //参数在允许的范围内
            {
                try
                {
                    if (serialPort1.IsOpen == true)                   //端口状态检查
                    {
                        // Frame layout: five ASCII letters and 0xba sit at even indexes 0 to 10,
                        // with '!' at 12. Each is followed by a 0xff filler byte, and one checksum
                        // byte comes last.
                        send_datas[0] = (Byte)'M';
                        send_datas[1] = 0xff;
                        send_datas[2] = (Byte)'O';
                        send_datas[3] = 0xff;
                        send_datas[4] = (Byte)'S';
                        send_datas[5] = 0xff;
                        send_datas[6] = (Byte)'O';
                        send_datas[7] = 0xff;
                        send_datas[8] = (Byte)'R';
                        send_datas[9] = 0xff;
                        send_datas[10] = 0xba;
                        send_datas[11] = 0xff;
                        send_datas[12] = (Byte)'!';
                        send_datas[13] = 0xff;
                        // The checksum is the sum of bytes 0 to 13 kept in a byte, so it wraps
                        // modulo 256; for example, a sum of 300 is stored as 44.
                        temp_check = 0;
                        for (i = 0; i <= 13; i++)
                            temp_check += send_datas[i];
                        send_datas[14] = temp_check;//押入校验数值
                        // flag_send is the busy flag for serialPort1. A non-zero value means an
                        // exchange is in progress, and this request is then silently dropped
                        // rather than sent in the middle of it.
                        if (flag_send == 0)
                        {
                            // Stale bytes are thrown away so that counting from read_num_now = 0
                            // starts with the reply to this request.
                            if (serialPort1.BytesToRead > 0)
                                serialPort1.DiscardInBuffer();
                            send_long = 15;//由于每个参数发送验证的时间不一样所以需要先指定时间
                            serialPort1.Write(send_datas, 0, send_long);
                            // These pending-read fields are set only after Write returns. If Write
                            // throws, flag_send keeps its old value of 0 and a new request can be
                            // sent at once.
                            time1_count = 0;
                            flag_send = 12;//读取模式

                            read_long = 67;//这里面需要一个重要数据 返回数据的长度
                            read_num_now = 0;
                            command_byte = 0x52;
                            read_time_out = 50;
                        }
                        else
                        {
                            //串口通讯占线时
                        }
                    }
                    else
                    {
                        // With the port closed, the user is told to reconnect in the current
                        // language and nothing is sent.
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
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message + "  读取驱动失败");
                }
            }
        }
        /// <summary>
        /// Builds and sends the same 15-byte request as read_record and sets the same pending-read
        /// fields. The same three conditions apply: valid parameters, an open port and flag_send at
        /// 0.
        /// </summary>
        private void button_read_system_param_Click(object sender, System.EventArgs e)//读取记忆数据
        {
            byte i, temp_check = 0;
            byte[] send_datas = new byte[30];
            if (check_configure_param() == true)                                   //参数在允许的范围内
            {
                try
                {
                    if (serialPort1.IsOpen == true)                   //端口状态检查
                    {
                        // Same frame as read_record: letters and 0xba at even positions, 0xff
                        // fillers at odd positions, and the byte-sum checksum of bytes 0 to 13 at
                        // index 14.
                        send_datas[0] = (Byte)'M';
                        send_datas[1] = 0xff;
                        send_datas[2] = (Byte)'O';
                        send_datas[3] = 0xff;
                        send_datas[4] = (Byte)'S';
                        send_datas[5] = 0xff;
                        send_datas[6] = (Byte)'O';
                        send_datas[7] = 0xff;
                        send_datas[8] = (Byte)'R';
                        send_datas[9] = 0xff;
                        send_datas[10] = 0xba;
                        send_datas[11] = 0xff;
                        send_datas[12] = (Byte)'!';
                        send_datas[13] = 0xff;
                        temp_check = 0;
                        for (i = 0; i <= 13; i++)
                            temp_check += send_datas[i];
                        send_datas[14] = temp_check;//押入校验数值
                        // A press while flag_send is non-zero does nothing and gives no feedback.
                        if (flag_send == 0)
                        {
                            if (serialPort1.BytesToRead > 0)
                                serialPort1.DiscardInBuffer();
                            send_long = 15;//由于每个参数发送验证的时间不一样所以需要先指定时间
                            serialPort1.Write(send_datas, 0, send_long);
                            time1_count = 0;
                            flag_send = 12;//读取模式

                            read_long = 67;//这里面需要一个重要数据 返回数据的长度
                            read_num_now = 0;
                            command_byte = 0x52;
                            read_time_out = 50;
                        }
                        else
                        {
                            //串口通讯占线时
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
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message + "  读取驱动失败");
                }
            }
        }
        /// <summary>
        /// The dimming-mode group can be edited only while its update box is checked.
        /// </summary>
        private void checkBox_update_dimming_mode_CheckedChanged(object sender, System.EventArgs e)
        {

            if (checkBox_update_dimming_mode.Checked == true)
            {
                groupBox_select_Dim.Enabled = true;
            }
            else
            {
                groupBox_select_Dim.Enabled = false;
            }

        }

        /// <summary>
        /// Passes 1 to send_param_datas; AutoAdjustCurrent calls the same method with 0.
        /// </summary>
        private void button_load_to_scslq_Click(object sender, System.EventArgs e)
        {
            send_param_datas(1);
        }

        /// <summary>
        /// The update box controls whether the enable box can be edited only when the model is
        /// "User-defined". For any other model text, this handler leaves the enable box as it is.
        /// </summary>
        private void checkBox_update_xx_compensate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (comboBox_model.Text == "User-defined")
            {
                if (checkBox_update_xx_compensate.Checked == true)
                {
                    checkBox_enable_xx_compensate.Enabled = true;
                }
                else
                {
                    checkBox_enable_xx_compensate.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The reverse panel can be edited only while the up-pull update box is checked.
        /// </summary>
        private void checkBox_update_up_pull_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_update_up_pull.Checked == true)
            {
                panel_reverse.Enabled = true;
            }
            else
            {
                panel_reverse.Enabled = false;
            }
        }

        /// <summary>
        /// While opposite is on, up-pull is forced off and cannot be changed. Clearing opposite
        /// turns up-pull back on rather than restoring its earlier state.
        /// </summary>
        private void checkBox_enable_opposite_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_enable_opposite.Checked == true)
            {
                checkBox_enable_up_pull.Checked = false;
                checkBox_enable_up_pull.Enabled = false;
            }
            else
            {
                checkBox_enable_up_pull.Checked = true;
                checkBox_enable_up_pull.Enabled = true;
            }
        }

        /// <summary>
        /// Checking the lock disables every editing group and default button. Unlocking re-enables
        /// them, but several only conditionally, following the rules used by their own checkbox
        /// handlers, so a group stays disabled when its own update box is still clear.
        /// </summary>
        private void checkBox_lock_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_lock.Checked == true)
            {
                groupBox_select_driver.Enabled = false;
                groupBox_output_current_settings.Enabled = false;
                panel_dim_mode.Enabled = false;
                groupBox_traditional_timing_program.Enabled = false;
                panel_system_param.Enabled = false;
                panel_compensate.Enabled = false;
                panel3.Enabled = false;
                button_restore_defaults.Enabled = false;
                button_defaults.Enabled = false;
                button_timing_dim_defaults.Enabled = false;
                checkBox_update_time_dimming.Enabled = false;
                numericUpDown1_adaptRefDay.Enabled = false;

                checkBox_enable__middnight.Enabled = false;
                groupBox_midnight.Enabled = false;
                groupBox_adaptPercent.Enabled = false;
            }
            else
            {
                groupBox_select_driver.Enabled = true;
                groupBox_output_current_settings.Enabled = true;
                panel_dim_mode.Enabled = true;
                panel_system_param.Enabled = true;
                // The compensation panel comes back only if compensation setting is checked, the
                // same rule checkBox_set_compensate_CheckedChanged applies.
                if (checkBox_set_compensate.Checked == true)
                    panel_compensate.Enabled = true;
                checkBox_update_time_dimming.Enabled = true;
                // Without adapt mode, the traditional timing group depends on the time-dimming
                // update box. In adapt mode the group is always re-enabled, and only the
                // reference-day control depends on that box.
                if (bAdaptEnable == false)
                {
                    if (checkBox_update_time_dimming.Checked == true)
                    {
                        groupBox_traditional_timing_program.Enabled = true;
                    }
                }
                else if (bAdaptEnable == true)
                {
                    groupBox_traditional_timing_program.Enabled = true;
                    if (checkBox_update_time_dimming.Checked == true)
                    {
                        numericUpDown1_adaptRefDay.Enabled = true;
                    }
                    else
                    {
                        numericUpDown1_adaptRefDay.Enabled = false;
                    }

                }
                panel3.Enabled = true;
                button_restore_defaults.Enabled = true;
                button_defaults.Enabled = true;
                button_timing_dim_defaults.Enabled = true;

                // DisableTimeOrNot runs last, after all the re-enables above, so whatever it sets
                // overrides them.
                DisableTimeOrNot();
            }
        }

        /// <summary>
        /// Behaviour depends on bAdaptEnable. Without adapt mode, the box simply enables or
        /// disables the traditional timing group. In adapt mode, the adapt-percent group is enabled
        /// only when both this box and timer dimming are checked, and midnight dimming is then
        /// switched off. This keeps it exclusive with the midnight handler, which unchecks this box
        /// in turn.
        /// </summary>
        private void checkBox_update_time_dimming_CheckedChanged(object sender, System.EventArgs e)
        {
            if (bAdaptEnable == false)
            {
                if (checkBox_update_time_dimming.Checked == true)
                {
                    groupBox_traditional_timing_program.Enabled = true;

                }
                else
                {
                    groupBox_traditional_timing_program.Enabled = false;
                }
            }
            else if (bAdaptEnable == true)
            {
                if (checkBox_update_time_dimming.Checked == true && checkBox_Dim_timer.Checked == true)
                {
                    groupBox_adaptPercent.Enabled = true;
                    groupBox_midnight.Enabled = false;
                    // Unchecking the midnight box fires its handler, which disables the midnight
                    // group, updates the dimming time data and repaints the tab page.
                    checkBox_enable__middnight.Checked = false;
                }
                else
                {
                    groupBox_adaptPercent.Enabled = false;
                }
                // Repaints the tab page so its drawing reflects the new group states.
                tabPage2_2.Refresh();
            }
        }

        /// <summary>
        /// Same "User-defined" gate as the compensation option: for any other model, the DVCC
        /// enable box is not touched.
        /// </summary>
        private void checkBox_update_DVCC_CheckedChanged(object sender, System.EventArgs e)
        {
            if (comboBox_model.Text == "User-defined")
            {
                if (checkBox_update_DVCC.Checked == true)
                {
                    checkBox_enable_DVCC.Enabled = true;
                }
                else
                {
                    checkBox_enable_DVCC.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Every repaint of the compensation panel redraws the curve through DrawGSBC, so calling
        /// Refresh on the panel is how the other handlers update the curve.
        /// </summary>
        private void panel_compensate_Paint(object sender, PaintEventArgs e)
        {
            DrawGSBC();
        }

        /// <summary>
        /// A click on the curve panel shows its coordinates. If a kH box was edited since the last
        /// good check, it also validates the curve with check_GSBC_param2(false). On success the
        /// dirty flag is cleared and the panel repainted. On failure the flag stays 1, so every
        /// later click validates again and repeats the message until the values pass.
        /// </summary>
        private void panel_compensate_MouseDown(object sender, MouseEventArgs e)
        {
            Int32 mouse_x, mouse_y;

            mouse_x = e.X;
            mouse_y = e.Y;
            textBox_X.Text = Convert.ToString(mouse_x);
            textBox_Y.Text = Convert.ToString(mouse_y);
            if (flag_GSBC_change == 1)
            {
                if (check_GSBC_param2(false) == true)
                {
                    flag_GSBC_change = 0;
                    panel_compensate.Refresh();
                }
                else
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("CLO param is wrong.Tips: \nOutput level: 70 ~ 100%\nTime parameter needs to be incremented");
                    }
                    else
                    {
                        MessageBox.Show("光衰补偿参数错误。提示：\n电流输出l: 70 ~ 100%\n时间参数需要递增");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the default compensation values, then repaints so the curve matches them.
        /// </summary>
        private void button_defaults_Click_1(object sender, EventArgs e)
        {
            defaults_Click();
            panel_compensate.Refresh();
        }

        /// <summary>
        /// The result of check_GSBC_param(true) is not used; the panel is repainted either way.
        /// </summary>
        private void button_formation_curve_Click_1(object sender, System.EventArgs e)
        {
            check_GSBC_param(true);
            panel_compensate.Refresh();
        }

        /// <summary>
        /// Validates with check_GSBC_param(false), not the check_GSBC_param2 used by panel clicks.
        /// A good result clears the dirty flag and repaints. A bad one shows a short message only
        /// when promptOrNot is true, so callers can refresh without a prompt.
        /// </summary>
        private void RefreshGSBCCurve()
        {
            if (check_GSBC_param(false) == true)
            {
                flag_GSBC_change = 0;
                panel_compensate.Refresh();
            }
            else if (promptOrNot == true)
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("CLO param is wrong");
                }
                else
                {
                    MessageBox.Show("光衰补偿参数错误");
                }
            }
        }

        /// <summary>
        /// Leaving an IP box redraws the curve directly, without validating it or touching
        /// flag_GSBC_change.
        /// </summary>
        private void GSBC_IPLostFocus(object sender, System.EventArgs e)
        {
            DrawGSBC();
        }

        private void textBox_IP1_TextChanged_1(object sender, System.EventArgs e)
        {
        }

        private void textBox_IP2_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP3_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP4_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP5_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP6_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP7_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP8_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP9_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP10_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP11_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP12_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP13_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_IP14_TextChanged_1(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Each kH box only marks the curve as changed. Nothing is redrawn until a panel click or
        /// RefreshGSBCCurve validates the values and clears the flag.
        /// </summary>
        private void textBox_kH1_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH2_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH3_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH4_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH5_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH6_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH7_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH8_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH9_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH10_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH11_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH12_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH13_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH14_TextChanged_1(object sender, System.EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        /// <summary>
        /// The compensation panel and its enable box can be edited only while compensation setting
        /// is checked. checkBox_lock_CheckedChanged reads the same box when unlocking.
        /// </summary>
        private void checkBox_set_compensate_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_set_compensate.Checked == false)
            {
                checkBox_enable_compensate.Enabled = false;
                panel_compensate.Enabled = false;
            }
            else
            {
                checkBox_enable_compensate.Enabled = true;
                panel_compensate.Enabled = true;
            }
        }

        private void button_help_Click(object sender, System.EventArgs e)
        {

        }

        private void tabPage2_2_Click(object sender, EventArgs e)
        {

        }

        private void label16_Click(object sender, System.EventArgs e)
        {

        }

        private void label16_Click_1(object sender, System.EventArgs e)
        {

        }

        private void textBox_work_time_H_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {

        }

        /// <summary>
        /// Midnight dimming and the time-dimming update are exclusive. Turning midnight on with
        /// timer dimming unchecks checkBox_update_time_dimming, whose handler then disables its own
        /// group. time_dim_Set2userData runs on every change, before the repaint, so the dimming
        /// time data follows the new state.
        /// </summary>
        private void checkBox_enable__middnight_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_enable__middnight.Checked == true && checkBox_Dim_timer.Checked == true)
            {
                checkBox_update_time_dimming.Checked = false;
                groupBox_midnight.Enabled = true;
            }
            else
            {
                groupBox_midnight.Enabled = false;
            }
            //调光时间数据更新            
            time_dim_Set2userData();
            tabPage2_2.Refresh();
        }

        /// <summary>
        /// The text is read as a two-digit hour, one separator character and a two-digit minute, so
        /// "23:30" gives MiddHour 23 and MiddMinu 30. Shorter or non-numeric text throws, and
        /// nothing here catches it.
        /// </summary>
        private void comboBox_MiddTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            MiddHour = Convert.ToByte(comboBox_MiddTime.Text.Substring(0, 2));
            MiddMinu = Convert.ToByte(comboBox_MiddTime.Text.Substring(3, 2));
            tabPage2_2.Refresh();
        }

        /// <summary>
        /// The start hour and minute are parsed straight to bytes, and invalid text throws without
        /// being caught. Each change repaints the tab page so the drawing uses the new start time.
        /// </summary>
        private void comboBox_initrailTime_Hour_SelectedIndexChanged(object sender, EventArgs e)
        {
            StartHour = Convert.ToByte(comboBox_initrailTime_Hour.Text);
            tabPage2_2.Refresh();
        }

        private void comboBox_initrailTime_Minute_SelectedIndexChanged(object sender, EventArgs e)
        {
            StartMinu = Convert.ToByte(comboBox_initrailTime_Minute.Text);
            tabPage2_2.Refresh();
        }

        private void textBox_realTime_TextChanged(object sender, EventArgs e)
        {
            tabPage2_2.Refresh();
        }

        private void label15_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Widens the model list just before it opens.
        /// </summary>
        private void ComboBox_model_DropDown(object sender, EventArgs e)
        {
            AdjustComboBoxDropDownListWidth(comboBox_model);
        }

        /// <summary>
        /// Sets the drop-down width to the widest item text, measured in the control's font. The
        /// scroll bar width is added when there are more items than MaxDropDownItems. The result is
        /// never below the control's own width, objects that are neither ComboBox nor
        /// ToolStripComboBox are ignored, and any exception is swallowed.
        /// </summary>
        private void AdjustComboBoxDropDownListWidth(object comboBox)
        {
            Graphics g = null;
            Font font = null;
            try
            {
                ComboBox comboBox1 = null;
                if (comboBox is ComboBox)
                    comboBox1 = (ComboBox)comboBox;
                else if (comboBox is ToolStripComboBox)
                    comboBox1 = ((ToolStripComboBox)comboBox).ComboBox;
                else
                    return;
                int maxWidth = comboBox1.Width;
                g = comboBox1.CreateGraphics();
                font = comboBox1.Font;

                // For example, 12 items with a limit of 8 add the system scroll bar width to every
                // measured item; 5 items add nothing.
                int vertScrollBarWidth = (comboBox1.Items.Count > comboBox1.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;

                int newWidth;
                foreach (object s in comboBox1.Items)
                {
                    if (s != null)
                    {
                        newWidth = (int)g.MeasureString(s.ToString().Trim(), font).Width
                                    + vertScrollBarWidth;
                        if (maxWidth < newWidth)
                            maxWidth = newWidth;
                    }
                }
                comboBox1.DropDownWidth = maxWidth;
            }
            catch { }
            finally
            {
                // Only the Graphics created here is disposed; the font belongs to the control and
                // is left alone.
                if (g != null)
                    g.Dispose();
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens a fixed web page with the system's default handler for web addresses.
            System.Diagnostics.Process.Start("https://www.lighting-vendor.example/cb/");
        }

        /// <summary>
        /// The box is parsed as a byte when focus leaves it. Text that is not a number from 0 to
        /// 255 shows a message and leaves SoftStartOut at its previous value. The 10 to 50 clamp
        /// then rewrites only the text box, so the field keeps the parsed value. For example,
        /// entering 60 sets SoftStartOut to 60 and shows 50.
        /// </summary>
        private void tb_softstartOut_Leave(object sender, EventArgs e)
        {
            try
            {
                SoftStartOut = Convert.ToByte(tb_softstartOut.Text);
            }
            catch
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("value wrong");
                }
                else
                {
                    MessageBox.Show("数值太大");
                }
            }
            if (SoftStartOut < 10)
            {
                tb_softstartOut.Text = "10";
            }
            else if (SoftStartOut > 50)
            {
                tb_softstartOut.Text = "50";
            }
        }

        //calculate the pwm value
        private void button4_Click(object sender, EventArgs e)
        {
            // Fills the eleven PWM boxes. Each row has a fixed reference duty, from 10000 for row
            // 1 down in steps of 1000 to 1000 for row 10, and 500 for row 11. Nothing is computed
            // unless all eleven measured-current boxes have text. The set-current boxes are not
            // checked here, and an empty one yields 0 through calculatePWM.
            if (tb_outI1.Text == "" || tb_outI2.Text == "" || tb_outI3.Text == "" || tb_outI4.Text == "" || tb_outI5.Text == "" ||
                tb_outI6.Text == "" || tb_outI7.Text == "" || tb_outI8.Text == "" || tb_outI9.Text == "" || tb_outI10.Text == "" ||
                tb_outI11.Text == "")
            {
                return;
            }
            tb_pwm1.Text = Convert.ToString(calculatePWM(tb_Iset1, tb_outI1, 10000));
            tb_pwm2.Text = Convert.ToString(calculatePWM(tb_Iset2, tb_outI2, 9000));
            tb_pwm3.Text = Convert.ToString(calculatePWM(tb_Iset3, tb_outI3, 8000));
            tb_pwm4.Text = Convert.ToString(calculatePWM(tb_Iset4, tb_outI4, 7000));
            tb_pwm5.Text = Convert.ToString(calculatePWM(tb_Iset5, tb_outI5, 6000));
            tb_pwm6.Text = Convert.ToString(calculatePWM(tb_Iset6, tb_outI6, 5000));
            tb_pwm7.Text = Convert.ToString(calculatePWM(tb_Iset7, tb_outI7, 4000));
            tb_pwm8.Text = Convert.ToString(calculatePWM(tb_Iset8, tb_outI8, 3000));
            tb_pwm9.Text = Convert.ToString(calculatePWM(tb_Iset9, tb_outI9, 2000));
            tb_pwm10.Text = Convert.ToString(calculatePWM(tb_Iset10, tb_outI10, 1000));
            tb_pwm11.Text = Convert.ToString(calculatePWM(tb_Iset11, tb_outI11, 500));
        }

        //通过电流值计算相应的pwm占空比
        private int calculatePWM(TextBox ISET, TextBox Iout, int PWM)
        {
            // Scales the reference duty by set current over measured current with integer
            // division, capped at 10000. For example, set 700, measured 650 and reference 9000
            // give 6300000 / 650 = 9692. Text that does not parse as a 16-bit integer, or a
            // measured current of 0, ends in the catch and returns 0.
            int retdata;
            try
            {
                // The product is computed in int, so even 32767 × 10000 fits without overflow.
                retdata = Convert.ToInt16(ISET.Text) * PWM / Convert.ToInt16(Iout.Text);
                if (retdata > 10000)
                {
                    retdata = 10000;
                }
                return retdata;
            }
            catch
            {
                return 0;
            }
        }
        //串口通讯的内容从这里开始

        public void sendReadCurrent2Instrument()
        {
            // Sends a 26-byte request to the instrument on serialPort2: 0xaa, 0 and 95, then 22
            // zero bytes, then the byte-sum checksum of bytes 0 to 24 at index 25. It does nothing
            // if the port is closed. It checks no busy flag, so a call during a pending exchange
            // clears the input buffer and sets time2_count, flag_send2, read_long2 and
            // read_time_out2 afresh.
            byte i, temp_check = 0;
            byte[] send_datas = new byte[30];

            //检查串口是否打开  
            try
            {
                if (serialPort2.IsOpen == true)                   //端口状态检查
                {

                    send_datas[0] = 0xaa;
                    send_datas[1] = 0;
                    send_datas[2] = 95;
                    for (i = 3; i <= 24; i++)
                        send_datas[i] = 0;
                    temp_check = 0;
                    for (i = 0; i <= 24; i++)
                        temp_check += send_datas[i];
                    send_datas[25] = temp_check;//押入校验数值
                    if (serialPort2.BytesToRead > 0)
                        serialPort2.DiscardInBuffer();
                    serialPort2.Write(send_datas, 0, 26);
                    time2_count = 0;
                    flag_send2 = 10;//读取模式

                    read_long2 = 26;//这里面需要一个重要数据 返回数据的长度
                    read_time_out2 = 20;

                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message + "  Read instrument ");
            }
        }


        /// <summary>
        /// One step of the automatic current adjustment. It compares the instrument reading in
        /// label_InsI with the target in textBox_AdjustMaxI, using the tolerance chosen in
        /// comboBox_accurent. Outside tolerance it rewrites the test value and resends parameters
        /// with send_param_datas(0). Inside tolerance it sets flag_setCurrent_ok2 to 1, reports
        /// completion and re-enables the tolerance box and the instrument connect button. Parse
        /// errors are not caught here.
        /// </summary>
        public void AutoAdjustCurrent()
        {
            int max_I = Convert.ToInt32(textBox_AdjustMaxI.Text);
            int measured_I = Convert.ToInt32(label_InsI.Text);//测到的电流
            int test_I = Convert.ToInt32(textBox_adjustTest.Text);//调整值
            // D_I is the measured minus the target current, and test_margin is how far the test value
            // sits above the target. For example, target 700, measured 690 and test 710 give D_I =
            // -10 and test_margin = 10.
            int D_I = measured_I - max_I;
            int test_margin = test_I - max_I;
            byte ACC = 0;

            ACC = Convert.ToByte(comboBox_accurent.Text);
            // The reading is too high, so test_I grows by the over-read amount: test 720 with
            // D_I = 15 becomes 735.
            if (D_I > ACC)  //大于设定精度之外
            {
                textBox_adjustTest.Text = Convert.ToString(test_I + D_I);
                send_param_datas(0);
            }
            else if (D_I < 0 - ACC)//小于设定精度之外
            {
                // The reading is low. The test value is lowered toward the target by at most the
                // margin it has above the target, so the step never drops below max_I.
                if (test_margin > 0)
                {
                    // If the margin exceeds the shortfall, the test value moves by D_I; otherwise
                    // it moves back to max_I itself. With test 710, target 700 and D_I -10,
                    // test_margin = 10 is not greater than 10, so the test value becomes 700.
                    if (test_margin > 0 - D_I)
                    {
                        textBox_adjustTest.Text = Convert.ToString(test_I + D_I);
                    }
                    else
                    {
                        textBox_adjustTest.Text = Convert.ToString(test_I - test_margin);
                    }
                    send_param_datas(0);
                }
                else
                {
                    // A low reading with the test value already at or below the target cannot be
                    // stepped further by this rule. The run therefore ends with a low-rating
                    // message instead of another send.
                    flag_setCurrent_ok2 = 1;
                    if (flag_language == 0)
                    {
                        LB_adjustStatus.Text = "Rated current is low";
                        button_autoAdjustI.Text = "Auto-adjust";
                    }
                    else
                    {
                        LB_adjustStatus.Text = "额定电流偏小";
                        button_autoAdjustI.Text = "自动校正";
                    }
                    comboBox_accurent.Enabled = true;
                    button_connect2.Enabled = true;
                }
            }
            else
            {
                flag_setCurrent_ok2 = 1;
                if (flag_language == 0)
                {
                    LB_adjustStatus.Text = "Finished";
                    button_autoAdjustI.Text = "Auto-adjust";
                }
                else
                {
                    LB_adjustStatus.Text = "完成";
                    button_autoAdjustI.Text = "自动校正";
                }
                comboBox_accurent.Enabled = true;
                button_connect2.Enabled = true;
            }
        }



        /// <summary>
        /// Keeps delay 1 within 3 to 30. When timing row 2 is enabled, it also keeps the delay no
        /// larger than that row's length in minutes (hours × 60 + minutes), provided that length is
        /// at least 3. For example, row 2 at 0 h 10 min lowers a delay of 20 to 10. Each assignment
        /// fires this handler again, which then finds the value in range and stops.
        /// </summary>
        private void nud_delay1_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay1.Value > 30)
            {
                nud_delay1.Value = 30;
            }
            else if (nud_delay1.Value < 3)
            {
                nud_delay1.Value = 3;
            }
            if (nud_delay1.Value > numericUpDown_time_ctr_H2.Value * 60 + numericUpDown_time_ctr_M2.Value && checkBox_time_ctr2.Checked == true)
            {
                if (numericUpDown_time_ctr_H2.Value * 60 + numericUpDown_time_ctr_M2.Value >= 3)
                    nud_delay1.Value = numericUpDown_time_ctr_H2.Value * 60 + numericUpDown_time_ctr_M2.Value;
            }
        }

        /// <summary>
        /// Same rules as nud_delay1, checked against timing row 3.
        /// </summary>
        private void nud_delay2_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay2.Value > 30)
            {
                nud_delay2.Value = 30;
            }
            else if (nud_delay2.Value < 3)
            {
                nud_delay2.Value = 3;
            }
            if (nud_delay2.Value > numericUpDown_time_ctr_H3.Value * 60 + numericUpDown_time_ctr_M3.Value && checkBox_time_ctr3.Checked == true)
            {
                if (numericUpDown_time_ctr_H3.Value * 60 + numericUpDown_time_ctr_M3.Value >= 3)
                    nud_delay2.Value = numericUpDown_time_ctr_H3.Value * 60 + numericUpDown_time_ctr_M3.Value;
            }
        }

        /// <summary>
        /// Same rules as nud_delay1, checked against timing row 4.
        /// </summary>
        private void nud_delay3_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay3.Value > 30)
            {
                nud_delay3.Value = 30;
            }
            else if (nud_delay3.Value < 3)
            {
                nud_delay3.Value = 3;
            }
            if (nud_delay3.Value > numericUpDown_time_ctr_H4.Value * 60 + numericUpDown_time_ctr_M4.Value && checkBox_time_ctr4.Checked == true)
            {
                if (numericUpDown_time_ctr_H4.Value * 60 + numericUpDown_time_ctr_M4.Value >= 3)
                    nud_delay3.Value = numericUpDown_time_ctr_H4.Value * 60 + numericUpDown_time_ctr_M4.Value;
            }
        }

        /// <summary>
        /// Same rules as nud_delay1, checked against timing row 5.
        /// </summary>
        private void nud_delay4_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay4.Value > 30)
            {
                nud_delay4.Value = 30;
            }
            else if (nud_delay4.Value < 3)
            {
                nud_delay4.Value = 3;
            }
            if (nud_delay4.Value > numericUpDown_time_ctr_H5.Value * 60 + numericUpDown_time_ctr_M5.Value && checkBox_time_ctr5.Checked == true)
            {
                if (numericUpDown_time_ctr_H5.Value * 60 + numericUpDown_time_ctr_M5.Value >= 3)
                    nud_delay4.Value = numericUpDown_time_ctr_H5.Value * 60 + numericUpDown_time_ctr_M5.Value;
            }
        }

        /// <summary>
        /// Same rules as nud_delay1, checked against timing row 6.
        /// </summary>
        private void nud_delay5_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay5.Value > 30)
            {
                nud_delay5.Value = 30;
            }
            else if (nud_delay5.Value < 3)
            {
                nud_delay5.Value = 3;
            }
            if (nud_delay5.Value > numericUpDown_time_ctr_H6.Value * 60 + numericUpDown_time_ctr_M6.Value && checkBox_time_ctr6.Checked == true)
            {
                if (numericUpDown_time_ctr_H6.Value * 60 + numericUpDown_time_ctr_M6.Value >= 3)
                    nud_delay5.Value = numericUpDown_time_ctr_H6.Value * 60 + numericUpDown_time_ctr_M6.Value;
            }
        }

        /// <summary>
        /// Same rules as nud_delay1, checked against timing row 7.
        /// </summary>
        private void nud_delay6_ValueChanged(object sender, EventArgs e)
        {
            if (nud_delay6.Value > 30)
            {
                nud_delay6.Value = 30;
            }
            else if (nud_delay6.Value < 3)
            {
                nud_delay6.Value = 3;
            }
            if (nud_delay6.Value > numericUpDown_time_ctr_H7.Value * 60 + numericUpDown_time_ctr_M7.Value && checkBox_time_ctr7.Checked == true)
            {
                if (numericUpDown_time_ctr_H7.Value * 60 + numericUpDown_time_ctr_M7.Value >= 3)
                    nud_delay6.Value = numericUpDown_time_ctr_H7.Value * 60 + numericUpDown_time_ctr_M7.Value;
            }
        }
        /// <summary>
        /// On Enter, sets the power limit to the set current × ed_U / 1000, rounded. This happens
        /// only when the current is at least ed_I × textBox_min_value / 100; for example, ed_I 1000
        /// and a minimum of 50 require at least 500. Unparsable text is ignored.
        /// </summary>
        private void textBox_Set100_I_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    if (Convert.ToInt16(textBox_Set100_I.Text) >= ed_I * Convert.ToInt16(textBox_min_value.Text) / 100f)
                    {
                        // Math.Round rounds ties to even, so 37.5 becomes 38 and 36.5 becomes 36.
                        // Setting nud_maxpo1 fires its ValueChanged handler, which then applies
                        // the ed_P and voltage-band clamps.
                        nud_maxpo1.Value = (decimal)Math.Round(Convert.ToInt16(textBox_Set100_I.Text) * ed_U / 1000f);
                    }
                }
                catch { }
            }
        }

        private void nud_maxpo1_ValueChanged(object sender, EventArgs e)
        {
            // The power limit is clamped to ed_P, and then to a band set by the current: from
            // current × zx_U / 1000 up to current × ed_U / 1000. Without a current that parses,
            // only the ed_P clamp applies.
            if (nud_maxpo1.Value > (decimal)ed_P)
            {
                nud_maxpo1.Value = (decimal)ed_P;
            }
            try
            {
                if (Convert.ToInt16(textBox_Set100_I.Text) >= ed_I * Convert.ToInt16(textBox_min_value.Text) / 100f)
                {
                    // Assigning Value re-enters this handler. On that pass the clamps either hold
                    // or assign the same value, and no event fires for an unchanged value, which
                    // ends the recursion.
                    if (nud_maxpo1.Value < (decimal)(Convert.ToInt16(textBox_Set100_I.Text) * zx_U / 1000f))
                    {
                        nud_maxpo1.Value = (decimal)Math.Round(Convert.ToInt16(textBox_Set100_I.Text) * zx_U / 1000f);
                    }
                    if (nud_maxpo1.Value > (decimal)Math.Round(Convert.ToInt16(textBox_Set100_I.Text) * ed_U / 1000f))
                    {
                        nud_maxpo1.Value = (decimal)Math.Round(Convert.ToInt16(textBox_Set100_I.Text) * ed_U / 1000f);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Passes 0 to send_power_curve_datas.
        /// </summary>
        private void bt_setpower_Click(object sender, EventArgs e)
        {
            send_power_curve_datas(0);
        }

        private void bt_readpower_Click(object sender, EventArgs e)
        {
            ReadPowerCurve();
        }

        private void button_connect2_Click_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Connect toggle for the instrument port serialPort2, keyed on the button caption like the
        /// device connect button. Closing also resets the displayed voltage and current to 0, so
        /// label_InsI, which AutoAdjustCurrent parses, shows 0 after a disconnect.
        /// </summary>
        private void button_connect2_Click(object sender, EventArgs e)
        {
            if ((button_connect2.Text == "连接" || button_connect2.Text == "Connect") && comboBox1_com2.Text != null)
            {
                try
                {
                    serialPort2.PortName = comboBox1_com2.Text;
                    // Open failures are shown as a message. The UI changes below only when IsOpen
                    // confirms that the port opened.
                    serialPort2.Open();
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                }
                if (serialPort2.IsOpen == true)
                {
                    if (flag_language == 0)
                    {
                        button_connect2.Text = "Disconnect";       //改显示
                    }
                    else
                    {
                        button_connect2.Text = "断开";       //改显示
                    }
                    comboBox1_com2.Enabled = false;
                }
            }
            else
            {
                serialPort2.Close();
                if (serialPort2.IsOpen == false)
                {
                    if (flag_language == 0)
                    {
                        button_connect2.Text = "Connect";
                    }
                    else
                    {
                        button_connect2.Text = "连接";
                    }
                    comboBox1_com2.Enabled = true;
                    label_InsU.Text = Convert.ToString(0);
                    label_InsI.Text = Convert.ToString(0);
                }
            }
        }
    }
}
