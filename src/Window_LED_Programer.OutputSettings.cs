/*
 * Event handlers for the LED driver programming form's output settings: they check and normalise
 * the values typed into text boxes and spinners, such as currents, minimum, cut-off and turn-on
 * percentages, OTP temperature and adaptive step durations. When a value is invalid, the handler
 * falls back to a default from the per-series, per-model tables or to a fixed number. Edits to the
 * compensation fields only set flag_GSBC_change. panel2_MouseDown checks that flag and validates
 * the whole set with check_GSBC_param. paint_tabPage1_curve turns the rated and set values into
 * the operating-window series of chart_UI. The read button sends one fixed frame over serialPort1
 * and records the expected reply in shared receive-state fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : Form
    {
		/// <summary>
		/// Does work only when the box becomes checked; unchecking leaves every setting as it is.
		/// It switches the dimming mode to timer, then rescales the enabled time steps 1 to 7 so
		/// that their total matches the default hours. Each step keeps its share of the old total.
		/// </summary>
		private void checkBox_Enable_Adaptive_duration_CheckedChanged(object sender, EventArgs e)
        {
            // time_ctr_num is indexed 1 to 7 to match the control numbering, so slot 0 stays
            // unused. Every value is held as a ushort of minutes, and each cast wraps silently
            // above 65535.
            ushort time_ctr_ALL = 0, step, default_min;
            ushort[] time_ctr_num = new ushort[8];
            if (checkBox_Enable_Adaptive_duration.Checked)
            {
                // The three dimming modes are set here, before any scaling, so adaptive duration
                // always runs in timer mode; these assignments can raise those boxes' own
                // CheckedChanged handlers.
                checkBox_Dim_line.Checked = false;
                checkBox_Dim_timer.Checked = true;
                checkBox_compatible_signal_dimming.Checked = false;
                if (checkBox_time_ctr1.Checked)
                {
                    // Converts the step to minutes, for example 2 h and 30 min becomes 150, and
                    // adds it to the running total.
                    time_ctr_num[1] = (ushort)(numericUpDown_time_ctr_H1.Value * 60 + numericUpDown_time_ctr_M1.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[1]);
                }
                else
                {
                    // A disabled step counts as 0 minutes, so it contributes nothing to the total.
                    // It scales to 0 and its spinners are rewritten as 0 h 0 min.
                    time_ctr_num[1] = 0;
                }
                
                if (checkBox_time_ctr2.Checked)
                {
                    time_ctr_num[2] = (ushort)(numericUpDown_time_ctr_H2.Value * 60 + numericUpDown_time_ctr_M2.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[2]);
                }
                else
                {
                    time_ctr_num[2] = 0;
                }
                
                if (checkBox_time_ctr3.Checked)
                {
                    time_ctr_num[3] = (ushort)(numericUpDown_time_ctr_H3.Value * 60 + numericUpDown_time_ctr_M3.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[3]);
                }
                else
                {
                    time_ctr_num[3] = 0;
                }
                
                if (checkBox_time_ctr4.Checked)
                {
                    time_ctr_num[4] = (ushort)(numericUpDown_time_ctr_H4.Value * 60 + numericUpDown_time_ctr_M4.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[4]);
                }
                else
                {
                    time_ctr_num[4] = 0;
                }
                
                if (checkBox_time_ctr5.Checked)
                {
                    time_ctr_num[5] = (ushort)(numericUpDown_time_ctr_H5.Value * 60 + numericUpDown_time_ctr_M5.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[5]);
                }
                else
                {
                    time_ctr_num[5] = 0;
                }
                
                if (checkBox_time_ctr6.Checked)
                {
                    time_ctr_num[6] = (ushort)(numericUpDown_time_ctr_H6.Value * 60 + numericUpDown_time_ctr_M6.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[6]);
                }
                else
                {
                    time_ctr_num[6] = 0;
                }
                
                if (checkBox_time_ctr7.Checked)
                {
                    time_ctr_num[7] = (ushort)(numericUpDown_time_ctr_H7.Value * 60 + numericUpDown_time_ctr_M7.Value);
                    time_ctr_ALL = (ushort)(time_ctr_ALL + time_ctr_num[7]);
                }
                else
                {
                    time_ctr_num[7] = 0;
                }
                
                // Only the whole-hour spinner is used for the target, so a default of 8 gives 480
                // minutes.
                default_min = (ushort)(numericUpDown_defualt_H.Value*60);
                // Each step's share is time_ctr_num[step] divided by time_ctr_ALL, applied to
                // default_min.
                for (step = 1; step <= 7; step++)
                {
                    // Float division keeps the ratio from truncating to 0. The cast then truncates
                    // to whole minutes, so the scaled steps can total slightly less than default_min.
                    // Example: steps of 100 and 200 with an 8 h default (480) become 160 and 320;
                    // a step of 100 out of 700 becomes 68.
                    time_ctr_num[step] = (ushort)((float)time_ctr_num[step]/time_ctr_ALL*default_min);
                }
                
                // Splits each scaled value back into hours and leftover minutes, so 160 becomes 2
                // h and 40 min; setting Value raises each spinner's ValueChanged.
                numericUpDown_time_ctr_H1.Value = time_ctr_num[1]/60;
                numericUpDown_time_ctr_M1.Value = time_ctr_num[1]%60;
                numericUpDown_time_ctr_H2.Value = time_ctr_num[2] / 60;
                numericUpDown_time_ctr_M2.Value = time_ctr_num[2] % 60;
                numericUpDown_time_ctr_H3.Value = time_ctr_num[3] / 60;
                numericUpDown_time_ctr_M3.Value = time_ctr_num[3] % 60;
                numericUpDown_time_ctr_H4.Value = time_ctr_num[4] / 60;
                numericUpDown_time_ctr_M4.Value = time_ctr_num[4] % 60;
                numericUpDown_time_ctr_H5.Value = time_ctr_num[5] / 60;
                numericUpDown_time_ctr_M5.Value = time_ctr_num[5] % 60;
                numericUpDown_time_ctr_H6.Value = time_ctr_num[6] / 60;
                numericUpDown_time_ctr_M6.Value = time_ctr_num[6] % 60;
                numericUpDown_time_ctr_H7.Value = time_ctr_num[7] / 60;
                numericUpDown_time_ctr_M7.Value = time_ctr_num[7] % 60;
            }
            
        }

        /// <summary>
        /// Parses the typed current and compares it with the rated ed_I, reporting an error in the
        /// language chosen by flag_language when it is higher. Otherwise it repaints tabPage1.
        /// </summary>
        private void textBox_Max_I_TextChanged(object sender, EventArgs e)
        {
            float set_I;
            set_I = 0;
            try
            {
                set_I = (float)Convert.ToDouble(textBox_Max_I.Text);
            }
            catch(Exception ex)
            {
                // On a parse failure, set_I stays 0, so the over-limit check below passes. Writing
                // ed_I back into the box raises TextChanged again and re-enters this handler with
                // a parsable value.
                textBox_Max_I.Text = System.Convert.ToString(ed_I);
                MessageBox.Show(ex.Message);
            }

            if (set_I > ed_I)
            {
                if (flag_language == 0)
                {
                    MessageBox.Show("Error:Constant current > Max current");
                }
                else
                {
                    MessageBox.Show("错误：恒流值 > 额定电流");
                }
            }
            else
            {
                tabPage1.Refresh();
            }
            // The flag is set whether or not the value was accepted; validation of the
            // compensation set happens only on the next panel2 click.
            flag_GSBC_change = 1;
        }

        /// <summary>
        /// Each of the IP1 to IP14 and kH1 to kH14 handlers only marks the compensation parameters
        /// as changed. The check is deferred so that partly typed values raise no errors.
        /// </summary>
        private void textBox_IP1_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP2_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP3_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP4_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP5_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP6_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP7_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP8_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP9_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP10_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP11_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP12_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP13_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_IP14_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH1_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH2_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH3_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH4_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH5_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH6_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH7_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH8_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH9_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH10_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH11_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH12_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH13_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        private void textBox_kH14_TextChanged(object sender, EventArgs e)
        {
            flag_GSBC_change = 1;
        }

        /// <summary>
        /// Echoes the click position, relative to panel2, into textBox_X and textBox_Y before any
        /// validation. The check_GSBC_param(false) call runs only when a compensation field changed
        /// since the last successful check.
        /// </summary>
        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            int x;
            int y;
            x = e.X;
            y = e.Y;
            textBox_X.Text = System.Convert.ToString(x);
            textBox_Y.Text = System.Convert.ToString(y);

            if (flag_GSBC_change == 1)
            {
                if (check_GSBC_param(false))
                {
                    flag_GSBC_change = 0;
                    // The flag is cleared only on success, so after a failure every later click
                    // re-runs the check and repeats the message.
                    panel_compensate.Refresh();
                }
                else
                {
                    if (flag_language == 0)
                    {
                        MessageBox.Show("Compensate param is wrong");
                    }
                    else
                    {
                        MessageBox.Show("光衰补偿参数错误");
                    }
                }
            }
        }

        /// <summary>
        /// Computes the chart geometry with X as a percentage of ed_I. It fills six series: the
        /// outer window, a constant-power curve, the set-point window and three single-point
        /// markers.
        /// </summary>
        public void paint_tabPage1_curve()
        {
            ushort max_P;
            ushort def_P;
            ushort max_cosnt_P;
            int i;
            int repeat = 0;
            int step;
            int line_num;
            int span;
            Point dingpin;
            Point dibian;
            Point max_0;
            Point line_point_0;
            Point line_point_end;
            Point set_0;
            Point P_set;
            Point set_max;
            Point set_line_point_max;
            Point[] set_line_point = new Point[4];

            // Gives the X percentage at which current times ed_U reaches ed_P. With ed_P 100, ed_U
            // 200 and ed_I 1000, this is 100/200/1*100 = 50.
            max_P = (ushort)(ed_P / ed_U / (ed_I / 1000f) * 100);
            // Converts the set current to a rounded percentage of ed_I; with I_set 700 and ed_I
            // 1000 it gives 70.
            def_P = (ushort)(I_set / ed_I * 100 + 0.5);
            // Divides ed_P by the set current in thousandths, rounded, giving 100/0.7 + 0.5 = 143
            // in the example. The set window's top is lowered to this value when def_P lies past
            // max_P.
            max_cosnt_P = (ushort)(ed_P / (I_set / 1000f) + 0.5);
            dingpin = new Point(P_min_value, (ushort)ed_U);
            dibian = new Point(P_min_value, (ushort)zx_U);
            max_0 = new Point(max_P, (ushort)ed_U);
            line_point_0 = new Point(100, (ushort)zx_U);
            // The window's right edge at 100% sits at ed_P divided by ed_I in thousandths, which
            // is 100 in the example.
            line_point_end = new Point(100, (ushort)(ed_P / (ed_I / 1000f)));
            // Three cases place the set window. Inside the range, its top is ed_U. Above max_P,
            // its top drops to max_cosnt_P, which is 143 for def_P 70 against max_P 50. Below
            // P_min_value, it collapses to a vertical line at P_min_value.
            if (def_P <= max_P && def_P >= P_min_value)
            {
                set_0 = new Point(P_min_value, (ushort)ed_U);
                P_set = new Point(def_P, (ushort)ed_U);
                set_max = new Point(def_P, (ushort)zx_U);
            }
            else if (def_P > max_P)
            {
                set_0 = new Point(P_min_value, max_cosnt_P);
                P_set = new Point(def_P, max_cosnt_P);
                set_max = new Point(def_P, (ushort)zx_U);
            }
            else
            {
                set_0 = new Point(P_min_value, (ushort)ed_U);
                P_set = new Point(P_min_value, (ushort)ed_U);
                set_max = new Point(P_min_value, (ushort)zx_U);
            }
            
            // Between max_P and 100%, the curve is sampled at up to three inner points. With a
            // span under 4, it uses span minus 1 points one apart; if the span is 0 or less, it
            // uses none.
            span = line_point_end.X - max_0.X;
            if (span < 4)
            {
                line_num = span - 1;
                step = 1;
            }
            else
            {
                line_num = 4 - 1;
                // With a span of 50, the step is 16, so X takes 66, 82 and 98. Y values, rounded,
                // are 100/0.66 = 152, 100/0.82 = 122 and 100/0.98 = 102. set_line_point holds four
                // entries, but at most three are filled.
                step = span / line_num;
            }
            for (i = 0; i <= line_num - 1; i++)
            {
                set_line_point[i].X = max_0.X + (step * (i + 1));
                set_line_point[i].Y = (int)(ed_P / (ed_I * set_line_point[i].X / 100f / 1000f) + 0.5);
            }
            
            // Removes neighbouring points whose rounded Y values match. It shifts the remaining
            // points left, counts each removal in repeat and rechecks the same index through i--.
            // Only line_num minus repeat points are plotted.
            if (line_num >= 2)
            {
                for (i = 0; i <= line_num - 2 - repeat; i++)
                {
                    if (set_line_point[i].Y == set_line_point[i + 1].Y)
                    {
                        for (int j = i + 1; j < line_num - repeat; j++)
                        {
                            set_line_point[j - 1].X = set_line_point[j].X;
                            set_line_point[j - 1].Y = set_line_point[j].Y;
                        }
                        repeat++;
                        i--;
                    }
                }
            }

            // Sets the axis and grid styling on every redraw, before any series data is replaced.
            chart_UI.ChartAreas[0].AxisX.LineColor = Color.CadetBlue;
            chart_UI.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.CadetBlue;
            chart_UI.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.DashDot;
            chart_UI.ChartAreas[0].AxisY.LineColor = Color.CadetBlue;
            chart_UI.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.CadetBlue;
            chart_UI.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.DashDot;

            // Series 0 draws the outline from the max-power corner at rated voltage across to the
            // minimum percentage. It then goes down to zx_U, out to 100%, and up to the 100%
            // limit.
            chart_UI.Series[0].Points.Clear();
            chart_UI.Series[0].Points.AddXY(max_0.X, max_0.Y);
            chart_UI.Series[0].Points.AddXY(dingpin.X, dingpin.Y);
            chart_UI.Series[0].Points.AddXY(dibian.X, dibian.Y);
            chart_UI.Series[0].Points.AddXY(line_point_0.X, line_point_0.Y);//顶点
            chart_UI.Series[0].Points.AddXY(line_point_end.X, line_point_end.Y);

            //走线曲线 最小到最大
            chart_UI.Series[1].Points.Clear();
            // Series 1 runs from max_0 through the remaining inner points to line_point_end.
            chart_UI.Series[1].Points.AddXY(max_0.X, max_0.Y);
            for (i = 0; i < (line_num-repeat); i++)
            {
                chart_UI.Series[1].Points.AddXY(set_line_point[i].X, set_line_point[i].Y);
            }
            chart_UI.Series[1].Points.AddXY(line_point_end.X, line_point_end.Y);

            // The set-window colour and its label colour depend on which variant flag is set. The
            // order of the checks decides the colour when more than one flag is true.
            if (bOsramver)
            {
                chart_UI.Series[2].Color = Color.Orange;             
                chart_UI.Series[5].LabelForeColor = Color.Orange;
            }
            else if (bACUITY)
            {
                chart_UI.Series[2].Color = Color.FromArgb(6, 152, 214);             
                chart_UI.Series[5].LabelForeColor = Color.FromArgb(6, 152, 214);
            }
            else
            {
                chart_UI.Series[2].Color = Color.DodgerBlue;           
                chart_UI.Series[5].LabelForeColor = Color.DodgerBlue;
            }
            // Series 2 closes the set window as a loop, starting and ending at set_0.
            chart_UI.Series[2].Points.Clear();
            chart_UI.Series[2].Points.AddXY(set_0.X, set_0.Y);
            chart_UI.Series[2].Points.AddXY(dibian.X, dibian.Y);
            chart_UI.Series[2].Points.AddXY(set_max.X, set_max.Y);
            chart_UI.Series[2].Points.AddXY(P_set.X, P_set.Y);
            chart_UI.Series[2].Points.AddXY(set_0.X, set_0.Y);

            chart_UI.Series[3].Points.Clear();
            chart_UI.Series[4].Points.Clear();
            chart_UI.Series[5].Points.Clear();
            chart_UI.Series[3].Points.AddXY(dingpin.X, dingpin.Y);
            chart_UI.Series[4].Points.AddXY(dibian.X, dibian.Y);
            chart_UI.Series[5].Points.AddXY(P_set.X, P_set.Y);
            // The label starts with the chart keyword #VALY, which shows the point's Y value. The
            // set current follows, truncated to a whole number.
            chart_UI.Series[5].Points[0].Label = string.Format("(#VALYV max, {0:G}mA)", (ushort)I_set);
        }

        private void tabPage1_Paint(object sender, PaintEventArgs e)
        {
            // Only sets flag_count_paint_tabPage1 to 2 on every paint; no drawing happens in this
            // handler.
            flag_count_paint_tabPage1 = 2;
        }

        /// <summary>
        /// Any change to this label's text triggers a full repaint of tabPage1.
        /// </summary>
        private void label_text_IUP_TextChanged(object sender, EventArgs e)
        {
            tabPage1.Refresh();
        }

        private void label_I_set_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Toggling the box only repaints tabPage2_2.
        /// </summary>
        private void checkBox_circulate_CheckedChanged(object sender, EventArgs e)
        {
            tabPage2_2.Refresh();
        }

        private void textBox_min_value_TextChanged(object sender, EventArgs e)
        {

        }
        
        private void pictureBox3_DoubleClick(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Applies the combo text directly as the port's baud rate. The text must be a whole
        /// number, because Convert.ToInt32 throws otherwise and nothing here catches it.
        /// </summary>
        private void comboBox_boud_SelectedIndexChanged(object sender, EventArgs e)
        {
            serialPort1.BaudRate = System.Convert.ToInt32(comboBox_boud.Text);
        }
        
        /// <summary>
        /// A parse failure sets I_max to 1000 but leaves the box text unchanged. When bAddAdjust is
        /// set, the raw text is mirrored into both adjust boxes, even if it failed to parse.
        /// </summary>
        private void textBox_Max100_I_TextChanged(object sender, EventArgs e)
        {
            try
            { 
                I_max = (float)Convert.ToDouble(textBox_Max100_I.Text); 
            }
            catch(Exception ex)
            { 
                I_max = 1000; 
            }

            if (bAddAdjust)
            {                
                textBox_AdjustMaxI.Text = textBox_Max100_I.Text;
                textBox_adjustTest.Text = textBox_Max100_I.Text;
            }

            tabPage1.Refresh();
            flag_GSBC_change = 1;
        }
        
        /// <summary>
        /// A parse failure sets I_set to 0. A value above I_max is replaced by the maximum box's
        /// text, and that write re-enters this handler with I_set equal to I_max.
        /// </summary>
        private void textBox_Set100_I_TextChanged(object sender, EventArgs e)
        {
            try
            {    I_set = (float)Convert.ToDouble(textBox_Set100_I.Text); }
            catch(Exception ex)
            { I_set = 0; }
            if (I_set > I_max)
            {
                sj_I = I_max;
                textBox_Set100_I.Text = textBox_Max100_I.Text;
            }

            tabPage1.Refresh();
            flag_GSBC_change = 1;
        }
        
        private void textBox_Max100_I_CursorChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Re-reads both currents when focus leaves. A failure in either box resets both boxes and
        /// both fields to 1000.
        /// </summary>
        private void textBox_Max100_I_Leave(object sender, EventArgs e)
        {
            try 
            { 
                I_max = (float)Convert.ToDouble(textBox_Max100_I.Text);
                I_set = (float)Convert.ToDouble(textBox_Set100_I.Text);
            }
            catch(Exception ex)	
            {
                textBox_Max100_I.Text = "1000";
                textBox_Set100_I.Text = "1000";
                I_max = 1000;
                I_set = 1000;
                MessageBox.Show(ex.Message);
            }
            tabPage1.Refresh();
        }
        
        /// <summary>
        /// Re-reads both currents and rounds the set current up to a multiple of 10 after dropping
        /// the fraction. For example, 703.6 becomes 703, and 703 % 10 = 3, so 7 is added, giving
        /// 710; 700 stays 700. On failure, both values come from the per-model tables, with the
        /// series index taken modulo 10 and the model index modulo 65535.
        /// </summary>
        private void textBox_Set100_I_Leave(object sender, EventArgs e)
        {
            try
            {
                I_set = (float)Convert.ToDouble(textBox_Set100_I.Text);
                I_max = (float)Convert.ToDouble(textBox_Max100_I.Text);
				Int16 temp_num = (Int16)((int)I_set % 10);//round up to a multiple of 10
				if (temp_num != 0)temp_num = (Int16)(10- temp_num);
				I_set = (int)(I_set)+ temp_num;
				textBox_Set100_I.Text = Convert.ToString(I_set);
			}
            catch (Exception ex)
            {
                textBox_Max100_I.Text = Convert.ToString(max_I_buf[selected_series % 10, selected_model % 65535]);
                textBox_Set100_I.Text = Convert.ToString(def_I_buf[selected_series % 10, selected_model % 65535]);
                I_max = max_I_buf[selected_series % 10, selected_model % 65535];
                I_set = def_I_buf[selected_series % 10, selected_model % 65535];
                MessageBox.Show(ex.Message);
            }
            try
            {
                // nud_maxpo1 is updated only when the set current is at least the minimum
                // percentage of ed_I. The new value is I_set times ed_U over 1000, so 710 with
                // ed_U 200 gives 142, using Math.Round's round-half-to-even rule. Any conversion
                // or range error in this block is ignored silently.
                if (Convert.ToInt16(textBox_Set100_I.Text) >= (ed_I * Convert.ToInt16(textBox_min_value.Text) / 100f))
                {
                nud_maxpo1.Value = (decimal)Math.Round(Convert.ToInt16(textBox_Set100_I.Text) * ed_U / 1000f);
                }
            }
            catch
            {

            }
            tabPage1.Refresh();
        }

        /// <summary>
        /// When any of the three variant flags is set, Value_OTP is built from the entry plus
        /// DeltaTC and DeltaOTP. An entry at or above OTPSpecTc uses OTPSetTcX in its place, so 85
        /// with offsets 10 and 5 stores 100. Without these flags, the raw entry is stored.
        /// </summary>
        private void textBox_OTP_Leave(object sender, EventArgs e)
        {
            try
            {
				if (bOsramver || bMOSOSVIPVer || bACUITY)//add for lorvevik and SYROVIO
				{
					byte Value_OTP_ed;
					Value_OTP_ed = Convert.ToByte(textBox_OTP.Text);
					if (Value_OTP_ed >= OTPSpecTc)//每一个型号的OTP规格也就是OTPSpecTc值不同
					{
						Value_OTP = (byte)(OTPSetTcX + DeltaTC + DeltaOTP);
					}
					else
					{
						Value_OTP = (byte)(Value_OTP_ed + DeltaTC + DeltaOTP);
					}
				}
				else
					Value_OTP = Convert.ToByte(textBox_OTP.Text);
				// The range check applies to the stored value after the offsets are added, not to
				// the typed entry. An out-of-range result is rebuilt from OTPSpecTc, and the byte
				// arithmetic wraps above 255.
				if (Value_OTP > 120 || Value_OTP < 50)
                {
					Value_OTP = (byte)(OTPSpecTc+ DeltaTC + DeltaOTP);
					if (bOsramver || bMOSOSVIPVer || bACUITY)//add for lorvevik and SYROVIO
					{
						textBox_OTP.Text = Convert.ToString(OTPSpecTc);//每一个型号的OTP规格也就是OTPSpecTc值不同
					}
					else
						textBox_OTP.Text = "90";
				}
            }
            catch (Exception ex)
            {
                // A non-numeric entry, or one over 255, fails Convert.ToByte and falls back to 90
                // in both the box and the field.
                textBox_OTP.Text = "90";
                Value_OTP = 90;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sends the read request only when check_configure_param passes, the port is open and no
        /// transfer is pending. While flag_send is nonzero, clicks are ignored without any message.
        /// </summary>
        private void button_read_system_param_Click_1(object sender, EventArgs e)
        {
            Byte[] write_buf = new Byte[30];
            if (check_configure_param())
            {
                try
                {
                    if (serialPort1.IsOpen)
                    {
                        Byte i = 0;
                        // Command bytes alternate with 0xff filler in positions 0 to 9.
                        write_buf[0] = 0x4d;//command
                        write_buf[1] = 0xff;
                        write_buf[2] = 0x4f;//command
                        write_buf[3] = 0xff;
                        write_buf[4] = 0x53;//command
                        write_buf[5] = 0xff;
                        write_buf[6] = 0x4f;//command
                        write_buf[7] = 0xff;
                        write_buf[8] = 0x54;//command
                        write_buf[9] = 0xff;
                        // Position 10 starts at 0 in a new array and ends as the low byte of the
                        // sum of bytes 0 to 9. Only these 11 bytes are sent, although the buffer
                        // holds 30.
                        for (i = 0; i <= 9; i++)
                        {
                            write_buf[10] = (Byte)(write_buf[10] + write_buf[i]);
                        }
                        if (flag_send == 0)
                        {
                            if (serialPort1.BytesToRead > 0)
                            {
                                // Clears leftover input before sending, so bytes counted toward
                                // the reply come only from this request.
                                serialPort1.DiscardInBuffer();
                            }
                            serialPort1.Write(write_buf, 0, 11);
                            // These shared fields record the pending request. They reset the timer
                            // count, mark a send in progress, expect 29 reply bytes with none
                            // received yet, and set the command byte and a timeout of 30.
                            time1_count = 0;
                            flag_send = 10;
                            read_long = 29;
                            read_num_now = 0;
                            command_byte = 0x54;
                            read_time_out = 30;
                        }
                        else
                        {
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
                        label_connect_status.ForeColor = Color.Red;
                    }
                }
                catch(Exception ex)
                {
                    // Any port exception is reported together with a fixed second-language suffix.
                    MessageBox.Show(ex.Message + "  读取驱动失败");
                }
            }
        }

        /// <summary>
        /// Accepts a byte from 0 to 50 as the minimum percentage. A larger value or a parse failure
        /// restores the table default, and the dimming curve is redrawn in every case.
        /// </summary>
        private void textBox_min_value_Leave(object sender, EventArgs e)
        {
            try
            {
                P_min_value = Convert.ToByte(textBox_min_value.Text);
                if (P_min_value > 50)
                {
                    textBox_min_value.Text = System.Convert.ToString(min_I_buf[selected_series, selected_model]);
                    P_min_value = min_I_buf[selected_series, selected_model];
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                textBox_min_value.Text = System.Convert.ToString(min_I_buf[selected_series, selected_model]);
                P_min_value = min_I_buf[selected_series, selected_model];
            }
            Update_dim_curve();
        }
        
        private void checkBox_output_off_enable_CheckedChanged(object sender, EventArgs e)
        {
            Update_dim_curve();
        }

        /// <summary>
        /// Accepts an off value from 1 to 50; otherwise it uses the table default. It then keeps
        /// the on value at least 2 above it, so off 10 with on 11 or lower becomes on 12. The on
        /// value itself is not range-checked here.
        /// </summary>
        private void textBox_off_value_Leave_1(object sender, EventArgs e)
        {
            try
            {
                P_off_value = Convert.ToByte(textBox_off_value.Text);
                P_on_value = Convert.ToByte(textBox_on_value.Text);
                if (P_off_value > 50 || P_off_value < 1)
                {
                    textBox_off_value.Text = System.Convert.ToString(off_I_buf[selected_series, selected_model]);
                    P_off_value = off_I_buf[selected_series, selected_model];
                }
                if (P_off_value >= P_on_value)//add for lorvevik
                {
                    P_on_value = (byte)(P_off_value + 2);
                    textBox_on_value.Text = Convert.ToString(P_on_value);
                }
                else if (P_off_value < P_on_value && P_on_value - P_off_value < 2)//add for lorvevik
                {
                    P_on_value = (byte)(P_off_value + 2);
                    textBox_on_value.Text = Convert.ToString(P_on_value);
                }
            }
            catch (Exception ex)
            {
                // On a parse failure of either box, only the off value is reset, even if the
                // failure came from the on box.
                MessageBox.Show(ex.Message);
                textBox_off_value.Text = System.Convert.ToString(off_I_buf[selected_series, selected_model]);
                P_off_value = off_I_buf[selected_series, selected_model];
            }
            Update_dim_curve();
        }
        
        /// <summary>
        /// Accepts an on value from 3 to 52; otherwise it uses the table default. The same rule of
        /// at least 2 above off then applies, so on 5 with off 10 becomes 12, which raising on can
        /// push past 52.
        /// </summary>
        private void textBox_on_value_Leave_1(object sender, EventArgs e)
        {
            try
            {
                P_on_value = Convert.ToByte(textBox_on_value.Text);
                P_off_value = Convert.ToByte(textBox_off_value.Text);
                if (P_on_value > 52 || P_on_value < 3)
                {
                    textBox_on_value.Text = System.Convert.ToString(on_I_buf[selected_series, selected_model]);
                    P_on_value = on_I_buf[selected_series, selected_model];
                }
                if (P_off_value >= P_on_value)//add for lorvevik
                {
                    P_on_value = (byte)(P_off_value + 2);
                    textBox_on_value.Text = Convert.ToString(P_on_value);
                }
                else if (P_off_value < P_on_value && P_on_value - P_off_value < 2)//add for lorvevik
                {
                    P_on_value = (byte)(P_off_value + 2);
                    textBox_on_value.Text = Convert.ToString(P_on_value);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                textBox_on_value.Text = System.Convert.ToString(on_I_buf[selected_series, selected_model]);
                P_on_value = on_I_buf[selected_series, selected_model];
            }
            Update_dim_curve();
        }

        private void textBox_off_value_TextChanged_1(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Stores the OTP threshold into Value_OTP and OTPSetTcX when the box loses focus; under
        /// the three variant flags, an entry at or above OTPSpecTc is clamped back to it. In that
        /// case, Value_OTP comes from otp_buf. OTPSetTcX is derived by subtracting the offsets, so
        /// OTPSetTcX + DeltaTC + DeltaOTP equals the table value modulo 256.
        /// </summary>
        private void textBox_OTP_Leave_2(object sender, EventArgs e)
        {
            try
            {
                if (bOsramver || bMOSOSVIPVer || bACUITY)//add for lorvevik and SYROVIO
                {
                    byte Value_OTP_ed;
                    Value_OTP_ed = Convert.ToByte(textBox_OTP.Text);
                    if (Value_OTP_ed >= OTPSpecTc)//每一个型号的OTP规格也就是OTPSpecTc值不同
                    {
                        textBox_OTP.Text = Convert.ToString(OTPSpecTc);
                        Value_OTP = otp_buf[selected_series % 10, selected_model % 65535];
                        OTPSetTcX = (byte)(Value_OTP - DeltaTC - DeltaOTP);
                    }
                    else
                    {
                        Value_OTP = (byte)(Value_OTP_ed + DeltaTC + DeltaOTP);
                    }
                }
                else
                    Value_OTP = Convert.ToByte(textBox_OTP.Text);
                // If the result lies outside 50 to 120, the table value is used instead of a fixed
                // default. Under the variant flags, OTPSetTcX is also recomputed from that table
                // value.
                if (Value_OTP > 120 || Value_OTP < 50)
                {
                    Value_OTP = otp_buf[selected_series % 10, selected_model % 65535];
                    if (bOsramver || bMOSOSVIPVer || bACUITY)//add for lorvevik and SYROVIO
                    {
                        textBox_OTP.Text = Convert.ToString(OTPSpecTc);//每一个型号的OTP规格也就是OTPSpecTc值不同
                        OTPSetTcX = (byte)(Value_OTP - DeltaTC - DeltaOTP);
                    }
                    else
                        textBox_OTP.Text = "90";
                }
            }
            catch (Exception ex)
            {
                textBox_OTP.Text = "90";
                Value_OTP = 90;
                MessageBox.Show(ex.Message);
            }
        }

        private void checkBox_output_off_enable_CheckedChanged_1(object sender, EventArgs e)
        {
            Update_dim_curve();
        }

        /// <summary>
        /// The two current boxes and their four labels are enabled or disabled together with this
        /// box.
        /// </summary>
        private void checkBox_update_current_settings_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_update_current_settings.Checked)
            {
                label_max_current.Enabled = true;
                label_constant_current.Enabled = true;
                textBox_Max100_I.Enabled = true;
                textBox_Set100_I.Enabled = true;
                label5.Enabled = true;
                label_A.Enabled = true;
            }
            else
            {
                label_max_current.Enabled = false;
                label_constant_current.Enabled = false;
                textBox_Max100_I.Enabled = false;
                textBox_Set100_I.Enabled = false;
                label5.Enabled = false;
                label_A.Enabled = false;
            }
        }

        private void checkBox_update_min_current_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_update_min_current.Checked)
            {
                label_min_value.Enabled = true;
                // The label is enabled in all cases, but the minimum-current box is editable only
                // when bProduceOrUser is 1.
                if (bProduceOrUser == 1)//生产线无需调最小电流
                {
                    textBox_min_value.Enabled = true;
                }
                label1.Enabled = true;
            }
            else
            {
                label_min_value.Enabled = false;
                textBox_min_value.Enabled = false;
                label1.Enabled = false;
            }
        }

        private void checkBox_update_cut_off_settings_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_update_cut_off_settings.Checked)
            {
                // Checking the box enables panel_on_off only if the model's off_or_no entry is
                // nonzero. Unchecking always disables the panel.
                if (off_or_no[(selected_series % 10), (selected_model % 65535)] != 0)
                {
                    panel_on_off.Enabled = true;
                }
            }
            else
            {
                panel_on_off.Enabled = false;
            }
        }

        private void checkBox_update_OTP_value_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_update_OTP_value.Checked)
            {
                panel2.Enabled = true;
            }
            else
            {
                panel2.Enabled = false;
            }
        }

        private void checkBox_update_dimming_vol_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_update_dimming_vol.Checked)
            {
                comboBox_dimming_vol.Enabled = true;
            }
            else
            {
                comboBox_dimming_vol.Enabled = false;
            }
        }

        /// <summary>
        /// Any change to the dimming voltage choice redraws the dimming curve.
        /// </summary>
        private void comboBox_dimming_vol_SelectedIndexChanged(object sender, EventArgs e)
        {
            Update_dim_curve();
        }
    }
}
