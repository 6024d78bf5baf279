/*
 * Validates a 14-point compensation curve entered in text boxes, plots it, and keeps the timed
 * dimming step controls consistent with one another. check_GSBC_param and check_GSBC_param2 parse
 * the IP and kH boxes into the shared byte_IP and byte_KH arrays, correct out-of-range entries and
 * can write the corrected values back. paint_GSBC_curve then plots those arrays, so a check
 * routine must fill them first. The step handlers keep checked steps contiguous from step 1 upward
 * and repaint tabPage2_2. The hour and minute spinner handlers go through check_timer_dim_param to
 * adjust the minute step size and cap the time.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Printing;
using System.Media;  //导入多媒体支持

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Parses the 14 IP and 14 kH boxes into byte_IP[1..14] and byte_KH[1..14] and reads the
        /// maximum and set current into ed_I and sj_I. It then caps every entry at 100 and forces
        /// kH to be non-decreasing. It returns false if any box failed to parse or any entry was
        /// corrected. A failed current parse restores defaults but does not change the result.
        /// </summary>
        public bool check_GSBC_param(bool flag_change_GSBC)
        {
            bool ret = true;
            byte i;

            // Index 0 is a zero anchor, so the non-decreasing check at i = 1 compares against 0.
            // kH1 therefore only needs to be at least 0.
            byte_IP[0] = 0;
            byte_KH[0] = 0;

            ret = true;

            try
            {
                // Convert.ToByte throws on non-numeric text or a value above 255. The boxes parsed
                // before the failing one are already stored, and the later entries keep the values
                // from the previous call.
                byte_IP[1] = Convert.ToByte(textBox_IP1.Text);
                byte_IP[2] = Convert.ToByte(textBox_IP2.Text);
                byte_IP[3] = Convert.ToByte(textBox_IP3.Text);
                byte_IP[4] = Convert.ToByte(textBox_IP4.Text);
                byte_IP[5] = Convert.ToByte(textBox_IP5.Text);
                byte_IP[6] = Convert.ToByte(textBox_IP6.Text);
                byte_IP[7] = Convert.ToByte(textBox_IP7.Text);
                byte_IP[8] = Convert.ToByte(textBox_IP8.Text);
                byte_IP[9] = Convert.ToByte(textBox_IP9.Text);
                byte_IP[10] = Convert.ToByte(textBox_IP10.Text);
                byte_IP[11] = Convert.ToByte(textBox_IP11.Text);
                byte_IP[12] = Convert.ToByte(textBox_IP12.Text);
                byte_IP[13] = Convert.ToByte(textBox_IP13.Text);
                byte_IP[14] = Convert.ToByte(textBox_IP14.Text);
                byte_KH[1] = Convert.ToByte(textBox_kH1.Text);
                byte_KH[2] = Convert.ToByte(textBox_kH2.Text);
                byte_KH[3] = Convert.ToByte(textBox_kH3.Text);
                byte_KH[4] = Convert.ToByte(textBox_kH4.Text);
                byte_KH[5] = Convert.ToByte(textBox_kH5.Text);
                byte_KH[6] = Convert.ToByte(textBox_kH6.Text);
                byte_KH[7] = Convert.ToByte(textBox_kH7.Text);
                byte_KH[8] = Convert.ToByte(textBox_kH8.Text);
                byte_KH[9] = Convert.ToByte(textBox_kH9.Text);
                byte_KH[10] = Convert.ToByte(textBox_kH10.Text);
                byte_KH[11] = Convert.ToByte(textBox_kH11.Text);
                byte_KH[12] = Convert.ToByte(textBox_kH12.Text);
                byte_KH[13] = Convert.ToByte(textBox_kH13.Text);
                byte_KH[14] = Convert.ToByte(textBox_kH14.Text);
            }
            catch (Exception)
            {
                ret = false;
                // A parse failure forces write-back so the boxes show the values actually held in
                // the arrays. The parameter is passed by value, so the caller's variable is not
                // changed.
                flag_change_GSBC = true;
            }

            try
            {
                // Both values are parsed as double and narrowed to float. If the set current
                // exceeds the maximum, it is capped, and the maximum's box text is copied into the
                // set box. For example, a maximum of 350 and a set value of 400 leave both at 350.
                ed_I = (float)Convert.ToDouble(textBox_Max100_I.Text);
                sj_I = (float)Convert.ToDouble(textBox_Set100_I.Text);
                if (sj_I > ed_I)
                {
                    sj_I = ed_I;
                    textBox_Set100_I.Text = textBox_Max100_I.Text;
                }
            }
            catch (Exception ex)
            {
                // On a parse failure, both boxes and both fields are reset from max_I_buf and
                // def_I_buf for the selected series and model, and the exception message is shown.
                // The modulo reduces the indices to at most 9 and 65534.
                textBox_Max100_I.Text = Convert.ToString(max_I_buf[selected_series%10,selected_model% 65535]);
                textBox_Set100_I.Text = Convert.ToString(def_I_buf[selected_series%10,selected_model% 65535]);

                ed_I = max_I_buf[selected_series % 10, selected_model % 65535];
                sj_I = def_I_buf[selected_series % 10, selected_model % 65535];
                MessageBox.Show(ex.Message);
            }

            // Each kH entry is first capped at 100 and then raised to the already-corrected
            // previous entry, so one fix can spread forward. For example, kH 30, 20, 10 becomes
            // 30, 30, 30, and kH 150, 90 becomes 100, 100.
            for (i = 1; i <= 14; i++)
            {
                if (byte_IP[i] > 100)
                {
                    byte_IP[i] = 100;
                    ret = false;
                }

                if (byte_KH[i] > 100)
                {
                    byte_KH[i] = 100;
                    ret = false;
                }

                if (byte_KH[i] < byte_KH[i - 1])
                {
                    byte_KH[i] = byte_KH[i - 1];
                    ret = false;
                }
            }


            // Writes all 28 corrected values back to their boxes. This happens when the caller
            // asks for it or when parsing failed.
            if (flag_change_GSBC)
            {
                textBox_IP1.Text = Convert.ToString(byte_IP[1]);
                textBox_IP2.Text = Convert.ToString(byte_IP[2]);
                textBox_IP3.Text = Convert.ToString(byte_IP[3]);
                textBox_IP4.Text = Convert.ToString(byte_IP[4]);
                textBox_IP5.Text = Convert.ToString(byte_IP[5]);
                textBox_IP6.Text = Convert.ToString(byte_IP[6]);
                textBox_IP7.Text = Convert.ToString(byte_IP[7]);
                textBox_IP8.Text = Convert.ToString(byte_IP[8]);
                textBox_IP9.Text = Convert.ToString(byte_IP[9]);
                textBox_IP10.Text = Convert.ToString(byte_IP[10]);
                textBox_IP11.Text = Convert.ToString(byte_IP[11]);
                textBox_IP12.Text = Convert.ToString(byte_IP[12]);
                textBox_IP13.Text = Convert.ToString(byte_IP[13]);
                textBox_IP14.Text = Convert.ToString(byte_IP[14]);
                textBox_kH1.Text = Convert.ToString(byte_KH[1]);
                textBox_kH2.Text = Convert.ToString(byte_KH[2]);
                textBox_kH3.Text = Convert.ToString(byte_KH[3]);
                textBox_kH4.Text = Convert.ToString(byte_KH[4]);
                textBox_kH5.Text = Convert.ToString(byte_KH[5]);
                textBox_kH6.Text = Convert.ToString(byte_KH[6]);
                textBox_kH7.Text = Convert.ToString(byte_KH[7]);
                textBox_kH8.Text = Convert.ToString(byte_KH[8]);
                textBox_kH9.Text = Convert.ToString(byte_KH[9]);
                textBox_kH10.Text = Convert.ToString(byte_KH[10]);
                textBox_kH11.Text = Convert.ToString(byte_KH[11]);
                textBox_kH12.Text = Convert.ToString(byte_KH[12]);
                textBox_kH13.Text = Convert.ToString(byte_KH[13]);
                textBox_kH14.Text = Convert.ToString(byte_KH[14]);
            }

            return ret;
        }
        /// <summary>
        /// Same parse and clamp as check_GSBC_param, but without reading the current boxes, and
        /// with a lower limit on IP. An IP entry below 70 is replaced with 80, not with 70, so 65
        /// becomes 80, while 70 to 100 stay unchanged.
        /// </summary>
        public bool check_GSBC_param2(bool flag_change_GSBC)
        {
            bool ret = true;
            byte i;

            byte_IP[0] = 0;
            byte_KH[0] = 0;

            ret = true;

            // As in check_GSBC_param, a bad box stops parsing there, and later entries keep their
            // previous array values.
            try
            {
                byte_IP[1] = Convert.ToByte(textBox_IP1.Text);
                byte_IP[2] = Convert.ToByte(textBox_IP2.Text);
                byte_IP[3] = Convert.ToByte(textBox_IP3.Text);
                byte_IP[4] = Convert.ToByte(textBox_IP4.Text);
                byte_IP[5] = Convert.ToByte(textBox_IP5.Text);
                byte_IP[6] = Convert.ToByte(textBox_IP6.Text);
                byte_IP[7] = Convert.ToByte(textBox_IP7.Text);
                byte_IP[8] = Convert.ToByte(textBox_IP8.Text);
                byte_IP[9] = Convert.ToByte(textBox_IP9.Text);
                byte_IP[10] = Convert.ToByte(textBox_IP10.Text);
                byte_IP[11] = Convert.ToByte(textBox_IP11.Text);
                byte_IP[12] = Convert.ToByte(textBox_IP12.Text);
                byte_IP[13] = Convert.ToByte(textBox_IP13.Text);
                byte_IP[14] = Convert.ToByte(textBox_IP14.Text);
                byte_KH[1] = Convert.ToByte(textBox_kH1.Text);
                byte_KH[2] = Convert.ToByte(textBox_kH2.Text);
                byte_KH[3] = Convert.ToByte(textBox_kH3.Text);
                byte_KH[4] = Convert.ToByte(textBox_kH4.Text);
                byte_KH[5] = Convert.ToByte(textBox_kH5.Text);
                byte_KH[6] = Convert.ToByte(textBox_kH6.Text);
                byte_KH[7] = Convert.ToByte(textBox_kH7.Text);
                byte_KH[8] = Convert.ToByte(textBox_kH8.Text);
                byte_KH[9] = Convert.ToByte(textBox_kH9.Text);
                byte_KH[10] = Convert.ToByte(textBox_kH10.Text);
                byte_KH[11] = Convert.ToByte(textBox_kH11.Text);
                byte_KH[12] = Convert.ToByte(textBox_kH12.Text);
                byte_KH[13] = Convert.ToByte(textBox_kH13.Text);
                byte_KH[14] = Convert.ToByte(textBox_kH14.Text);
            }
            catch (Exception)
            {
                ret = false;
                // Forces write-back after a parse failure. Only the local copy of the parameter
                // changes.
                flag_change_GSBC = true;
            }

            // For each point, IP is capped at 100 before the floor check. kH is capped at 100 and
            // then forced to be at least the previous, already-corrected entry.
            for (i = 1; i <= 14; i++)
            {
                if (byte_IP[i] > 100)
                {
                    byte_IP[i] = 100;
                    ret = false;
                }

                // The floor test runs after the cap, so a value above 100 ends at 100 and never
                // meets the floor.
                if (byte_IP[i] < 70)
                {
                    byte_IP[i] = 80;
                    ret = false;
                }

                if (byte_KH[i] > 100)
                {
                    byte_KH[i] = 100;
                    ret = false;
                }

                if (byte_KH[i] < byte_KH[i - 1])
                {
                    byte_KH[i] = byte_KH[i - 1];
                    ret = false;
                }
            }

            // Writes all 28 corrected values back to their boxes when asked or after a parse
            // failure.
            if (flag_change_GSBC)
            {
                textBox_IP1.Text = Convert.ToString(byte_IP[1]);
                textBox_IP2.Text = Convert.ToString(byte_IP[2]);
                textBox_IP3.Text = Convert.ToString(byte_IP[3]);
                textBox_IP4.Text = Convert.ToString(byte_IP[4]);
                textBox_IP5.Text = Convert.ToString(byte_IP[5]);
                textBox_IP6.Text = Convert.ToString(byte_IP[6]);
                textBox_IP7.Text = Convert.ToString(byte_IP[7]);
                textBox_IP8.Text = Convert.ToString(byte_IP[8]);
                textBox_IP9.Text = Convert.ToString(byte_IP[9]);
                textBox_IP10.Text = Convert.ToString(byte_IP[10]);
                textBox_IP11.Text = Convert.ToString(byte_IP[11]);
                textBox_IP12.Text = Convert.ToString(byte_IP[12]);
                textBox_IP13.Text = Convert.ToString(byte_IP[13]);
                textBox_IP14.Text = Convert.ToString(byte_IP[14]);
                textBox_kH1.Text = Convert.ToString(byte_KH[1]);
                textBox_kH2.Text = Convert.ToString(byte_KH[2]);
                textBox_kH3.Text = Convert.ToString(byte_KH[3]);
                textBox_kH4.Text = Convert.ToString(byte_KH[4]);
                textBox_kH5.Text = Convert.ToString(byte_KH[5]);
                textBox_kH6.Text = Convert.ToString(byte_KH[6]);
                textBox_kH7.Text = Convert.ToString(byte_KH[7]);
                textBox_kH8.Text = Convert.ToString(byte_KH[8]);
                textBox_kH9.Text = Convert.ToString(byte_KH[9]);
                textBox_kH10.Text = Convert.ToString(byte_KH[10]);
                textBox_kH11.Text = Convert.ToString(byte_KH[11]);
                textBox_kH12.Text = Convert.ToString(byte_KH[12]);
                textBox_kH13.Text = Convert.ToString(byte_KH[13]);
                textBox_kH14.Text = Convert.ToString(byte_KH[14]);
            }

            return ret;
        }
        /// <summary>
        /// Redraws chart_GSBC from byte_IP and byte_KH, with kH on the X axis and IP on the Y axis.
        /// It does not parse any boxes, so the arrays must already hold checked values.
        /// </summary>
        public void paint_GSBC_curve()
        {
            byte i ;

            // Applies the same IP floor as check_GSBC_param2, replacing values below 70 with 80.
            // This changes only the arrays; the text boxes keep their old values.
            for (i = 1; i <= 14; i++)
            {
                if (byte_IP[i] < 70)
                {
                    byte_IP[i] = 80;
                }
            }

            this.chart_GSBC.ChartAreas[0].AxisX.LabelStyle.ForeColor = System.Drawing.Color.DimGray;
            this.chart_GSBC.ChartAreas[0].AxisX.LabelStyle.IsEndLabelVisible = true;
            this.chart_GSBC.Series[0].BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            // The series colour depends on bOsramver first and then bACUITY, with DodgerBlue when
            // neither flag is set.
            if (bOsramver) this.chart_GSBC.Series[0].Color = Color.FromArgb(255, 128, 0);
            else
            {
                if (bACUITY) this.chart_GSBC.Series[0].Color = Color.FromArgb(6, 152, 214);
                else this.chart_GSBC.Series[0].Color = Color.DodgerBlue;
            }
            // Clears the old points so that repeated calls redraw the curve instead of adding to
            // it.
            this.chart_GSBC.Series[0].Points.Clear();

            this.chart_GSBC.ChartAreas[0].AxisX.LineColor = Color.CadetBlue;
            this.chart_GSBC.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.CadetBlue;
            this.chart_GSBC.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;
            this.chart_GSBC.ChartAreas[0].AxisY.LineColor = Color.CadetBlue;
            this.chart_GSBC.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.CadetBlue;
            this.chart_GSBC.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.DashDot;

            // A leading point at X = 0 with the first IP level makes the curve start at the Y axis
            // even when kH1 is above 0.
            this.chart_GSBC.Series[0].Points.AddXY(0, byte_IP[1]);

            // Adds the 14 (kH, IP) pairs in order. Because the check routines keep kH
            // non-decreasing, the X values never step backward, though equal kH values give
            // vertical steps.
            for (i = 1; i <= 14; i++)
            {
                this.chart_GSBC.Series[0].Points.AddXY(byte_KH[i], byte_IP[i]) ;
            }
            // A trailing point 2 units past the last kH extends the final IP level to the right.
            // For example, kH14 = 100 puts it at X = 102. The addition is done in int, so it
            // cannot wrap around as a byte would.
            this.chart_GSBC.Series[0].Points.AddXY((byte_KH[14] + 2),byte_IP[14]);
        }
        #region ----GSBC  按钮和事件
        /// <summary>
        /// Re-validates the curve entries with write-back forced, so corrected values appear in the
        /// boxes, and then invalidates panel_compensate so it repaints. The check's return value is
        /// ignored here.
        /// </summary>
        private void button_formation_curve_Click(object sender, System.EventArgs e)
        {
            check_GSBC_param(true);
            panel_compensate.Refresh();
        }
        #endregion
        //检查可控硅开通的定时转储的参数设定是否合理
        public void check_timer_dim_param(byte step_num)
        {
            // The same rule applies for each step n from 1 to 7, and any other value does nothing.
            // If the hour is above 0, the minute spinner moves in steps of 10, otherwise in steps
            // of 1. Increment changes only the arrow step and does not round an existing minute
            // value.
            if(step_num ==1)
            {
                if (numericUpDown_time_ctr_H1.Value > 0)
                {
                    numericUpDown_time_ctr_M1.Increment = 10;
                    // From 20 hours up, the minutes are forced to 0, which caps a step at 20:00.
                    // Setting Value raises the minute ValueChanged handler, which calls this
                    // method again. The != 0 test keeps that second pass from setting the value
                    // again.
                    if (numericUpDown_time_ctr_H1.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M1.Value != 0) numericUpDown_time_ctr_M1.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M1.Increment = 1;
                }
            }
            else if(step_num ==2)
            {
                if (numericUpDown_time_ctr_H2.Value > 0)
                {
                    numericUpDown_time_ctr_M2.Increment = 10;
                    if (numericUpDown_time_ctr_H2.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M2.Value != 0) numericUpDown_time_ctr_M2.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M2.Increment = 1;
                }
            }
            else if(step_num ==3)
            {
                if (numericUpDown_time_ctr_H3.Value > 0)
                {
                    numericUpDown_time_ctr_M3.Increment = 10;
                    if (numericUpDown_time_ctr_H3.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M3.Value != 0) numericUpDown_time_ctr_M3.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M3.Increment = 1;
                }
            }
            else if(step_num ==4)
            {
                if (numericUpDown_time_ctr_H4.Value > 0)
                {
                    numericUpDown_time_ctr_M4.Increment = 10;
                    if (numericUpDown_time_ctr_H4.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M4.Value != 0) numericUpDown_time_ctr_M4.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M4.Increment = 1;
                }
            }
            else if(step_num ==5)
            {
                if (numericUpDown_time_ctr_H5.Value > 0)
                {
                    numericUpDown_time_ctr_M5.Increment = 10;
                    if (numericUpDown_time_ctr_H5.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M5.Value != 0) numericUpDown_time_ctr_M5.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M5.Increment = 1;
                }
            }
            else if(step_num ==6)
            {
                if (numericUpDown_time_ctr_H6.Value > 0)
                {
                    numericUpDown_time_ctr_M6.Increment = 10;
                    if (numericUpDown_time_ctr_H6.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M6.Value != 0) numericUpDown_time_ctr_M6.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M6.Increment = 1;
                }
            }
            else if(step_num ==7)
            {
                if (numericUpDown_time_ctr_H7.Value > 0)
                {
                    numericUpDown_time_ctr_M7.Increment = 10;
                    if (numericUpDown_time_ctr_H7.Value >= 20)
                    {
                        if (numericUpDown_time_ctr_M7.Value != 0) numericUpDown_time_ctr_M7.Value = 0;
                    }
                }
                else
                {
                    numericUpDown_time_ctr_M7.Increment = 1;
                }
            }
        }
        #region --设计人员姓名--
        /// <summary>
        /// Advances flag_name through a click sequence: 0 goes to 1, 2 goes to 3, and 4 toggles
        /// Label_name1 between empty and a fixed text and returns to 0. At 1 or 3 a click changes
        /// nothing but the counter. Every click resets time1_name_count to 0.
        /// </summary>
        private void pictureBox3_Click(object sender, System.EventArgs e)
        {
            if (this.flag_name == 0)
            {
                this.flag_name = 1;
            }
            else if (this.flag_name == 2)
            {
                this.flag_name = 3;
            }
            else if (this.flag_name == 4)
            {
                if (this.Label_name1.Text == "")
                {
                    this.Label_name1.Text = "Chen Hua，10000000000";
                }
                else
                {
                    this.Label_name1.Text = "";
                }
                this.flag_name = 0;
            }
            this.time1_name_count = 0;
        }
        #endregion
        /// <summary>
        /// When step 0 is enabled while its power spinner is at or below P_min_value, the power is
        /// raised to 100. Unchecking changes nothing but the repaint.
        /// </summary>
        private void checkBox_time_ctr0_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr0.Checked)
            {
                if (numericUpDown_time_ctr_P0.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P0.Value = 100;
                }
            }
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Any change to the step 0 value redraws the tab.
        /// </summary>
        private void numericUpDown_time_ctr_S0_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P0_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }
        
        private void numericUpDown_time_ctr_M1_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Re-checks step 1 when all seven step boxes are cleared, so at least one step stays
        /// enabled. Checking it raises checkBox_time_ctr1_CheckedChanged.
        /// </summary>
        public void chech_time_ctr_nocheck()
        {
            if (checkBox_time_ctr1.Checked == false &&
                checkBox_time_ctr2.Checked == false && checkBox_time_ctr3.Checked == false &&
                checkBox_time_ctr4.Checked == false && checkBox_time_ctr5.Checked == false &&
                checkBox_time_ctr6.Checked == false && checkBox_time_ctr7.Checked == false)
            {
                checkBox_time_ctr1.Checked = true;
            }
        }

        /// <summary>
        /// Step 1 cannot be turned off. Unchecking it sets it back to checked, which raises this
        /// handler again on the checked path. Checking it raises its power to 100 if that power is
        /// at or below P_min_value.
        /// </summary>
        private void checkBox_time_ctr1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr1.Checked)
            {
                if (numericUpDown_time_ctr_P1.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P1.Value = 100;
                }
            }
            else
            {
                checkBox_time_ctr1.Checked = true;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P1_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Unchecking step 2 clears steps 3 to 7. Each cleared box raises its own handler, which
        /// clears the boxes above it again, so the cascade settles with only step 1 left on.
        /// Checking step 2 raises its power to 100 if that power is at or below P_min_value.
        /// </summary>
        private void checkBox_time_ctr2_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr2.Checked)
            {
                if (numericUpDown_time_ctr_P2.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P2.Value = 100;
                }
            }
            else
            {
                checkBox_time_ctr3.Checked = false;
                checkBox_time_ctr4.Checked = false;
                checkBox_time_ctr5.Checked = false;
                checkBox_time_ctr6.Checked = false;
                checkBox_time_ctr7.Checked = false;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Checking step 3 also checks step 2, and unchecking it clears steps 4 to 7. For example,
        /// with steps 1 to 5 on, unchecking 3 leaves only steps 1 and 2.
        /// </summary>
        private void checkBox_time_ctr3_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr3.Checked)
            {
                if (numericUpDown_time_ctr_P3.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P3.Value = 100;
                }
                checkBox_time_ctr2.Checked = true;
            }
            else
            {
                checkBox_time_ctr4.Checked = false;
                checkBox_time_ctr5.Checked = false;
                checkBox_time_ctr6.Checked = false;
                checkBox_time_ctr7.Checked = false;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Checking step 4 checks steps 2 and 3, and unchecking it clears steps 5 to 7. This keeps
        /// the enabled steps contiguous.
        /// </summary>
        private void checkBox_time_ctr4_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr4.Checked)
            {
                if (numericUpDown_time_ctr_P4.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P4.Value = 100;
                }
                checkBox_time_ctr2.Checked = true;
                checkBox_time_ctr3.Checked = true;
            }
            else
            {
                checkBox_time_ctr5.Checked = false;
                checkBox_time_ctr6.Checked = false;
                checkBox_time_ctr7.Checked = false;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Checking step 5 checks steps 2 to 4, and unchecking it clears steps 6 and 7.
        /// </summary>
        private void checkBox_time_ctr5_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr5.Checked)
            {
                if (numericUpDown_time_ctr_P5.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P5.Value = 100;
                }
                checkBox_time_ctr2.Checked = true;
                checkBox_time_ctr3.Checked = true;
                checkBox_time_ctr4.Checked = true;
            }
            else
            {
                checkBox_time_ctr6.Checked = false;
                checkBox_time_ctr7.Checked = false;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Checking step 6 checks steps 2 to 5, and unchecking it clears step 7.
        /// </summary>
        private void checkBox_time_ctr6_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr6.Checked)
            {
                if (numericUpDown_time_ctr_P6.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P6.Value = 100;
                }
                checkBox_time_ctr2.Checked = true;
                checkBox_time_ctr3.Checked = true;
                checkBox_time_ctr4.Checked = true;
                checkBox_time_ctr5.Checked = true;
            }
            else
            {
                checkBox_time_ctr7.Checked = false;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Checking step 7 checks steps 2 to 6. There is no higher step, so unchecking it only runs
        /// the at-least-one check and the repaint. Any low power on the newly checked lower steps
        /// is raised to 100 by their own handlers.
        /// </summary>
        private void checkBox_time_ctr7_CheckedChanged(object sender, System.EventArgs e)
        {
            if (checkBox_time_ctr7.Checked)
            {
                if (numericUpDown_time_ctr_P7.Value <= P_min_value)
                {
                    this.numericUpDown_time_ctr_P7.Value = 100;
                }
                checkBox_time_ctr2.Checked = true;
                checkBox_time_ctr3.Checked = true;
                checkBox_time_ctr4.Checked = true;
                checkBox_time_ctr5.Checked = true;
                checkBox_time_ctr6.Checked = true;
            }
            chech_time_ctr_nocheck();
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// The power spinners for steps 2 to 7 only trigger a repaint of the tab.
        /// </summary>
        private void numericUpDown_time_ctr_P2_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P3_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P4_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P5_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P6_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_P7_ValueChanged(object sender, System.EventArgs e)
        {
            this.tabPage2_2.Refresh();
        }

        /// <summary>
        /// Each hour and minute spinner for steps 1 to 7 re-applies the increment and 20-hour rule
        /// for its own step before repainting the tab.
        /// </summary>
        private void numericUpDown_time_ctr_H1_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(1);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M1_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(1);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H2_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(2);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M2_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(2);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H3_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(3);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M3_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(3);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H4_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(4);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M4_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(4);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H5_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(5);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M5_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(5);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H6_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(6);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M6_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(6);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_H7_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(7);
            this.tabPage2_2.Refresh();
        }

        private void numericUpDown_time_ctr_M7_ValueChanged(object sender, System.EventArgs e)
        {
            check_timer_dim_param(7);
            this.tabPage2_2.Refresh();
        }
    }
}
