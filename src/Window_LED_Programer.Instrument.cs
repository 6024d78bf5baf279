/*
 * Runs the LED driver form's link to a measuring instrument on serialPort2, with an auto-adjust
 * toggle for the drive current, plus small UI handlers and range checks. timer2_Tick does the
 * polling. While no request is pending (flag_send2 is 0), it asks the instrument for a reading
 * every 5 ticks. serialPort2_DataReceived accepts a reply only while flag_send2 is 10 and exactly
 * read_long2 bytes are waiting. It then clears flag_send2, checks the sum and sets flag_read_ok2,
 * and the next tick decodes read_byte2 into the current and voltage labels. While auto-adjust is
 * on, the same timer calls AutoAdjustCurrent every 40 ticks.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : Form
    {
        private void button_autoAdjustI_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the state: either language's start caption means
            // adjustment is off, so this branch starts it and the else branch stops it.
            if (button_autoAdjustI.Text == "自动校正" || button_autoAdjustI.Text == "Auto-adjust")
            {
                if (!serialPort2.IsOpen)
                {
                    MessageBox.Show("Com not open.");
                    return;
                }
                if (!serialPort1.IsOpen)
                {
                    MessageBox.Show("Not link to driver.");
                    return;
                }
                button_connect2.Enabled = false;
                // The target current starts at the maximum before the first AutoAdjustCurrent
                // call.
                textBox_Set100_I.Text = textBox_Max100_I.Text;
                AutoAdjustCurrent();
                if (flag_language == 0)
                {
                    button_autoAdjustI.Text = "Stop adjust";
                    LB_adjustStatus.Text = "Adjusting";
                }
                else
                {
                    button_autoAdjustI.Text = "停止校正";
                    LB_adjustStatus.Text = "校正中";
                }
                // A value of 0 lets timer2_Tick repeat AutoAdjustCurrent. Resetting the counter
                // makes the first repeat come a full 40 ticks later.
                flag_setCurrent_ok2 = 0;
                time2_count2 = 0;
                comboBox_accurent.Enabled = false;
            }
            else
            {
                button_connect2.Enabled = true;
                if (flag_language == 0)
                {
                    LB_adjustStatus.Text = "Stop adjust";
                    button_autoAdjustI.Text = "Auto-adjust";
                }
                else
                {
                    LB_adjustStatus.Text = "停止校正";
                    button_autoAdjustI.Text = "自动校正";
                }
                // A value of 1 stops the repeated AutoAdjustCurrent calls in timer2_Tick.
                flag_setCurrent_ok2 = 1;
                time2_count2 = 0;
                comboBox_accurent.Enabled = true;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            send_param_datas(0);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            double test_I = Convert.ToDouble(textBox_adjustTest.Text);
            double max_I = Convert.ToDouble(textBox_AdjustMaxI.Text);
            test_I -= 2.0;
            if (test_I >= max_I)
            {
                textBox_adjustTest.Text = Convert.ToString(test_I);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            double test_I = Convert.ToDouble(textBox_adjustTest.Text);
            // Unlike the decrease, there is no limit on the increase.
            test_I += 2.0;
            textBox_adjustTest.Text = Convert.ToString(test_I);
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            uint ins_I = 0;
            uint ins_U = 0;
            time2_count++;
            time_tick2++;
            time2_count2++;
            if (time_tick2 >= 5 && flag_send2 == 0)
            {
                time_tick2 = 0;
                sendReadCurrent2Instrument();
            }
            // A value of 3 is set by serialPort2_DataReceived only when the checksum matched.
            if (flag_read_ok2 == 3 && serialPort2.IsOpen)
            {
                flag_read_ok2 = 0;
                time_tick2 = 0;
                // Bytes 7 to 10 form a little-endian 32-bit value. Adding 5 and dividing by 10
                // rounds to the nearest tenth, so 1234 gives 123 and 1235 gives 124. The voltage
                // in bytes 3 to 6 is shown unscaled.
                ins_I = (uint)((read_byte2[10] << 24) | (read_byte2[9] << 16) | (read_byte2[8] << 8) | read_byte2[7]);
                ins_I += 5;
                ins_I /= 10;
                label_InsI.Text = Convert.ToString(ins_I);
                ins_U = (uint)((read_byte2[6] << 24) | (read_byte2[5] << 16) | (read_byte2[4] << 8) | read_byte2[3]);
                label_InsU.Text = Convert.ToString(ins_U);
            }
            // If flag_send2 is still 10 after read_time_out2 ticks, no reply was accepted, so the
            // request is sent again.
            if (time2_count >= read_time_out2)
            {
                time2_count = 0;
                if (flag_send2 == 10)
                {
                    sendReadCurrent2Instrument();
                }
            }
            if (time2_count2 >= 40 && flag_setCurrent_ok2 == 0)
            {
                time2_count2 = 0;
                AutoAdjustCurrent();
            }
        }

        /// <summary>
        /// SerialPort raises this event off the UI thread. The handler only fills read_byte2 and
        /// sets flags, and timer2_Tick updates the labels.
        /// </summary>
        private void serialPort2_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            byte bytesToRead = 0;
            byte i = 0;
            byte sum = 0;
            byte checksum = 0;
            try
            {
                // The cast to byte wraps counts above 255, so 260 waiting bytes become 4.
                bytesToRead = (byte)serialPort2.BytesToRead;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " Read com bytes error2.");
            }
            // Data arriving with no request pending is thrown away.
            if (flag_send2 <= 0)
            {
                try
                {
                    serialPort2.DiscardInBuffer();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "Clear com error2.");
                }
                return;
            }
            // Returning without reading leaves partial data buffered until a later event sees
            // exactly read_long2 bytes.
            if (bytesToRead != read_long2 || flag_send2 != 10)
            {
                return;
            }
            // Clearing the flag before reading means a second event cannot accept the same reply.
            flag_send2 = 0;
            try
            {
                serialPort2.Read(read_byte2, 0, bytesToRead);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " Read com bytes error2.");
            }
            // The checksum in byte 25 is compared with the byte sum of bytes 0 to 23, which wraps
            // modulo 256 (a total of 300 becomes 44). Byte 24 is not included.
            checksum = read_byte2[25];
            sum = 0;
            for (i = 0; i < 24; i++)
            {
                sum += read_byte2[i];
            }
            if (sum == checksum)
            {
                flag_read_ok2 = 3;
            }
            else
            {
                // A value of 2 marks a bad checksum. The timer ignores it, and because flag_send2
                // is already 0, a new request follows after 5 ticks.
                flag_read_ok2 = 2;
            }
            try
            {
                serialPort2.DiscardInBuffer();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "Clear instrument com error.");
            }
        }

        private void PB1_Q_MouseHover(object sender, EventArgs e)
        {
            base.Cursor = Cursors.Help;
        }

        private void PB1_Q_MouseLeave(object sender, EventArgs e)
        {
            base.Cursor = Cursors.Arrow;
        }

        private void PB2_Q_MouseHover(object sender, EventArgs e)
        {
            base.Cursor = Cursors.Help;
        }

        private void PB2_Q_MouseLeave(object sender, EventArgs e)
        {
            base.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// On hover, toolTip1 drops its title, icon and balloon style. On leave, the info balloon
        /// and title are put back.
        /// </summary>
        private void PB_OTPInfo_MouseHover(object sender, EventArgs e)
        {
            toolTip1.ToolTipTitle = "";
            toolTip1.ToolTipIcon = ToolTipIcon.None;
            toolTip1.IsBalloon = false;
            base.Cursor = Cursors.Help;
        }

        private void PB_OTPInfo_MouseLeave(object sender, EventArgs e)
        {
            base.Cursor = Cursors.Arrow;
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.ToolTipTitle = "Explanation of functions";
            toolTip1.IsBalloon = true;
        }

        private void GSBC_IPMouseLeave(object sender, EventArgs e)
        {
        }

        private void chart_GSBC_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Items are owner-drawn unless bProduceOrUser is 2. An index below 0 means there is no
        /// item to draw, so only the background is painted.
        /// </summary>
        private void comboBox_model_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (bProduceOrUser != 2)
            {
                e.DrawBackground();
                if (e.Index < 0)
                {
                    return;
                }
                using (Font font = new Font("Arial", 8.25f))
                    e.Graphics.DrawString(comboBox_model.Items[e.Index].ToString(), font, Brushes.Black, e.Bounds);
                // The selected item's full text appears in toolTip3 at the item's lower-right
                // corner, with "/OT" or "/ OT" moved onto a new line.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    string tip = "Model:\n" + comboBox_model.Items[e.Index].ToString();
                    tip = tip.Replace("/OT", "\nOT");
                    tip = tip.Replace("/ OT", "\nOT");
                    toolTip3.Show(tip, comboBox_model, e.Bounds.X + e.Bounds.Width, e.Bounds.Y + e.Bounds.Height);
                }
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// The tooltip opened while drawing is hidden when the list closes, under the same
        /// bProduceOrUser condition.
        /// </summary>
        private void comboBox_model_DropDownClosed(object sender, EventArgs e)
        {
            if (bProduceOrUser != 2)
            {
                toolTip3.Hide(comboBox_model);
            }
        }

        private void groupBox_adaptPercent_Enter(object sender, EventArgs e)
        {
        }

        private bool Check_jobs(ulong jobs, ulong wanted)
        {
            // True only when every bit of wanted is also set in jobs. A wanted value of 0 always gives
            // true.
            return (jobs & wanted) == wanted;
        }

        /// <summary>
        /// Accepts 3 to 30 inclusive, so 3 and 30 pass while 2 and 31 fail.
        /// </summary>
        private bool check_TimingDelay(byte Delaytime)
        {
            if (Delaytime < 3 || Delaytime > 30)
            {
                return false;
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts and is disposed only on an explicit Dispose,
            // not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
