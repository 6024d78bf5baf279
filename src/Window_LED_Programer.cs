/*
 * Saves the form's current settings as a flat binary file of single bytes, ending in a one-byte
 * checksum. The save button sets up and opens the save dialog. When the user confirms a name, the
 * FileOk handler stores the path in the str_buf field and calls Saveparam. Saveparam parses and
 * range-checks the key inputs, showing English or Chinese messages according to flag_language. It
 * then writes a fixed sequence of bytes, storing 16-bit values high byte first, plus optional
 * blocks controlled by bAdaptEnable and Check_jobs. Along the way it updates the shared sj_I, sj_U
 * and sj_P fields and may rewrite text boxes and check boxes with corrected values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Imaging;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : Form
    {
        /// <summary>
        /// Returns true only when every check passes and every byte, including the checksum, has
        /// been written. Otherwise it shows a message box and returns false. The order is fixed:
        /// parse the numeric boxes, validate, create the file, then write. Nothing touches the disk
        /// until all pre-checks succeed.
        /// </summary>
        public bool Saveparam(string str_buf)
        {
            // temp is reused for every byte written. check_sum adds up each of those bytes so the
            // file can end with their sum.
            byte temp = 0;
            byte check_sum = 0;
            float flt_I = 0;
            float flt_U = 0;
            float flt_P = 0;
            ushort int_I = 0;
            ushort int_U = 0;
            ushort int_P = 0;
            // Set to 1 only after the final checksum byte has been written; it picks the return
            // value once the file is closed.
            byte succeed = 0;
            float flt_100_I = 0;
            float flt_max_100_I = 0;
            ushort int_100_I = 0;
            ushort int_max_100_I = 0;
            succeed = 0;
            try
            {
                // The current is scaled by 1000 and truncated into 16 bits, so 1.5 becomes 1500,
                // which is written later as 0x05 0xDC.
                flt_I = (float)Convert.ToDouble(textBox_Max_I.Text);
                int_I = (ushort)(flt_I * 1000);
                flt_U = (float)Convert.ToDouble(textBox_Max_U.Text);
                // Voltage and power are truncated to whole numbers without scaling, e.g. 24.9
                // becomes 24.
                int_U = (ushort)(flt_U);
                flt_P = (float)Convert.ToDouble(textBox_Max_P.Text);
                int_P = (ushort)(flt_P);
                // Both 100-level currents are also truncated without the ×1000 scaling used for
                // the main current, e.g. 300.7 becomes 300.
                flt_100_I = (float)Convert.ToDouble(textBox_Set100_I.Text);
                int_100_I = (ushort)(flt_100_I);
                flt_max_100_I = (float)Convert.ToDouble(textBox_Max100_I.Text);
                int_max_100_I = (ushort)(flt_max_100_I);
            }
            catch (Exception ee)
            {
                // An empty or non-numeric box (parsed with the current culture) ends the save
                // here, before any file is created.
                MessageBox.Show(ee.Message);
                return false;
            }
            // The limit ed_I is compared with the unscaled float, not with the ×1000 value that
            // will be written.
            if (flt_I > ed_I)
            {
                // Every message pair below uses the same choice: flag_language 0 shows English,
                // any other value shows Chinese.
                if (flag_language == 0)
                {
                    MessageBox.Show("Error:Output current > Max current");
                }
                else
                {
                    MessageBox.Show("错误：输出电流 > 最大电流");
                }
                return (false);
            }
            else if (comboBox_off_value.SelectedIndex > comboBox_on_value.SelectedIndex)
            {
                // Reached when the off combo's selected position is after the on combo's. Only
                // list positions are compared, so the order of the items in those lists defines
                // what counts as valid.
                if (flag_language == 0)
                {
                    MessageBox.Show("Error:Off value > Min power");
                }
                else
                {
                    MessageBox.Show("错误：关断值 > 恢复值");
                }
                return (false);
            }
            else
            {
                try
                {
                    // The off threshold must lie between 1 and 98. A value out of range or not
                    // numeric resets the box to 5 and aborts, so the user has to save again.
                    if ((Convert.ToInt32(textBox_off_value.Text) > 98) || (Convert.ToInt32(textBox_off_value.Text) < 1))
                    {
                        if (flag_language == 0)
                        {
                            MessageBox.Show("Off value is wrong");
                        }
                        else
                        {
                            MessageBox.Show("关断值 错误");
                        }
                        // Putting back the default leaves a valid value in the box for the next
                        // attempt.
                        textBox_off_value.Text = "5";
                        return false;
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    textBox_off_value.Text = "5";
                    return false;
                }
                try
                {
                    // The on threshold must lie between 3 and 100; on failure the box is reset to
                    // 7.
                    if ((Convert.ToInt32(textBox_on_value.Text) > 100) || (Convert.ToInt32(textBox_on_value.Text) < 3))
                    {
                        if (flag_language == 0)
                        {
                            MessageBox.Show("On value is wrong");
                        }
                        else
                        {
                            MessageBox.Show("恢复值 错误");
                        }
                        textBox_on_value.Text = "7";
                        return false;
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    textBox_on_value.Text = "7";
                    return false;
                }
                try
                {
                    // The minimum value must lie between 0 and 100; on failure the box is reset to
                    // 10.
                    if ((Convert.ToInt32(textBox_min_value.Text) > 100) || (Convert.ToInt32(textBox_min_value.Text) < 0))
                    {
                        if (flag_language == 0)
                        {
                            MessageBox.Show("Min value is wrong");
                        }
                        else
                        {
                            MessageBox.Show("最小值 错误");
                        }
                        textBox_min_value.Text = "10";
                        return false;
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    textBox_min_value.Text = "10";
                    return false;
                }
                try
                {
                    // Parsed as a byte, so negative text or text above 255 throws and aborts. A
                    // value from 101 to 255 is replaced by 100, and the box is updated to show it.
                    temp = Convert.ToByte(textBox_protect_output1.Text);
                    if ((temp > 100) || (temp < 0))
                    {
                        temp = 100;
                        textBox_protect_output1.Text = Convert.ToString(temp);
                    }
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    return false;
                }
                FileStream aFile;
                try
                {
                    // FileMode.Create overwrites an existing file of the same name. A bad path or
                    // denied access returns false before any byte is written.
                    aFile = new FileStream(str_buf, FileMode.Create);
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                    return false;
                }
                // BinaryWriter.Write(byte) emits exactly one byte. The file is therefore a plain
                // byte sequence whose meaning depends only on write order.
                BinaryWriter binWriter = new BinaryWriter(aFile);
                try
                {
                    // Each byte except the final one is added into a byte sum, which wraps modulo
                    // 256 in the default unchecked context: 250 + 10 is stored as 4.
                    check_sum = 0;

                    // Every file starts with the bytes 0 and 17 at offsets 0 and 1.
                    temp = 0;           //magic code
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = 17;           //magic code
                    binWriter.Write(temp);
                    check_sum += temp;

                    // The language flag sits at offset 2, so a reader can tell which language the
                    // file was saved under.
                    temp = flag_language;           //Language
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Series at offset 3. The model follows as two bytes, high byte first, at
                    // offsets 4–5, so model 0x0123 is written as 0x01 then 0x23.
                    temp = (byte)selected_series;      //Series
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)(selected_model >> 8);      //Model
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)(selected_model & 0xFF);
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Dimming mode at offset 6: both boxes checked gives 0, line only gives 1,
                    // timer only gives 2.
                    if (checkBox_Dim_line.Checked == true && checkBox_Dim_timer.Checked == true)
                    {
                        temp = 0;
                    }
                    else if (checkBox_Dim_line.Checked == true && checkBox_Dim_timer.Checked == false)
                    {
                        temp = 1;
                    }
                    else if (checkBox_Dim_timer.Checked == true && checkBox_Dim_line.Checked == false)
                    {
                        temp = 2;
                    }
                    else
                    {
                        // With neither box checked, the form itself is switched to line-only, and
                        // 1 is written to match. The change stays on screen even if a later write
                        // fails.
                        checkBox_Dim_timer.Checked = false;
                        checkBox_Dim_line.Checked = true;
                        temp = 1;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    // One-byte flags such as this one are stored as 0 or 1. Soft start is at
                    // offset 7 and its list index at offset 8.
                    if (checkBox_soft_start.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Combo boxes are stored by list position, so reordering their items changes
                    // what a saved index means. With no selection, SelectedIndex is -1, and the
                    // cast stores 255 in the default unchecked context.
                    temp = (byte)comboBox_soft_start_value.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // These shared fields take the text-box values now, so they already hold the
                    // new limits even if a later write throws.
                    sj_I = (float)Convert.ToDouble(textBox_Max_I.Text);
                    sj_U = (float)Convert.ToDouble(textBox_Max_U.Text);
                    sj_P = (float)Convert.ToDouble(textBox_Max_P.Text);

                    // Current, voltage and power go to offsets 9–14, each as a high byte then a
                    // low byte.
                    temp = (byte)((int_I >> 8) & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_I & 0xff));
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_U >> 8) & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_U & 0xff));
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_P >> 8) & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_P & 0xff));
                    binWriter.Write(temp);
                    check_sum += temp;


                    // Offsets 15–21 hold, in order: the sense-direction flag, the output-off flag,
                    // then the indices for DIM gear, PWM rate, resistance gear, off value and on
                    // value.
                    if (checkBox_sense_direction.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    if (checkBox_output_off_enable.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }

                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_DIM_gear.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_PWM_rate.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_resistance_gear.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_off_value.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_on_value.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Offset 22 is a bitmask where bit n is set when time-control box n is
                    // checked. Boxes 0 and 2 checked give 1 + 4 = 5.
                    temp = 0;
                    if (checkBox_time_ctr0.Checked == true)
                    {
                        temp++;
                    }
                    if (checkBox_time_ctr1.Checked == true)
                    {
                        temp = (byte)(temp + 2);
                    }

                    if (checkBox_time_ctr2.Checked == true)
                    {
                        temp = (byte)(temp + 4);
                    }

                    if (checkBox_time_ctr3.Checked == true)
                    {
                        temp = (byte)(temp + 8);
                    }

                    if (checkBox_time_ctr4.Checked == true)
                    {
                        temp = (byte)(temp + 16);
                    }

                    if (checkBox_time_ctr5.Checked == true)
                    {
                        temp = (byte)(temp + 32);
                    }

                    if (checkBox_time_ctr6.Checked == true)
                    {
                        temp = (byte)(temp + 64);
                    }

                    if (checkBox_time_ctr7.Checked == true)
                    {
                        temp = (byte)(temp + 128);
                    }

                    binWriter.Write(temp);
                    check_sum += temp;

                    // The seven hour values go to offsets 23–29. The minutes follow at 30–36 and
                    // the P values at 37–43, so the data is grouped by field, not by time slot.
                    temp = (byte)numericUpDown_time_ctr_H1.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H2.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H3.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H4.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H5.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H6.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_H7.Value;
                    binWriter.Write(temp);
                    check_sum += temp;


                    // Minutes 1–7 come after all seven hours.
                    temp = (byte)numericUpDown_time_ctr_M1.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M2.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M3.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M4.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M5.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M6.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_M7.Value;
                    binWriter.Write(temp);
                    check_sum += temp;


                    // P values 1–7 close the time table at offset 43.
                    temp = (byte)numericUpDown_time_ctr_P1.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P2.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P3.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P4.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P5.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P6.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P7.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Offsets 44–49 hold, in order: the circulate flag, the compatible-dimming
                    // flag, three list indices, and the protection-enable flag.
                    if (checkBox_circulate.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    if (checkBox_compatible_signal_dimming.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_gradual_change.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_initial_grade.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)comboBox_retention_time.SelectedIndex;
                    binWriter.Write(temp);
                    check_sum += temp;

                    if (checkBox_enable_protection.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;


                    // Offset 50. A parsed value above 150 is replaced by 90 and shown in the box.
                    // Text that does not fit a byte throws into the outer catch, after the file
                    // already exists.
                    temp = Convert.ToByte(textBox_du.Text);
                    if (temp > 150)
                    {
                        temp = 90;
                        textBox_du.Text = Convert.ToString(temp);
                    }
                    binWriter.Write(temp);
                    check_sum += temp;


                    // Offset 51. A value above 150 is replaced by 120 and shown in the box.
                    temp = Convert.ToByte(textBox_off_output.Text);
                    if (temp > 150)
                    {
                        temp = 120;
                        textBox_off_output.Text = Convert.ToString(temp);
                    }
                    binWriter.Write(temp);
                    check_sum += temp;


                    // Offset 52. The box is read again here; the earlier check has already capped
                    // it at 100.
                    temp = Convert.ToByte(textBox_protect_output1.Text);
                    if (temp > 100)
                        temp = 10;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Offset 53. The limit is half of ed_U and the fallback is a tenth, so with
                    // ed_U at 200, any value above 100 is stored as 20. The box itself is left
                    // unchanged.
                    temp = Convert.ToByte(textBox_protect_V.Text);
                    if (temp > (byte)(ed_U / 2))
                        temp = (byte)(ed_U / 10);
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Offset 54. A value above 100 is stored as 10, and the box is left unchanged.
                    temp = Convert.ToByte(textBox_protect_output2.Text);
                    if (temp > 100)
                        temp = 10;
                    binWriter.Write(temp);

                    check_sum += temp;

                    // Offset 55 packs three flags: bit 0 for compensation, bit 1 for updating
                    // DVCC, bit 2 for enabling DVCC. All three checked give 7.
                    if (checkBox_enable_compensate.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    if (checkBox_update_DVCC.Checked == true)
                    {
                        temp = (byte)(temp + 2);
                    }
                    if (checkBox_enable_DVCC.Checked == true)
                    {
                        temp = (byte)(temp + 4);
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Runs before the IP and kH boxes are read. Any exception it raises falls into
                    // the outer catch and aborts the save.
                    check_GSBC_param(true);

                    // IP1–IP14 fill offsets 56–69 in order, and each box must hold 0–255.
                    temp = Convert.ToByte(textBox_IP1.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP2.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP3.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP4.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP5.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP6.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP7.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP8.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP9.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP10.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP11.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP12.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP13.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_IP14.Text);
                    binWriter.Write(temp);
                    check_sum += temp;


                    // kH1–kH14 fill offsets 70–83 under the same 0–255 rule.
                    temp = Convert.ToByte(textBox_kH1.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH2.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH3.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH4.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH5.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH6.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH7.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH8.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH9.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH10.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH11.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH12.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH13.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_kH14.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    // The off, on and min values were range-checked before the file was created,
                    // so they always fit here. They occupy offsets 84–86.
                    temp = Convert.ToByte(textBox_off_value.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_on_value.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = Convert.ToByte(textBox_min_value.Text);
                    binWriter.Write(temp);
                    check_sum += temp;

                    // S0 and P0 go to offsets 87–88.
                    temp = (byte)numericUpDown_time_ctr_S0.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)numericUpDown_time_ctr_P0.Value;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // The two unscaled 100-level currents go to offsets 89–92, high byte first.
                    // For example, 300 is written as 0x01 0x2C.
                    temp = (byte)((int_100_I >> 8) & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)(int_100_I & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)((int_max_100_I >> 8) & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    temp = (byte)(int_max_100_I & 0xff);
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Value_OTP is written unchanged at offset 93.
                    temp = Value_OTP;
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Offset 94 holds one bit per update option, from 0x01 for current settings up
                    // to 0x80 for dimming mode. Current settings plus OTP gives 0x09.
                    temp = 0;
                    if (checkBox_update_current_settings.Checked == true)
                    {
                        temp |= 0x01;
                    }
                    if (checkBox_update_min_current.Checked == true)
                    {
                        temp |= 0x02;
                    }
                    if (checkBox_update_cut_off_settings.Checked == true)
                    {
                        temp |= 0x04;
                    }
                    if (checkBox_update_OTP_value.Checked == true)
                    {
                        temp |= 0x08;
                    }
                    if (checkBox_update_dimming_vol.Checked == true)
                    {
                        temp |= 0x10;
                    }
                    if (checkBox_update_xx_compensate.Checked == true)
                    {
                        temp |= 0x20;
                    }
                    if (checkBox_update_up_pull.Checked == true)
                    {
                        temp |= 0x40;
                    }
                    if (checkBox_update_dimming_mode.Checked == true)
                    {
                        temp |= 0x80;
                    }

                    binWriter.Write(temp);
                    check_sum += temp;

                    // FindStringExact gives the position of the item matching the box text
                    // exactly, or -1. After the byte cast and the three-bit mask, -1 becomes 255
                    // and then 7.
                    temp = (byte)(comboBox_dimming_vol.FindStringExact(comboBox_dimming_vol.Text)); //bit0 bit1 bit2
                    temp &= 0x07;
                    // Bits 3–7 of offset 95 add five more flags on top of the three-bit index.
                    // Index 2 with the up-pull box checked gives 2 + 32 = 34.
                    if (checkBox_enable_xx_compensate.Checked == true)
                    {
                        temp = (byte)(temp + 8);
                    }

                    if (checkBox_enable_opposite.Checked == true)
                    {
                        temp = (byte)(temp + 16);
                    }

                    if (checkBox_enable_up_pull.Checked == true)
                    {
                        temp = (byte)(temp + 32);
                    }

                    if (checkBox_update_time_dimming.Checked == true)
                    {
                        temp = (byte)(temp + 64);
                    }
                    if (checkBox_set_compensate.Checked == true)
                    {
                        temp = (byte)(temp + 128);
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    // This seven-byte block is present only when bAdaptEnable is set. It moves
                    // every later byte, so the lock flag lands at offset 96 without the block and
                    // at 103 with it.
                    if (bAdaptEnable)
                    {
                        temp = (byte)numericUpDown1_adaptRefDay.Value;
                        binWriter.Write(temp);
                        check_sum += temp;

                        if (checkBox_enable__middnight.Checked == true)
                        {
                            temp = 1;
                        }
                        else
                        {
                            temp = 0;
                        }
                        binWriter.Write(temp);
                        check_sum += temp;

                        temp = (byte)numericUpDown_refDay2.Value;
                        binWriter.Write(temp);
                        check_sum += temp;

                        // The midnight and start times come from form fields, not from controls,
                        // and each is written as one byte.
                        temp = MiddHour;
                        binWriter.Write(temp);
                        check_sum += temp;
                        temp = MiddMinu;
                        binWriter.Write(temp);
                        check_sum += temp;
                        temp = StartHour;
                        binWriter.Write(temp);
                        check_sum += temp;
                        temp = StartMinu;
                        binWriter.Write(temp);
                        check_sum += temp;

                    }

                    // The lock flag comes right after the optional adapt block.
                    if (checkBox_LockDriver.Checked == true)
                    {
                        temp = 1;
                    }
                    else
                    {
                        temp = 0;
                    }
                    binWriter.Write(temp);
                    check_sum += temp;

                    // Two more bytes, the time index and the output value, are written only when
                    // Check_jobs accepts mask 0x1 for Jobs.
                    if (Check_jobs(Jobs, 0x1))                                   //软启动 时间
                    {
                        //软启动 时间 框
                        temp = Convert.ToByte(cb_time.SelectedIndex);
                        binWriter.Write(temp);
                        check_sum += temp;

                        //软启动  输出 框
                        temp = Convert.ToByte(tb_softstartOut.Text);
                        binWriter.Write(temp);
                        check_sum += temp;
                    }

                    // The checksum is the last byte and is not counted in itself. A file with
                    // neither optional block is 98 bytes long; the adapt block adds 7 bytes and
                    // the job block adds 2.
                    binWriter.Write(check_sum);

                    // Reached only when every conversion and write above has succeeded.
                    succeed = 1;
                }
                catch (Exception ee)
                {
                    // Any conversion or write failure in the sequence ends here, and the method
                    // will return false.
                    MessageBox.Show(ee.Message);
                    succeed = 0;
                }
                // The writer and stream are closed on both the success and failure paths, which
                // releases the file.
                binWriter.Close();
                aFile.Close();
                if (succeed == 1)
                {
                    return true;
                }
                else
                {
                    return (false);
                }
            }
        }

        private void saveFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            // Raised when the user confirms a name. The path is kept in the str_buf field and
            // shown in the form before the save is attempted.
            str_buf = saveFileDialog1.FileName;
            textBox_file.Text = str_buf;
            if (Saveparam(str_buf))
            {
                // Only a successful save sets flag_save_ok and turns the status green. On failure
                // both are left unchanged, and because e.Cancel is never set, the dialog closes
                // either way.
                flag_save_ok = 1;
                if (flag_language == 0)
                {
                    label_connect_status.Text = "Save Success";
                }
                else
                {
                    label_connect_status.Text = "保存配置成功";
                }
                label_connect_status.ForeColor = System.Drawing.Color.Green;
            }
        }

        private void button_save_configure_Click(object sender, EventArgs e)
        {
            // Limits the dialog to .bin files and suggests the selected model text as the file
            // name. The result of ShowDialog is not checked, because the actual save runs in the
            // FileOk handler.
            saveFileDialog1.Filter = "BIN file(*.bin)|*.bin";
            saveFileDialog1.FileName = comboBox_model.Text;
            saveFileDialog1.ShowDialog();
        }
    }
}
