/*
 * Draws a power-over-time step chart onto tabPage2_2. Slot 0 supplies only a starting level, and
 * slots 1 to 7 each supply a duration and a level. paint_time_curve reads each slot's checkbox and
 * its hour, minute and level spinners. It turns cumulative minutes into X and the level into Y,
 * then draws alternating vertical and horizontal segments inside a plot area that spans X 35 to
 * 335 and Y 5 to 277. With checkBox_enable__middnight off, the X axis counts hours from zero over
 * 15 or 30 hours; with it on, the axis covers 20 hours labelled from 15:00, and paint_middleline
 * overlays a dashed red marker, a span on the baseline and a gradient bar. All drawing goes
 * through CreateGraphics, so nothing drawn is kept when the tab page repaints, and the Paint
 * handler only sets flag_count_paint_time_curve.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : Form
    {
        /// <summary>
        /// Marks the time MiddHour:MiddMinu on the 15 px-per-hour axis that starts at X 35 for
        /// 15:00. This is the same scale the midnight branch of paint_time_curve uses, which keeps
        /// the marker aligned with the curve. It then draws a solid span on the baseline whose
        /// length comes from StartHour/StartMinu and a gradient bar whose length comes from
        /// RealHour/RealMinu, both centred on the marker.
        /// </summary>
        public void paint_middleline()
        {
            // CreateGraphics paints at once, and nothing here clears the surface first. Each call
            // draws over whatever is already on the tab page.
            Graphics graphics = this.tabPage2_2.CreateGraphics();
            Pen pen = new Pen(Color.Red, 1f);
            Point point = new Point(0, 0);
            Point point2 = new Point(0, 0);
            int width = 0;
            pen.DashStyle = DashStyle.Dash;
            Rectangle rect;
            // Hours after 15 are counted from 15:00, and hours up to 15 wrap past midnight by
            // adding 9. Minutes add 15*M/60 pixels, truncated. Example: MiddHour 23, MiddMinu 30
            // gives 35 + 8*15 + (int)7.5 = 162. MiddHour 2, MiddMinu 0 gives 35 + 11*15 = 200.
            if (this.MiddHour > 15)
            {
                point2.X = point.X = 0x23 + ((this.MiddHour - 15) * 15) + ((int)((15f * this.MiddMinu) / 60f));
            }
            else
            {
                point2.X = point.X = 0x23 + ((9 + this.MiddHour) * 15) + ((int)((15f * this.MiddMinu) / 60f));
            }
            // bar keeps the marker's X; its Y is still 0 here. After point is moved to form the
            // baseline span, the gradient bar can still be centred on the original marker X.
            Point bar = point;
            // point and point2 share the same X, so the dashed line runs straight down the full
            // plot height, from Y 5 to the baseline at Y 277.
            point.Y = 5;
            point2.Y = 0x115;
            graphics.DrawLine(pen, point, point2);
            // Converts StartHour/StartMinu to pixels at 15 per hour, with the minutes part
            // truncated. Example: 4 h 30 m gives 60 + (int)7.5 = 67, and the integer halves used
            // below are then 33 each.
            width = (15 * this.StartHour) + ((int)((15f * this.StartMinu) / 60f));
            // The span is centred on the marker, and each end is clamped to the 35..335 plot range
            // on its own. Near an edge the span is therefore shortened rather than shifted.
            // Example: a marker at 50 with width 60 gives 50 - 30 = 20, which is clamped to 35, so
            // the span runs 35..80.
            if ((point.X - (width / 2)) < 0x23)
            {
                point.X = 0x23;
            }
            else
            {
                point.X -= width / 2;
            }
            if ((point2.X + (width / 2)) > 0x14f)
            {
                point2.X = 0x14f;
            }
            else
            {
                point2.X += width / 2;
            }
            // Both ends are moved onto Y 277, so the solid red segment lies along the X axis that
            // paint_time_curve draws at the same height.
            point2.Y = point.Y = 0x115;
            pen.DashStyle = DashStyle.Solid;
            graphics.DrawLine(pen, point, point2);
            // Uses the same pixel conversion for RealHour/RealMinu. The result sets the length of
            // the gradient bar drawn under the axis.
            width = (15 * this.RealHour) + ((int)((15f * this.RealMinu) / 60f));
            // When the left edge is clamped to 35, width is kept, so the bar moves right
            // instead of shrinking.
            if ((bar.X - (width / 2)) < 0x23)
            {
                bar.X = 0x23;
            }
            else
            {
                bar.X -= width / 2;
            }
            // Y 280 with a height of 4 places the bar just below the baseline at 277, covering Y
            // 280 to 283.
            bar.Y = 280;
            // A zero width ends the method before anything is filled and before textBox_realTime
            // is written, so the text box keeps its previous value. Example: RealHour 0 and
            // RealMinu 3 give (int)(45/60) = 0.
            if (width == 0)
            {
                return;
            }
            // Only the right end is trimmed, because the left end was already clamped above. If
            // the bar would reach 335, its width becomes 335 - bar.X. Example: bar.X 300 with
            // width 60 gives a 35 px bar.
            if ((bar.X + width) < 0x14f)
            {
                rect = new Rectangle(bar.X, bar.Y, width, 4);
            }
            else
            {
                rect = new Rectangle(bar.X, bar.Y, 0x14f - bar.X, 4);
            }
            // bOsramver is tested first, so it takes precedence when both flags are set. If
            // neither flag is set, the light-blue to royal-blue gradient is used. The gradient
            // runs horizontally across the bar rectangle.
            if (this.bOsramver)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rect, Color.PeachPuff, Color.DarkOrange, LinearGradientMode.Horizontal);
                graphics.FillRectangle(brush, rect);
            }
            else if (this.bACUITY)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rect, Color.FromArgb(0x9a, 0xde, 0xfc), Color.FromArgb(6, 0x98, 0xd6), LinearGradientMode.Horizontal);
                graphics.FillRectangle(brush, rect);
            }
            else
            {
                LinearGradientBrush brush = new LinearGradientBrush(rect, Color.LightBlue, Color.RoyalBlue, LinearGradientMode.Horizontal);
                graphics.FillRectangle(brush, rect);
            }
            // Shows the real time as whole hours and minutes, for example 2h 15m. This line is
            // only reached when the bar has a non-zero width.
            this.textBox_realTime.Text = Convert.ToString(this.RealHour) + "h " + Convert.ToString(this.RealMinu) + "m";
        }

        /// <summary>
        /// Redraws the axes, grid, labels and step curve. The two branches walk the slots in the
        /// same way and differ in grid spacing, label set, pixels per hour and cap, and in whether
        /// paint_middleline is called. Time accumulates in minutes_so_far. Each active slot adds a
        /// vertical step to its level, then a horizontal run as long as its duration. The walk
        /// stops when cumulative time reaches cap_minutes, or after a full pass when
        /// checkBox_circulate is off.
        /// </summary>
        public void paint_time_curve()
        {
            // Unchecked means an axis of elapsed hours whose scale depends on the total length.
            // Checked means a fixed clock axis from 15:00 to 11:00.
            if (!this.checkBox_enable__middnight.Checked)
            {
                // px_per_hour and cap_minutes are set in pairs below so that cap_minutes *
                // px_per_hour / 60 is 300 in every case. That is the plot width from X 35 to X
                // 335: 1800*10/60, 900*20/60, and 1200*15/60 in the midnight branch.
                double px_per_hour = 0.0;
                ushort cap_minutes;
                ushort minutes_so_far = 0;
                ushort[] step_hours = new ushort[8];
                ushort[] step_minutes = new ushort[8];
                ushort[] step_levels = new ushort[8];
                byte has_prev_point = 0;
                ushort grid_pos = 0;
                Graphics graphics1 = this.tabPage2_2.CreateGraphics();
                Pen pen = new Pen(Color.CadetBlue);
                // The left axis at X 35 runs from Y 5 to Y 277, and the baseline at Y 277 runs
                // from X 35 to X 335. All slot coordinates below are mapped into this rectangle.
                graphics1.DrawLine(pen, 0x23, 5, 0x23, 0x115);
                graphics1.DrawLine(pen, 0x23, 0x115, 0x14f, 0x115);
                Point point = new Point(0, 0);
                Point point2 = new Point(0, 0);
                Pen pen2;
                if (this.bOsramver)
                {
                    pen2 = new Pen(Color.Orange, 2f);
                }
                else if (this.bACUITY)
                {
                    pen2 = new Pen(Color.FromArgb(6, 0x98, 0xd6), 2f);
                }
                else
                {
                    pen2 = new Pen(Color.RoyalBlue, 2f);
                }
                this.check_time_ctl_P_min();
                pen.DashStyle = DashStyle.DashDot;
                // Vertical grid lines are drawn every 20 px from X 55 to X 335, 15 lines in all.
                // On the short scale 20 px is one hour, and on the long scale it is two hours.
                for (grid_pos = 0x37; grid_pos <= 0x14f; grid_pos = (ushort)(grid_pos + 20))
                {
                    graphics1.DrawLine(pen, grid_pos, 5, grid_pos, 0x115);
                }
                // Horizontal grid lines are drawn every 28 px from Y 5 through Y 257, ten lines in
                // all. At the 2.8 px per level unit used for Y below, 28 px equals 10 units.
                for (grid_pos = 5; grid_pos < 0x115; grid_pos = (ushort)(grid_pos + 0x1c))
                {
                    graphics1.DrawLine(pen, 0x23, grid_pos, 0x14f, grid_pos);
                }
                // The level labels are stacked 28 px apart, from Y 280 at the baseline up to Y 4
                // at the top, matching the horizontal grid spacing.
                this.label_time_graphic_0.Location = new Point(3, 280);
                this.label_time_graphic_1.Location = new Point(3, 0xfc);
                this.label_time_graphic_2.Location = new Point(3, 0xe0);
                this.label_time_graphic_3.Location = new Point(3, 0xc4);
                this.label_time_graphic_4.Location = new Point(3, 0xa8);
                this.label_time_graphic_5.Location = new Point(3, 140);
                this.label_time_graphic_6.Location = new Point(3, 0x70);
                this.label_time_graphic_7.Location = new Point(3, 0x54);
                this.label_time_graphic_8.Location = new Point(3, 0x38);
                this.label_time_graphic_9.Location = new Point(3, 0x1c);
                this.label_time_graphic_10.Location = new Point(1, 4);
                // The hour labels are 20 px apart starting at X 29, each 6 px left of its grid
                // line. For example, H0 at 29 sits under the axis at 35 and H1 at 49 under the
                // line at 55. The midnight branch moves these same controls.
                this.label_time_H0.Location = new Point(0x1d, 0x12a);
                this.label_time_H1.Location = new Point(0x31, 0x12a);
                this.label_time_H2.Location = new Point(0x45, 0x12a);
                this.label_time_H3.Location = new Point(0x59, 0x12a);
                this.label_time_H4.Location = new Point(0x6d, 0x12a);
                this.label_time_H5.Location = new Point(0x81, 0x12a);
                this.label_time_H6.Location = new Point(0x95, 0x12a);
                this.label_time_H7.Location = new Point(0xa9, 0x12a);
                this.label_time_H8.Location = new Point(0xbd, 0x12a);
                this.label_time_H9.Location = new Point(0xd1, 0x12a);
                this.label_time_H10.Location = new Point(0xe5, 0x12a);
                this.label_time_H11.Location = new Point(0xf9, 0x12a);
                this.label_time_H12.Location = new Point(0x10d, 0x12a);
                this.label_time_H13.Location = new Point(0x121, 0x12a);
                this.label_time_H14.Location = new Point(0x135, 0x12a);
                this.label_time_H15.Location = new Point(0x149, 0x12a);
                this.label_time_H.Location = new Point(0x159, 0x12a);
                // The midnight branch hides H11 to H15 and label_time_H, so this branch must make
                // them visible again when the mode is switched back.
                this.label_time_H11.Visible = true;
                this.label_time_H12.Visible = true;
                this.label_time_H13.Visible = true;
                this.label_time_H14.Visible = true;
                this.label_time_H15.Visible = true;
                this.label_time_H.Visible = true;
                this.label_time_H0.Text = "0";
                // A result of 900 or more from check_all_time_ctr_long, or checkBox_circulate
                // being checked, selects the 30-hour scale. Otherwise the 15-hour scale is used.
                // The thresholds and label texts must stay in step with px_per_hour and
                // cap_minutes so that the last label falls at X 335.
                if ((this.check_all_time_ctr_long() >= 900) || this.checkBox_circulate.Checked)
                {
                    this.label_time_H1.Text = "2";
                    this.label_time_H2.Text = "4";
                    this.label_time_H3.Text = "6";
                    this.label_time_H4.Text = "8";
                    this.label_time_H5.Text = "10";
                    this.label_time_H6.Text = "12";
                    this.label_time_H7.Text = "14";
                    this.label_time_H8.Text = "16";
                    this.label_time_H9.Text = "18";
                    this.label_time_H10.Text = "20";
                    this.label_time_H11.Text = "22";
                    this.label_time_H12.Text = "24";
                    this.label_time_H13.Text = "26";
                    this.label_time_H14.Text = "28";
                    this.label_time_H15.Text = "30";
                    px_per_hour = 10.0;
                    cap_minutes = 0x708;
                }
                else
                {
                    this.label_time_H1.Text = "1";
                    this.label_time_H2.Text = "2";
                    this.label_time_H3.Text = "3";
                    this.label_time_H4.Text = "4";
                    this.label_time_H5.Text = "5";
                    this.label_time_H6.Text = "6";
                    this.label_time_H7.Text = "7";
                    this.label_time_H8.Text = "8";
                    this.label_time_H9.Text = "9";
                    this.label_time_H10.Text = "10";
                    this.label_time_H11.Text = "11";
                    this.label_time_H12.Text = "12";
                    this.label_time_H13.Text = "13";
                    this.label_time_H14.Text = "14";
                    this.label_time_H15.Text = "15";
                    px_per_hour = 20.0;
                    cap_minutes = 0x384;
                }
                minutes_so_far = 0;
                has_prev_point = 0;
                // Slot 0 has no duration. When it is checked and S0 is above zero, it only
                // supplies the starting level P0 at the left edge, using Y = 277 - P*2.8, so P0 50
                // gives Y 137. Otherwise point holds (0,0) as a placeholder and has_prev_point is
                // still 0.
                if (this.checkBox_time_ctr0.Checked && (this.numericUpDown_time_ctr_S0.Value > 0M))
                {
                    point.X = 0x23;
                    point.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P0.Value) * 2.8));
                    has_prev_point = (byte)(has_prev_point + 1);
                }
                else
                {
                    point.X = 0;
                    point.Y = 0;
                }
                // Each pass visits slots 1 to 7 in order. With checkBox_circulate on, passes
                // repeat and the sequence is laid end to end along the axis. In that case only the
                // cap checks inside the slot blocks end the method.
                while (minutes_so_far < cap_minutes)
                {
                    // A slot counts only when it is checked and its hours plus minutes are above
                    // zero. A skipped slot adds no step and no gap, so the next active slot starts
                    // at the same X.
                    if (this.checkBox_time_ctr1.Checked && ((this.numericUpDown_time_ctr_H1.Value + this.numericUpDown_time_ctr_M1.Value) > 0M))
                    {
                        step_hours[1] = (ushort)this.numericUpDown_time_ctr_H1.Value;
                        step_minutes[1] = (ushort)this.numericUpDown_time_ctr_M1.Value;
                        step_levels[1] = (ushort)this.numericUpDown_time_ctr_P1.Value;
                        // X is the slot's start time, computed as 35 + minutes_so_far *
                        // px_per_hour / 60 and truncated. Example: 90 minutes gives 35 + 30 = 65
                        // at 20 px per hour, or 35 + 15 = 50 at 10 px per hour.
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P1.Value) * 2.8));
                        // has_prev_point stays 0 only while no previous point exists, that is, when slot 0
                        // did not supply a start. This avoids a line from (0,0). Later, point and
                        // point2 share the same X, so this line is the vertical step between two
                        // power levels.
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        // minutes_so_far is the running total in minutes (H*60 + M). Each slot's horizontal
                        // run starts where the previous one ended.
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H1.Value * 60M)) + this.numericUpDown_time_ctr_M1.Value)));
                        // When this slot reaches or passes the cap, its horizontal run is cut at X
                        // 335 and the method returns at once. On this path time_ctr_long_sum is
                        // not written.
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        // Draws the horizontal run at the slot's level, from its start X to its
                        // end X. point then becomes the start of the next slot's vertical step.
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        // Slot 1 adds 2 here and slots 2 to 7 add 4. The tests in this method only
                        // check whether has_prev_point is non-zero.
                        has_prev_point = (byte)(has_prev_point + 2);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    // Slots 2 to 7 repeat slot 1's steps, each with its own checkbox and spinners.
                    // A change to the mapping or to the cap handling has to be made in every
                    // block, in both branches.
                    if (this.checkBox_time_ctr2.Checked && ((this.numericUpDown_time_ctr_H2.Value + this.numericUpDown_time_ctr_M2.Value) > 0M))
                    {
                        step_hours[2] = (ushort)this.numericUpDown_time_ctr_H2.Value;
                        step_minutes[2] = (ushort)this.numericUpDown_time_ctr_M2.Value;
                        step_levels[2] = (ushort)this.numericUpDown_time_ctr_P2.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P2.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H2.Value * 60M)) + this.numericUpDown_time_ctr_M2.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr3.Checked && ((this.numericUpDown_time_ctr_H3.Value + this.numericUpDown_time_ctr_M3.Value) > 0M))
                    {
                        step_hours[3] = (ushort)this.numericUpDown_time_ctr_H3.Value;
                        step_minutes[3] = (ushort)this.numericUpDown_time_ctr_M3.Value;
                        step_levels[3] = (ushort)this.numericUpDown_time_ctr_P3.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P3.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H3.Value * 60M)) + this.numericUpDown_time_ctr_M3.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr4.Checked && ((this.numericUpDown_time_ctr_H4.Value + this.numericUpDown_time_ctr_M4.Value) > 0M))
                    {
                        step_hours[4] = (ushort)this.numericUpDown_time_ctr_H4.Value;
                        step_minutes[4] = (ushort)this.numericUpDown_time_ctr_M4.Value;
                        step_levels[4] = (ushort)this.numericUpDown_time_ctr_P4.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P4.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H4.Value * 60M)) + this.numericUpDown_time_ctr_M4.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr5.Checked && ((this.numericUpDown_time_ctr_H5.Value + this.numericUpDown_time_ctr_M5.Value) > 0M))
                    {
                        step_hours[5] = (ushort)this.numericUpDown_time_ctr_H5.Value;
                        step_minutes[5] = (ushort)this.numericUpDown_time_ctr_M5.Value;
                        step_levels[5] = (ushort)this.numericUpDown_time_ctr_P5.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P5.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H5.Value * 60M)) + this.numericUpDown_time_ctr_M5.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr6.Checked && ((this.numericUpDown_time_ctr_H6.Value + this.numericUpDown_time_ctr_M6.Value) > 0M))
                    {
                        step_hours[6] = (ushort)this.numericUpDown_time_ctr_H6.Value;
                        step_minutes[6] = (ushort)this.numericUpDown_time_ctr_M6.Value;
                        step_levels[6] = (ushort)this.numericUpDown_time_ctr_P6.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P6.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H6.Value * 60M)) + this.numericUpDown_time_ctr_M6.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    // Slot 7 is the last slot of a pass. After it, the code below either forces a
                    // minimal schedule, holds the last level to the edge, or lets another pass
                    // begin.
                    if (this.checkBox_time_ctr7.Checked && ((this.numericUpDown_time_ctr_H7.Value + this.numericUpDown_time_ctr_M7.Value) > 0M))
                    {
                        step_hours[7] = (ushort)this.numericUpDown_time_ctr_H7.Value;
                        step_minutes[7] = (ushort)this.numericUpDown_time_ctr_M7.Value;
                        step_levels[7] = (ushort)this.numericUpDown_time_ctr_P7.Value;
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point2.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P7.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics1.DrawLine(pen2, point, point2);
                        }
                        point = point2;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H7.Value * 60M)) + this.numericUpDown_time_ctr_M7.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics1.DrawLine(pen2, point, point2);
                            return;
                        }
                        point2.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                        point = point2;
                        has_prev_point = (byte)(has_prev_point + 4);
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    // No slot added any time on this pass, so minutes_so_far would stay at 0 and
                    // the loop would never end. Turning on slot 1 with 1 minute lets it pass its
                    // active test on the next pass, provided H1 is not negative, so minutes_so_far
                    // can grow.
                    if (minutes_so_far == 0)
                    {
                        this.checkBox_time_ctr1.Checked = true;
                        this.numericUpDown_time_ctr_M1.Value = 1M;
                    }
                    else if (!this.checkBox_circulate.Checked)
                    {
                        // Without cycling, the last power level is held to the right edge, and
                        // setting minutes_so_far to the cap ends the loop. In this case time_ctr_long_sum
                        // receives the cap, not the sum of the durations.
                        minutes_so_far = cap_minutes;
                        point2.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                        graphics1.DrawLine(pen2, point, point2);
                    }
                    // With circulation on, this stores the running total after each full pass. If
                    // a later pass returns from a slot block at the cap, the value from the
                    // previous pass is the one that remains. If the very first pass reaches the
                    // cap, the field is not written during this call at all.
                    this.time_ctr_long_sum = minutes_so_far;
                }
            }
            else
            {
                // Midnight mode runs the same slot walk on a clock axis: 15 px per hour, a cap of
                // 1200 minutes (20 hours) and X 35 at 15:00. This is the mapping paint_middleline
                // uses, so the marker and the curve share one scale.
                double px_per_hour = 0.0;
                ushort cap_minutes;
                ushort minutes_so_far = 0;
                ushort[] step_hours = new ushort[8];
                ushort[] step_minutes = new ushort[8];
                ushort[] step_levels = new ushort[8];
                byte has_prev_point = 0;
                ushort grid_pos = 0;
                Graphics graphics = this.tabPage2_2.CreateGraphics();
                Pen pen3 = new Pen(Color.CadetBlue);
                graphics.DrawLine(pen3, 0x23, 5, 0x23, 0x115);
                graphics.DrawLine(pen3, 0x23, 0x115, 0x14f, 0x115);
                Point point3 = new Point(0, 0);
                Point point4 = new Point(0, 0);
                Pen pen4;
                if (this.bOsramver)
                {
                    pen4 = new Pen(Color.Orange, 2f);
                }
                else if (this.bACUITY)
                {
                    pen4 = new Pen(Color.FromArgb(6, 0x98, 0xd6), 2f);
                }
                else
                {
                    pen4 = new Pen(Color.RoyalBlue, 2f);
                }
                this.check_time_ctl_P_min();
                pen3.DashStyle = DashStyle.DashDot;
                // Vertical grid lines are drawn every 15 px, one per hour, from X 50 to X 335, 20
                // lines in all.
                for (grid_pos = 0x32; grid_pos <= 0x14f; grid_pos = (ushort)(grid_pos + 15))
                {
                    graphics.DrawLine(pen3, grid_pos, 5, grid_pos, 0x115);
                }
                for (grid_pos = 5; grid_pos < 0x115; grid_pos = (ushort)(grid_pos + 0x1c))
                {
                    graphics.DrawLine(pen3, 0x23, grid_pos, 0x14f, grid_pos);
                }
                this.label_time_graphic_0.Location = new Point(3, 280);
                this.label_time_graphic_1.Location = new Point(3, 0xfc);
                this.label_time_graphic_2.Location = new Point(3, 0xe0);
                this.label_time_graphic_3.Location = new Point(3, 0xc4);
                this.label_time_graphic_4.Location = new Point(3, 0xa8);
                this.label_time_graphic_5.Location = new Point(3, 140);
                this.label_time_graphic_6.Location = new Point(3, 0x70);
                this.label_time_graphic_7.Location = new Point(3, 0x54);
                this.label_time_graphic_8.Location = new Point(3, 0x38);
                this.label_time_graphic_9.Location = new Point(3, 0x1c);
                this.label_time_graphic_10.Location = new Point(1, 4);
                // The labels move to a 30 px spacing, one per two hours. Each sits 14 px left of
                // the X of its hour: H0 at 21 for X 35, and H10 at 321 for X 335.
                this.label_time_H0.Location = new Point(0x15, 0x12a);
                this.label_time_H1.Location = new Point(0x33, 0x12a);
                this.label_time_H2.Location = new Point(0x51, 0x12a);
                this.label_time_H3.Location = new Point(0x6f, 0x12a);
                this.label_time_H4.Location = new Point(0x8d, 0x12a);
                this.label_time_H5.Location = new Point(0xab, 0x12a);
                this.label_time_H6.Location = new Point(0xc9, 0x12a);
                this.label_time_H7.Location = new Point(0xe7, 0x12a);
                this.label_time_H8.Location = new Point(0x105, 0x12a);
                this.label_time_H9.Location = new Point(0x123, 0x12a);
                this.label_time_H10.Location = new Point(0x141, 0x12a);
                // Only H0 to H10 are needed for 15:00 to 11:00. The others are hidden here and
                // made visible again by the other branch.
                this.label_time_H11.Visible = false;
                this.label_time_H12.Visible = false;
                this.label_time_H13.Visible = false;
                this.label_time_H14.Visible = false;
                this.label_time_H15.Visible = false;
                this.label_time_H.Visible = false;
                // The labels read two-hour clock times across midnight. 11:00 sits at X 335, which
                // is 20 hours after 15:00 at X 35.
                this.label_time_H0.Text = "15:00";
                this.label_time_H1.Text = "17:00";
                this.label_time_H2.Text = "19:00";
                this.label_time_H3.Text = "21:00";
                this.label_time_H4.Text = "23:00";
                this.label_time_H5.Text = "01:00";
                this.label_time_H6.Text = "03:00";
                this.label_time_H7.Text = "05:00";
                this.label_time_H8.Text = "07:00";
                this.label_time_H9.Text = "09:00";
                this.label_time_H10.Text = "11:00";
                px_per_hour = 15.0;
                cap_minutes = 0x4b0;
                minutes_so_far = 0;
                has_prev_point = 0;
                if (this.checkBox_time_ctr0.Checked && (this.numericUpDown_time_ctr_S0.Value > 0M))
                {
                    point3.X = 0x23;
                    point3.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P0.Value) * 2.8));
                    has_prev_point = (byte)(has_prev_point + 1);
                }
                else
                {
                    point3.X = 0;
                    point3.Y = 0;
                }
                while (minutes_so_far < cap_minutes)
                {
                    if (this.checkBox_time_ctr1.Checked && ((this.numericUpDown_time_ctr_H1.Value + this.numericUpDown_time_ctr_M1.Value) > 0M))
                    {
                        step_hours[1] = (ushort)this.numericUpDown_time_ctr_H1.Value;
                        step_minutes[1] = (ushort)this.numericUpDown_time_ctr_M1.Value;
                        step_levels[1] = (ushort)this.numericUpDown_time_ctr_P1.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P1.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H1.Value * 60M)) + this.numericUpDown_time_ctr_M1.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            // The marker is drawn after the final cut-off run, so the dashed line,
                            // the baseline span and the bar end up on top of the curve when the
                            // method returns here.
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 2);
                        // paint_middleline is called after every active slot, so the marker is
                        // drawn several times per call. Each redraw lands at the same position,
                        // because nothing here changes MiddHour, MiddMinu or the other inputs it
                        // reads.
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr2.Checked && ((this.numericUpDown_time_ctr_H2.Value + this.numericUpDown_time_ctr_M2.Value) > 0M))
                    {
                        step_hours[2] = (ushort)this.numericUpDown_time_ctr_H2.Value;
                        step_minutes[2] = (ushort)this.numericUpDown_time_ctr_M2.Value;
                        step_levels[2] = (ushort)this.numericUpDown_time_ctr_P2.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P2.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H2.Value * 60M)) + this.numericUpDown_time_ctr_M2.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr3.Checked && ((this.numericUpDown_time_ctr_H3.Value + this.numericUpDown_time_ctr_M3.Value) > 0M))
                    {
                        step_hours[3] = (ushort)this.numericUpDown_time_ctr_H3.Value;
                        step_minutes[3] = (ushort)this.numericUpDown_time_ctr_M3.Value;
                        step_levels[3] = (ushort)this.numericUpDown_time_ctr_P3.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P3.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H3.Value * 60M)) + this.numericUpDown_time_ctr_M3.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr4.Checked && ((this.numericUpDown_time_ctr_H4.Value + this.numericUpDown_time_ctr_M4.Value) > 0M))
                    {
                        step_hours[4] = (ushort)this.numericUpDown_time_ctr_H4.Value;
                        step_minutes[4] = (ushort)this.numericUpDown_time_ctr_M4.Value;
                        step_levels[4] = (ushort)this.numericUpDown_time_ctr_P4.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P4.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H4.Value * 60M)) + this.numericUpDown_time_ctr_M4.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr5.Checked && ((this.numericUpDown_time_ctr_H5.Value + this.numericUpDown_time_ctr_M5.Value) > 0M))
                    {
                        step_hours[5] = (ushort)this.numericUpDown_time_ctr_H5.Value;
                        step_minutes[5] = (ushort)this.numericUpDown_time_ctr_M5.Value;
                        step_levels[5] = (ushort)this.numericUpDown_time_ctr_P5.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P5.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H5.Value * 60M)) + this.numericUpDown_time_ctr_M5.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr6.Checked && ((this.numericUpDown_time_ctr_H6.Value + this.numericUpDown_time_ctr_M6.Value) > 0M))
                    {
                        step_hours[6] = (ushort)this.numericUpDown_time_ctr_H6.Value;
                        step_minutes[6] = (ushort)this.numericUpDown_time_ctr_M6.Value;
                        step_levels[6] = (ushort)this.numericUpDown_time_ctr_P6.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P6.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H6.Value * 60M)) + this.numericUpDown_time_ctr_M6.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (this.checkBox_time_ctr7.Checked && ((this.numericUpDown_time_ctr_H7.Value + this.numericUpDown_time_ctr_M7.Value) > 0M))
                    {
                        step_hours[7] = (ushort)this.numericUpDown_time_ctr_H7.Value;
                        step_minutes[7] = (ushort)this.numericUpDown_time_ctr_M7.Value;
                        step_levels[7] = (ushort)this.numericUpDown_time_ctr_P7.Value;
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        point4.Y = 0x115 - ((int)(((double)this.numericUpDown_time_ctr_P7.Value) * 2.8));
                        if (has_prev_point > 0)
                        {
                            graphics.DrawLine(pen4, point3, point4);
                        }
                        point3 = point4;
                        minutes_so_far = (ushort)(minutes_so_far + ((ushort)(((int)(this.numericUpDown_time_ctr_H7.Value * 60M)) + this.numericUpDown_time_ctr_M7.Value)));
                        if (minutes_so_far >= cap_minutes)
                        {
                            point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                            graphics.DrawLine(pen4, point3, point4);
                            this.paint_middleline();
                            return;
                        }
                        point4.X = 0x23 + ((int)(minutes_so_far * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                        point3 = point4;
                        has_prev_point = (byte)(has_prev_point + 4);
                        this.paint_middleline();
                    }
                    else
                    {
                        step_hours[1] = step_minutes[1] = step_levels[1] = 0;
                    }
                    if (minutes_so_far == 0)
                    {
                        this.checkBox_time_ctr1.Checked = true;
                        this.numericUpDown_time_ctr_M1.Value = 1M;
                    }
                    else if (!this.checkBox_circulate.Checked)
                    {
                        // This follows the same end-of-pass rule as the other branch. Without
                        // circulation, the last level is held out to 11:00 at X 335 and the loop
                        // ends.
                        minutes_so_far = cap_minutes;
                        point4.X = 0x23 + ((int)(cap_minutes * (px_per_hour / 60.0)));
                        graphics.DrawLine(pen4, point3, point4);
                    }
                    this.time_ctr_long_sum = minutes_so_far;
                }
                // Reached when the loop ends without a slot hitting the cap. The marker is then
                // drawn last here as well.
                this.paint_middleline();
            }
        }

        /// <summary>
        /// The handler does no drawing itself; it only sets flag_count_paint_time_curve to 2. The
        /// curve and marker are drawn through CreateGraphics, not e.Graphics, so they are not part
        /// of this paint pass and are wiped when the page repaints its background.
        /// </summary>
        private void tabPage2_2_Paint(object sender, PaintEventArgs e)
        {
            this.flag_count_paint_time_curve = 2;
        }
    }
}
