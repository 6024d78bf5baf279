/*
 * Runs the form's serial exchange with the programmer and the driver from one periodic tick. Each
 * tick counts down repaint requests, keeps a clock, fades the status label, turns replies already
 * held in read_byte into control values, and handles timeouts. Reply decoding only runs on the
 * tick where time_tick reaches 20. There, flag_read_ok picks which reply layout to read at offset
 * send_long, and flag_send == 7 decodes a raw frame that the flag_send == 6 timeout path read
 * earlier. Timeout handling runs when time1_count reaches read_time_out; for flag_send == 1 it
 * probes COM ports from the current number downward. Decoded parameter blocks use Jobs to chain
 * further reads: soft start, then timing delay, then power curve.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace WindowsApplication2
{
	public partial class Window_LED_Programer : Form
	{
		/// <summary>
		/// Tick handler and the only driver of the reply and timeout state machine in this file.
		/// Two state fields steer it: flag_read_ok, which names a reply waiting to be decoded, and
		/// flag_send, which names the request waiting for an answer. An early return inside the
		/// reply branches also skips the name, click and timeout counters for that tick.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			// Only overwritten in the port scan, where it becomes "COM" plus the number being
			// probed.
			string port_name = "COM1";
			// Sixteen bytes are allocated, but only the first six are filled and written by the
			// port probe.
			byte[] probe_frame = new byte[16];
			// Collects problems found while decoding a raw frame. Bit 1 is a bad series, bit 4 too
			// many time steps and bit 8 adaptive values out of range. Each set bit shows one
			// message box after decoding.
			byte error_bits = 0;
			ushort max_current = 0;
			byte sum = 0;
			byte received_sum = 0;
			// BytesToRead is cast to byte here, so only its low 8 bits are kept. For example, 300
			// waiting bytes read as 44.
			byte bytes_waiting = 0;
			byte b12;
			uint counter = 0U;
			// Repaint countdowns delay a repaint until the counter reaches zero. A value of 3
			// repaints on the third tick, and a value of 1 repaints on the next tick.
			if (this.flag_count_paint_time_curve > 0)
			{
				this.flag_count_paint_time_curve -= 1;
				if (this.flag_count_paint_time_curve == 0)
				{
					this.paint_time_curve();
				}
			}
			if (this.flag_count_paint_tabPage1 > 0)
			{
				this.flag_count_paint_tabPage1 -= 1;
				if (this.flag_count_paint_tabPage1 == 0)
				{
					this.paint_tabPage1_curve();
				}
			}
			// time_tick counts ticks from 0 to 20. Tick 10 only steps the label colour and calls
			// set_timeData(0, 0). Tick 20 also advances the clock and does all reply decoding, so
			// a reply flagged in between waits for the next 20th tick.
			this.time_tick += 1;
			if (this.time_tick == 10)
			{
				// Half-way fade step. Red or Green goes to BlueViolet, then to YellowGreen, then
				// to DimGray. Other colours are left for the 20-tick step.
				if (this.label_connect_status.ForeColor == Color.Red || this.label_connect_status.ForeColor == Color.Green)
				{
					this.label_connect_status.ForeColor = Color.BlueViolet;
				}
				else if (this.label_connect_status.ForeColor == Color.BlueViolet)
				{
					this.label_connect_status.ForeColor = Color.YellowGreen;
				}
				else if (this.label_connect_status.ForeColor == Color.YellowGreen)
				{
					this.label_connect_status.ForeColor = Color.DimGray;
					// In mode 1, the Chinese success text is swapped for a prompt once the fade
					// reaches DimGray. The English "Succeed" text does not match, so it stays.
					if (this.bProduceOrUser == 1 && this.label_connect_status.Text == "配置成功")
						this.label_connect_status.Text = "请操作";
				}
				// The second argument is 0 here. The parameter reply below calls set_timeData with
				// 1 and the mode byte at offset 128.
				this.set_timeData(0,0);

			}
			else if (this.time_tick >= 20)
			{
				// Restarting at 0 makes the next half-way step fall on tick 10 again.
				this.time_tick = 0;
				if (this.flag_save_ok == 1)
				{
					this.flag_save_ok = 0;
				}
				// Clock rollover. For example, 23:59:59 plus one step becomes 00:00:00, because
				// each unit wraps before the next one is incremented.
				this.time_S += 1;
				if (this.time_S >= 60)
				{
					this.time_S = 0;
					this.time_M += 1;
					if (this.time_M >= 60)
					{
						this.time_M = 0;
						this.time_H += 1;
						if (this.time_H >= 24)
						{
							this.time_H = 0;
						}
					}
				}
				// Full fade cycle. Red or Green goes to BlueViolet, YellowGreen, Gray,
				// LightSkyBlue and DimGray in turn. DimGray has no branch, so the label settles
				// there until a new result sets Red or Green.
				if (this.label_connect_status.ForeColor == Color.Red || this.label_connect_status.ForeColor == Color.Green)
				{
					this.label_connect_status.ForeColor = Color.BlueViolet;
				}
				else if (this.label_connect_status.ForeColor == Color.BlueViolet)
				{
					this.label_connect_status.ForeColor = Color.YellowGreen;
				}
				else if (this.label_connect_status.ForeColor == Color.YellowGreen)
				{
					this.label_connect_status.ForeColor = Color.Gray;
				}
				else if (this.label_connect_status.ForeColor == Color.Gray)
				{
					this.label_connect_status.ForeColor = Color.LightSkyBlue;
				}
				else if (this.label_connect_status.ForeColor == Color.LightSkyBlue)
				{
					this.label_connect_status.ForeColor = Color.DimGray;
				}
				// Reply 3 is the main parameter block. Its values sit on every second byte from
				// send_long, so field k is read at send_long + 2k. The flag is cleared first, so
				// an early return below drops this reply and does not retry it.
				if (this.flag_read_ok == 3)
				{
					this.flag_read_ok = 0;
					// The largest offset read below is send_long + 142. Any larger send_long
					// returns at once and skips every later step of this tick.
					if (this.send_long > 100)
					{
						return;
					}
					// The model word from offsets 68 and 70 goes through contuneGo first. A false
					// result returns before any control is touched.
					if(contuneGo( (ulong)read_byte[send_long + 68] << 8
										| read_byte[send_long + 70]
						) == false)
						return;
					// The set-current word is big-endian. For example, 0x01 then 0xFF gives 511,
					// which is later divided by 1023 to give about 0.5 of full scale.
					this.I_set_16_data = (ushort)(((this.read_byte[this.send_long] << 8) & 65280) | (this.read_byte[this.send_long + 2] & 255));
					// Both bytes at 255 clear Jobs. Both at 0 keep the previous Jobs value.
					// Anything else replaces it; for example, 0x00 and 0x05 give 5. The masks 1,
					// 2, 4 and 8 passed to Check_jobs at the end choose the follow-up reads.
					if (this.read_byte[this.send_long + 62] == 255 && this.read_byte[this.send_long + 64] == 255)
					{
						this.Jobs = 0U;
					}
					else
					{
						if (this.read_byte[this.send_long + 62] != 0 || this.read_byte[this.send_long + 64] != 0)
						{
							this.Jobs = ((uint)this.read_byte[this.send_long + 62] << 8) + (uint)this.read_byte[this.send_long + 64];
						}
					}
					this.tb_jobs.Text = Convert.ToString(this.Jobs);
					// This is the same 16-bit value that was passed to contuneGo. A model at or
					// above model_count[0] falls back to index 0.
					this.driver_model = ((ulong)this.read_byte[this.send_long + 68] << 8) | this.read_byte[this.send_long + 70];
					if (this.driver_model < (ulong)this.model_count[0])
					{
						this.comboBox_model.SelectedIndex = (int)this.driver_model;
					}
					else
					{
						this.comboBox_model.SelectedIndex = 0;
					}
					// The maximum comes from max_I_buf row 0 at the chosen model index, so the
					// combo box must be set before this line.
					this.textBox_Max100_I.Text = Convert.ToString(this.max_I_buf[0, this.comboBox_model.SelectedIndex]);
					// GetAdjustCurrent receives the model index, the set word scaled to 0..1 and
					// the model maximum. Its float result is truncated to ushort for display.
					float set_current = this.GetAdjustCurrent((ushort)this.comboBox_model.SelectedIndex, this.I_set_16_data / 1023f, this.max_I_buf[0, this.comboBox_model.SelectedIndex]);
					this.textBox_Set100_I.Text = Convert.ToString((ushort)set_current);
					this.textBox_min_value.Text = Convert.ToString(this.read_byte[this.send_long + 4]);
					// "0--10V" is written first as the default. The bits at offset 6 and the
					// voltage code at offset 60 below can overwrite it.
					if (!this.bDeltaVer)
					{
						this.comboBox_dimming_vol.Text = "0--10V";
					}
					// Offset 6, bits 0-1: a value of 1 clears output-off and a value of 2 sets it.
					// Values 0 and 3 leave the checkbox as it was. The voltage text for the brand
					// flags follows the same split.
					if ((this.read_byte[this.send_long + 6] & 3) == 1)
					{
						if (this.bOsramver || this.bACUITY || this.bDeltaVer)
						{
							this.comboBox_dimming_vol.Text = "1--10V";
						}
						this.checkBox_output_off_enable.Checked = false;
					}
					else if ((this.read_byte[this.send_long + 6] & 3) == 2)
					{
						if (this.bOsramver || this.bACUITY)
						{
							this.comboBox_dimming_vol.Text = "0--10V";
						}
						this.checkBox_output_off_enable.Checked = true;
					}
					// Bits 2-3 pick line dimming (4) or timer dimming (8). Values 0 and 12 leave
					// both checkboxes unchanged.
					if ((this.read_byte[this.send_long + 6] & 12) == 4)
					{
						this.checkBox_Dim_line.Checked = true;
						this.checkBox_Dim_timer.Checked = false;
					}
					else if ((this.read_byte[this.send_long + 6] & 12) == 8)
					{
						this.checkBox_Dim_timer.Checked = true;
						this.checkBox_Dim_line.Checked = false;
					}
					// Bit 4 alone sets the lock checkbox.
					if ((this.read_byte[this.send_long + 6] & 16) == 16)
					{
						this.checkBox_LockDriver.Checked = true;
					}
					else
					{
						this.checkBox_LockDriver.Checked = false;
					}
					this.textBox_off_value.Text = Convert.ToString(this.read_byte[this.send_long + 8]);
					this.textBox_on_value.Text = Convert.ToString(this.read_byte[this.send_long + 10]);
					// NumericUpDown throws when a value lies outside its Minimum and Maximum. The
					// catch reports this, and any steps already written before the throw stay
					// written.
					try
					{
						bool steps_valid = true;
						// Seven steps lie 6 bytes apart, each made of hour, minute and percent.
						// One step with hour above 20, minute above 59 or percent above 100 skips
						// every write in the block, S0 and P0 included.
						for (byte step = 0; step < 7; step += 1)
						{
							if (this.read_byte[this.send_long + 16 + step * 6] > 20 || this.read_byte[this.send_long + 18 + step * 6] > 59 || this.read_byte[this.send_long + 20 + step * 6] > 100)
							{
								steps_valid = false;
								break;
							}
						}
						if (steps_valid)
						{
							// S0 is only taken when it is 0-10 and P0 only when it is 0-100.
							// Otherwise they keep their previous values.
							if (this.read_byte[this.send_long + 12] >= 0 && this.read_byte[this.send_long + 12] <= 10)
							{
								this.numericUpDown_time_ctr_S0.Value = (decimal)this.read_byte[this.send_long + 12];
							}
							if (this.read_byte[this.send_long + 14] >= 0 && this.read_byte[this.send_long + 14] <= 100)
							{
								this.numericUpDown_time_ctr_P0.Value = (decimal)this.read_byte[this.send_long + 14];
							}
							// Step n uses offsets 16 + 6(n-1) for the hour, 18 + 6(n-1) for the
							// minute and 20 + 6(n-1) for the percent.
							this.numericUpDown_time_ctr_H1.Value = (decimal)this.read_byte[this.send_long + 16];
							this.numericUpDown_time_ctr_M1.Value = (decimal)this.read_byte[this.send_long + 18];
							this.numericUpDown_time_ctr_P1.Value = (decimal)this.read_byte[this.send_long + 20];
							this.numericUpDown_time_ctr_H2.Value = (decimal)this.read_byte[this.send_long + 22];
							this.numericUpDown_time_ctr_M2.Value = (decimal)this.read_byte[this.send_long + 24];
							this.numericUpDown_time_ctr_P2.Value = (decimal)this.read_byte[this.send_long + 26];
							this.numericUpDown_time_ctr_H3.Value = (decimal)this.read_byte[this.send_long + 28];
							this.numericUpDown_time_ctr_M3.Value = (decimal)this.read_byte[this.send_long + 30];
							this.numericUpDown_time_ctr_P3.Value = (decimal)this.read_byte[this.send_long + 32];
							this.numericUpDown_time_ctr_H4.Value = (decimal)this.read_byte[this.send_long + 34];
							this.numericUpDown_time_ctr_M4.Value = (decimal)this.read_byte[this.send_long + 36];
							this.numericUpDown_time_ctr_P4.Value = (decimal)this.read_byte[this.send_long + 38];
							this.numericUpDown_time_ctr_H5.Value = (decimal)this.read_byte[this.send_long + 40];
							this.numericUpDown_time_ctr_M5.Value = (decimal)this.read_byte[this.send_long + 42];
							this.numericUpDown_time_ctr_P5.Value = (decimal)this.read_byte[this.send_long + 44];
							this.numericUpDown_time_ctr_H6.Value = (decimal)this.read_byte[this.send_long + 46];
							this.numericUpDown_time_ctr_M6.Value = (decimal)this.read_byte[this.send_long + 48];
							this.numericUpDown_time_ctr_P6.Value = (decimal)this.read_byte[this.send_long + 50];
							this.numericUpDown_time_ctr_H7.Value = (decimal)this.read_byte[this.send_long + 52];
							this.numericUpDown_time_ctr_M7.Value = (decimal)this.read_byte[this.send_long + 54];
							this.numericUpDown_time_ctr_P7.Value = (decimal)this.read_byte[this.send_long + 56];
						}
					}
					catch (Exception ex)
					{
						// The message is shown and decoding goes on, so the rest of the block is
						// still applied.
						MessageBox.Show(ex.Message + "   错误：返回的时控参数超出范围，本次读取的时控参数可视作无效");
					}
					//=========读取时控参数后，刻度界面变化=============
					this.JudgeTimeStepChecked();
					//=========读取内置时控参数=============
					this.set_timeData(1, read_byte[this.send_long + 128]);
					// The mode byte at offset 128 picks the checkboxes: 1 gives update-time
					// dimming and 2 gives midnight. Any other value gives update-time only for the
					// Osram or ACUITY flags, and neither checkbox otherwise.
					if (this.read_byte[this.send_long + 128] == 1)
					{
						this.checkBox_update_time_dimming.Checked = true;
						this.checkBox_enable__middnight.Checked = false;
					}
					else if (this.read_byte[this.send_long + 128] == 2)
					{
						this.checkBox_update_time_dimming.Checked = false;
						this.checkBox_enable__middnight.Checked = true;
					}
					else
					{
                        if (bOsramver || bACUITY)
                            checkBox_update_time_dimming.Checked = true;
                        else
                            checkBox_update_time_dimming.Checked = false;
                        checkBox_enable__middnight.Checked = false;
                    }
					// The reference day (1-15) goes only into the control whose checkbox was just
					// set above, so this step must follow the mode decoding. An out-of-range value
					// sets both controls to 10.
					if (this.read_byte[this.send_long + 130] <= 15 && this.read_byte[this.send_long + 130] > 0)
					{
						if (this.checkBox_update_time_dimming.Checked)
							this.numericUpDown1_adaptRefDay.Value = (decimal)this.read_byte[this.send_long + 130] ;
						if (this.checkBox_enable__middnight.Checked)
							this.numericUpDown_refDay2.Value = (decimal)this.read_byte[this.send_long + 130];
					}
					else
					{
						this.numericUpDown1_adaptRefDay.Value = 10;
						this.numericUpDown_refDay2.Value = 10;

					}
					// The midnight code holds the hour in bits 2-7 and quarter hours in bits 0-1.
					// For example, 94 gives hour 23 and quarter 2, shown as "23:30". A byte of 255
					// leaves the combo box untouched.
					if (this.read_byte[this.send_long + 132] != 255)
					{
						byte midnight_code = this.read_byte[this.send_long + 132];
						// Hours below 10 get a leading zero, so hour 5 shows as "05:".
						byte hour = (byte)(midnight_code >> 2);
						this.comboBox_MiddTime.Text = "";
						if (hour < 10)
						{
                            this.comboBox_MiddTime.Text = this.comboBox_MiddTime.Text + "0" + Convert.ToString(hour)+":";
                        }
                        else
						{
                            this.comboBox_MiddTime.Text = this.comboBox_MiddTime.Text + Convert.ToString(hour) + ":";
                        }
						if ((midnight_code & 3) == 0)
						{
							this.comboBox_MiddTime.Text = this.comboBox_MiddTime.Text + "00";
						}
						else
						{
							this.comboBox_MiddTime.Text = this.comboBox_MiddTime.Text + Convert.ToString((byte)((midnight_code & 3)*15));
						}
					}
					// Offset 134 holds the initial duration: the high nibble plus 7 gives the
					// hour, and the low nibble times 5 gives the minutes. For example, 0x36 gives
					// hour 10 and minute 30. Zero minutes show as "00", but other minutes get no
					// padding, so 5 shows as "5".
					if (this.read_byte[this.send_long + 134] != 255)
					{
						byte initial_duration = this.read_byte[this.send_long + 134];
						byte five_minute_steps = (byte)(initial_duration & 15);
						// The high nibble can only reach 15, so the hour text ranges from 7 to 22.
						this.comboBox_initrailTime_Hour.Text = Convert.ToString((byte)(((initial_duration & 240) >> 4) + 7));
						if (five_minute_steps == 0)
							this.comboBox_initrailTime_Minute.Text = "00"; 
						else
							comboBox_initrailTime_Minute.Text = Convert.ToString(five_minute_steps*5);
    				}
					// Only the high byte is checked against 255. The low byte at offset 138 is
					// always added in.
					if (this.read_byte[this.send_long + 136] != 255)
					{
                        // Total minutes, big-endian. For example, 0x01 and 0x2C give 300 minutes,
                        // shown as "5h 0m".
                        ushort minutes = (ushort)((this.read_byte[this.send_long + 136] << 8) + this.read_byte[this.send_long + 138]);
                        this.RealHour = (byte)(minutes / 60);
                        this.RealMinu = (byte)(minutes % 60);
                        this.textBox_realTime.Text = Convert.ToString(this.RealHour) + "h " + Convert.ToString(this.RealMinu ) + "m";
                    }
                    // AdjIH and AdjIL are updated only for values 0-100. Otherwise they keep
                    // earlier values, which the percentage step below still uses.
                    if (this.read_byte[this.send_long + 140] != 255)
                    {
                        if (this.read_byte[this.send_long + 140] <= 100)
                        {
                            this.AdjIH = this.read_byte[this.send_long + 140];
                        }
                    }
                    if (this.read_byte[this.send_long + 142] != 255)
                    {
                        if (this.read_byte[this.send_long + 142] <= 100)
                        {
                            this.AdjIL = this.read_byte[this.send_long + 142];
                        }
                    }
                    // AdjIH and AdjIL form a percentage with two decimals. For example, 98 and 5
                    // give 98.05. textBox_AdjustMaxI is divided by that percentage, with
                    // +0.44444445 as the rounding bias. For example, 1000 / 0.9805 + 0.444
                    // truncates to 1020.
                    // A box that holds no number leaves textBox_adjustTest as it is.
                    if (this.AdjIH <= 100 && this.AdjIL < 100 && this.AdjIH > 0 && short.TryParse(this.textBox_AdjustMaxI.Text, out short maxI))
                    {
                        int test_I = maxI;
                        string percent_text = Convert.ToString((int)this.AdjIH);
                        if (this.AdjIL < 10)
                        {
                            percent_text = percent_text + ".0" + Convert.ToString((int)this.AdjIL);
                        }
                        else
                        {
                            percent_text = percent_text + "." + Convert.ToString((int)this.AdjIL);
                        }
                        // Invariant culture keeps "." as the decimal separator, whatever the
                        // Windows locale.
                        double percent = double.Parse(percent_text, System.Globalization.CultureInfo.InvariantCulture);
                        test_I = (int)(test_I / (percent / 100.0) + 0.44444445);
                        this.textBox_adjustTest.Text = System.Convert.ToString(test_I);
                    }

                    // For these brand flags the shown OTP is the raw byte minus DeltaTC and
                    // DeltaOTP, capped at OTPSpecTc. For example, raw 130 with deltas 10 and 5
                    // gives 115; with a spec of 110 the box shows 110. The difference is cast to
                    // byte before the comparison.
                    if (this.bOsramver || this.bMINEBEXVer || this.bACUITY)
                    {
                        this.OTPSetTcX = (byte)(this.read_byte[this.send_long + 58] - this.DeltaTC - this.DeltaOTP);

                        // Only with bSYROVIOEurope is the stored OTPSetTcX also clamped to the
                        // spec. Other brands keep the larger value and only the text shows the
                        // cap.
                        if (this.OTPSetTcX >= this.OTPSpecTc)
                        {
                            this.textBox_OTP.Text = Convert.ToString((int)this.OTPSpecTc);
                            if (this.bSYROVIOEurope)
                            {
                                this.OTPSetTcX = this.OTPSpecTc;
                            }
                        }
                        else
                        {
                            this.textBox_OTP.Text = Convert.ToString((int)this.OTPSetTcX);
                        }
                    }
                    else
                        this.textBox_OTP.Text = Convert.ToString((int)this.read_byte[this.send_long + 58]);
                    // Bits 0-2 of offset 60 hold the voltage code: 1 is 10 V, 3 is 9 V, 0 is 5 V,
                    // 2 is 3.3 V, and 4-7 show "error". The Osram and ACUITY branch writes
                    // nothing, so the text chosen from offset 6 stays.
                    if ((this.read_byte[this.send_long + 60] & 7) <= 7)
                    {
                        if (this.bOsramver || this.bACUITY)
                        {

                        }
                        else if (this.bVSVer)
                        {
                            // For the VS and Delta flags, code 1 depends on output-off, which was
                            // decoded from offset 6 above. If it is checked the text is "0--10V";
                            // otherwise it is "1--10V".
                            if ((this.read_byte[this.send_long + 60] & 7) == 1)
                            {
                                if (this.checkBox_output_off_enable.Checked)
                                    this.comboBox_dimming_vol.Text = "0--10V";
                                else
                                    this.comboBox_dimming_vol.Text = "1--10V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 3)
                            {
                                this.comboBox_dimming_vol.Text = "0--9V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 0)
                            {
                                this.comboBox_dimming_vol.Text = "0--5V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 2)
                            {
                                this.comboBox_dimming_vol.Text = "0--3.3V";
                            }
                            else
                            {
                                this.comboBox_dimming_vol.Text = "error";
                            }
                        }
                        else if (this.bDeltaVer)
                        {
                            if ((this.read_byte[this.send_long + 60] & 7) == 1)
                            {
                                if (this.checkBox_output_off_enable.Checked)
                                    this.comboBox_dimming_vol.Text = "0--10V";
                                else
                                    this.comboBox_dimming_vol.Text = "1--10V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 3)
                            {
                                this.comboBox_dimming_vol.Text = "0--9V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 0)
                            {
                                this.comboBox_dimming_vol.Text = "0--5V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 2)
                            {
                                this.comboBox_dimming_vol.Text = "0--3.3V";
                            }
                            else
                            {
                                this.comboBox_dimming_vol.Text = "error";
                            }
                        }
                        else
                        {
                            // Other brands show code 1 as "0--10V" whatever output-off says.
                            if ((this.read_byte[this.send_long + 60] & 7) == 1)
                            {
                                this.comboBox_dimming_vol.Text = "0--10V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 3)
                            {
                                this.comboBox_dimming_vol.Text = "0--9V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 0)
                            {
                                this.comboBox_dimming_vol.Text = "0--5V";
                            }
                            else if ((this.read_byte[this.send_long + 60] & 7) == 2)
                            {
                                this.comboBox_dimming_vol.Text = "0--3.3V";
                            }
                            else
                            {
                                this.comboBox_dimming_vol.Text = "error";
                            }
                        }
                    }
                    else
                    {
                        this.comboBox_dimming_vol.Text = "error";
                        if (this.flag_language == 0)
                        {
                            MessageBox.Show("Dimming vol is wrong");
                        }
                        else
                        {
                            MessageBox.Show("调光电压错误");
                        }
                    }
                    // Bits 3 and 4: 0 is off, 8 is on; 24 (not updated) leaves the checkbox
                    // unchanged.
                    if ((this.read_byte[this.send_long + 60] & 24) == 0)
                    {
                        this.checkBox_enable_xx_compensate.Checked = false;
                    }
                    else if ((this.read_byte[this.send_long + 60] & 24) == 8)
                    {
                        this.checkBox_enable_xx_compensate.Checked = true;
                    }
                    // Bit 7 set means the byte is rejected: a message is shown and neither
                    // checkbox changes. Otherwise bit 5 sets reverse dimming and bit 6 sets the
                    // pull-up.
                    if ((this.read_byte[this.send_long + 60] & 128) == 0)
                    {
                        if ((this.read_byte[this.send_long + 60] & 32) == 0)
                        {
                            this.checkBox_enable_opposite.Checked = false;
                        }
                        else
                        {
                            this.checkBox_enable_opposite.Checked = true;
                        }
                        //反向调光是，可启用上拉
                        if ((this.read_byte[this.send_long + 60] & 64) == 0)
                        {
                            this.checkBox_enable_up_pull.Checked = false;
                        }
                        else
                        {

                            this.checkBox_enable_up_pull.Checked = true;

                        }

                    }
                    else
                    {
                        if (this.flag_language == 0)
                        {
                            MessageBox.Show("Reverse dimming is wrong");
                        }
                        else
                        {
                            MessageBox.Show("反向调光错误");
                        }
                    }
                    // Offset 74 is shared. Bit 5 is DVCC, bit 7 is compensation, and bits 0-4 are
                    // the first IP value decoded below.
                    if ((this.read_byte[this.send_long + 74] & 32) == 0)
                    {
                        this.checkBox_enable_DVCC.Checked = false;
                    }
                    else
                    {
                        this.checkBox_enable_DVCC.Checked = true;
                    }
                    if ((this.read_byte[this.send_long + 74] & 128) == 0)
                    {
                        this.checkBox_enable_compensate.Checked = false;
                    }
                    else
                    {
                        this.checkBox_enable_compensate.Checked = true;
                    }
                    // Fourteen kH/IP pairs start at offset 72, 4 bytes per pair. kH keeps the low
                    // 7 bits. IP keeps the low 5 bits plus 70, giving 70-101; for example, 0x0A
                    // shows as 80.
                    this.textBox_kH1.Text = Convert.ToString(this.read_byte[this.send_long + 72] & 127);
                    this.textBox_IP1.Text = Convert.ToString((this.read_byte[this.send_long + 74] & 31) + 70);
                    this.textBox_kH2.Text = Convert.ToString(this.read_byte[this.send_long + 76] & 127);
                    this.textBox_IP2.Text = Convert.ToString((this.read_byte[this.send_long + 78] & 31) + 70);
                    this.textBox_kH3.Text = Convert.ToString(this.read_byte[this.send_long + 80] & 127);
                    this.textBox_IP3.Text = Convert.ToString((this.read_byte[this.send_long + 82] & 31) + 70);
                    this.textBox_kH4.Text = Convert.ToString(this.read_byte[this.send_long + 84] & 127);
                    this.textBox_IP4.Text = Convert.ToString((this.read_byte[this.send_long + 86] & 31) + 70);
                    this.textBox_kH5.Text = Convert.ToString(this.read_byte[this.send_long + 88] & 127);
                    this.textBox_IP5.Text = Convert.ToString((this.read_byte[this.send_long + 90] & 31) + 70);
                    this.textBox_kH6.Text = Convert.ToString(this.read_byte[this.send_long + 92] & 127);
                    this.textBox_IP6.Text = Convert.ToString((this.read_byte[this.send_long + 94] & 31) + 70);
                    this.textBox_kH7.Text = Convert.ToString(this.read_byte[this.send_long + 96] & 127);
                    this.textBox_IP7.Text = Convert.ToString((this.read_byte[this.send_long + 98] & 31) + 70);
                    this.textBox_kH8.Text = Convert.ToString(this.read_byte[this.send_long + 100] & 127);
                    this.textBox_IP8.Text = Convert.ToString((this.read_byte[this.send_long + 102] & 31) + 70);
                    this.textBox_kH9.Text = Convert.ToString(this.read_byte[this.send_long + 104] & 127);
                    this.textBox_IP9.Text = Convert.ToString((this.read_byte[this.send_long + 106] & 31) + 70);
                    this.textBox_kH10.Text = Convert.ToString(this.read_byte[this.send_long + 108] & 127);
                    this.textBox_IP10.Text = Convert.ToString((this.read_byte[this.send_long + 110] & 31) + 70);
                    this.textBox_kH11.Text = Convert.ToString(this.read_byte[this.send_long + 112] & 127);
                    this.textBox_IP11.Text = Convert.ToString((this.read_byte[this.send_long + 114] & 31) + 70);
                    this.textBox_kH12.Text = Convert.ToString(this.read_byte[this.send_long + 116] & 127);
                    this.textBox_IP12.Text = Convert.ToString((this.read_byte[this.send_long + 118] & 31) + 70);
                    this.textBox_kH13.Text = Convert.ToString(this.read_byte[this.send_long + 120] & 127);
                    this.textBox_IP13.Text = Convert.ToString((this.read_byte[this.send_long + 122] & 31) + 70);
                    this.textBox_kH14.Text = Convert.ToString(this.read_byte[this.send_long + 124] & 127);
                    this.textBox_IP14.Text = Convert.ToString((this.read_byte[this.send_long + 126] & 31) + 70);
                    // Success is reported only after every field above is decoded. The green
                    // colour restarts the fade cycle.
                    if (this.flag_language == 0)
                    {
                        this.label_connect_status.Text = "Read data successfully";
                    }
                    else
                    {
                        this.label_connect_status.Text = "读取数据成功";
                    }
                    // DrawGSBC runs after the compensation boxes are filled, so it sees this
                    // reply's values.
                    this.label_connect_status.ForeColor = Color.Green;
                    DrawGSBC();
                    // The first follow-up read goes out after 500 ms; each extra block, once decoded,
                    // asks for the next one.
                    if (this.Check_jobs(this.Jobs, 1uL) ||(this.Check_jobs(this.Jobs, 2uL) && this.bProduceOrUser==1))
                    {

                        // Only the first matching job starts here, and Sleep holds this handler
                        // for 500 ms before the request. The soft-start reply (13) and the timing
                        // reply (14) later start the remaining jobs without any sleep.
                        Thread.Sleep(500);
                        ReadSoftStart();
                    }
                    else if (this.Check_jobs(this.Jobs, 4uL))
                    {
                        Thread.Sleep(500);
                        ReadTimingDelay();
                    }
                    else if (this.Check_jobs(this.Jobs, 8uL))
                    {
                        Thread.Sleep(500);
                        ReadPowerCurve();
                    }
				}
				else if (this.flag_read_ok == 2)
				{
					this.flag_read_ok = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "fail";
					}
					else
					{
						this.label_connect_status.Text = "失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_read_ok == 4)
				{
					this.flag_read_ok = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Succeed";
					}
					else
					{
						this.label_connect_status.Text = "配置成功";
					}
					this.label_connect_status.ForeColor = Color.Red;
					// The count is kept for the whole session. tb_progrmTimes shows the status
					// text, the count and a Chinese unit suffix, for example "Succeed：3 次".
					this.u32ProgramTimes += 1U;
					this.tb_progrmTimes.Text = this.label_connect_status.Text + "：" + Convert.ToString(this.u32ProgramTimes) + " 次";
				}
				else if (this.flag_read_ok == 5)
				{
					// Unlike the other replies, this one reads fixed indices rather than send_long
					// offsets. flag_read_ok is only cleared after contuneGo passes, so a false
					// result leaves it at 5 and the branch runs again on every later 20th tick.
					if(contuneGo( (ulong)read_byte[23] << 8
										| read_byte[25]
						) == false)
						return;
					// flag_connect_status 1 is what the flag_send == 2 branch later shows as
					// connected.
					this.flag_read_ok = 0;
					this.flag_connect_status = 1;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Connected";
					}
					else
					{
						this.label_connect_status.Text = "连接成功";
					}
					// Bytes 17-25, every second byte, form a 40-bit model value. All five bytes at
					// 255 give 0xFFFFFFFFFF, which skips the automatic read. Otherwise, in modes 1
					// and 2, clicking the read button starts a parameter read at once.
					if (((ulong)this.read_byte[17] << 32
					     | (ulong)this.read_byte[19] << 24
					     | (ulong)this.read_byte[21] << 16
					     | (ulong)this.read_byte[23] << 8
					     | (ulong)this.read_byte[25]) != 0xFFFFFFFFFFUL)
					{
						if (this.bProduceOrUser == 2 || this.bProduceOrUser == 1)
						{
							// PerformClick runs the button's Click handler synchronously inside
							// this tick.
							this.button_read_driver.PerformClick();
						}
					}

					this.label_connect_status.ForeColor = Color.Green;
					// The full 40-bit value is stored. It must be below model_count[0] to be used
					// as a combo index.
					this.driver_model = (ulong)this.read_byte[17] << 32
					                    | (ulong)this.read_byte[19] << 24
					                    | (ulong)this.read_byte[21] << 16
					                    | (ulong)this.read_byte[23] << 8
					                    | (ulong)this.read_byte[25];
					// A known model that differs from the selection just moves the selection. Only
					// when the selection already matches, or the model is out of range, does a
					// pending configuration go out through send_param_datas(0).
					if (this.comboBox_model.SelectedIndex != (int)this.driver_model && this.driver_model < (ulong)this.model_count[0])
					{
						if (this.driver_model < (ulong)this.model_count[0])
						{
							this.comboBox_model.SelectedIndex = (int)this.driver_model;
						}
						else
						{
							this.comboBox_model.SelectedIndex = 0;
						}
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Connected";
						}
						else
						{
							this.label_connect_status.Text = "连接成功";
						}
						this.label_connect_status.ForeColor = Color.Green;
					}
					else if (this.flag_connect_configure == 1)
					{
						this.send_param_datas(0);
					}

				}
				else if (this.flag_read_ok == 6)
				{
					// Reply 6 reports a lost connection in red.
					this.flag_read_ok = 0;
					
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Disconnected";
					}
					else
					{
						this.label_connect_status.Text = "未连接";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_read_ok == 9)
				{
					// Reply 9 holds temperatures, counters and the version. The offsets used go up
					// to send_long + 34, but the same send_long > 100 limit applies.
					this.flag_read_ok = 0;
					if (this.send_long > 100)
					{
						return;
					}
					// Temperatures above 120 or below 50 are shown as a bound instead of a value.
					// For the four brand flags every shown value, bounds included, is lowered by
					// DeltaTC; for example, raw 85 with DeltaTC 10 shows "75".
					if (this.read_byte[this.send_long + 2] > 120)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
                            this.textBox_current_temp.Text = ">" + Convert.ToString(120 - this.DeltaTC);

						}
						else
						{
							this.textBox_current_temp.Text = ">120";
						}
					}
					else if (this.read_byte[this.send_long + 2] < 50)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_current_temp.Text = "< " + Convert.ToString(50 - this.DeltaTC);
						}
						else
						{
							this.textBox_current_temp.Text = "< 50";
						}
					}
					else
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_current_temp.Text = Convert.ToString(this.read_byte[this.send_long + 2] - this.DeltaTC);
						}
						else
						{
							this.textBox_current_temp.Text = Convert.ToString(this.read_byte[this.send_long + 2]);
						}
					}
					// Four big-endian bytes masked to 20 bits, so the largest shown count is
					// 1048575. For example, 0x00 0x1F 0xFF 0xFF is shown as 1048575.
					counter = ((uint)this.read_byte[this.send_long + 4] << 24) + ((uint)this.read_byte[this.send_long + 6] << 16) + ((uint)this.read_byte[this.send_long + 8] << 8) + (uint)this.read_byte[this.send_long + 10];
					counter &= 1048575U;
					this.textBox_gwcs.Text = Convert.ToString(counter);
					// The same bound and DeltaTC rules apply to the readings at offsets 14, 18 and
					// 22.
					if (this.read_byte[this.send_long + 14] > 120)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
                            this.textBox_Nax_temp.Text = ">" + Convert.ToString(120 - this.DeltaTC);

						}
						else
						{
							this.textBox_Nax_temp.Text = ">120";
						}
					}
					else if (this.read_byte[this.send_long + 14] < 50)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Nax_temp.Text = "< " + Convert.ToString(50 - this.DeltaTC);
						}
						else
						{
							this.textBox_Nax_temp.Text = "< 50";
						}
					}
					else
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Nax_temp.Text = Convert.ToString(this.read_byte[this.send_long + 14] - this.DeltaTC);
						}
						else
						{
							this.textBox_Nax_temp.Text = Convert.ToString(this.read_byte[this.send_long + 14]);
						}
					}
					if (this.read_byte[this.send_long + 18] > 120)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
                            this.textBox_Max_temp_time1.Text = ">" + Convert.ToString(120 - this.DeltaTC);

						}
						else
						{
							this.textBox_Max_temp_time1.Text = ">120";
						}
					}
					else if (this.read_byte[this.send_long + 18] < 50)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Max_temp_time1.Text = "< " + Convert.ToString(50 - this.DeltaTC);
						}
						else
						{
							this.textBox_Max_temp_time1.Text = "< 50";
						}
					}
					else
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Max_temp_time1.Text = Convert.ToString(this.read_byte[this.send_long + 18] - this.DeltaTC);
						}
						else
						{
							this.textBox_Max_temp_time1.Text = Convert.ToString(this.read_byte[this.send_long + 18]);
						}
					}
					if (this.read_byte[this.send_long + 22] > 120)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
                            this.textBox_Max_temp_time0.Text = ">" + Convert.ToString(120 - this.DeltaTC);

						}
						else
						{
							this.textBox_Max_temp_time0.Text = ">120";
						}
					}
					else if (this.read_byte[this.send_long + 22] < 50)
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Max_temp_time0.Text = "< " + Convert.ToString(50 - this.DeltaTC);
						}
						else
						{
							this.textBox_Max_temp_time0.Text = "< 50";
						}
					}
					else
					{
						if (this.bOsramver || this.bVSVer || this.bMINEBEXVer || this.bACUITY)
						{
							this.textBox_Max_temp_time0.Text = Convert.ToString(this.read_byte[this.send_long + 22] - this.DeltaTC);
						}
						else
						{
							this.textBox_Max_temp_time0.Text = Convert.ToString(this.read_byte[this.send_long + 22]);
						}
					}
					// The work-time counter uses all 32 bits, with no mask.
					counter = ((uint)this.read_byte[this.send_long + 24] << 24) + ((uint)this.read_byte[this.send_long + 26] << 16) + ((uint)this.read_byte[this.send_long + 28] << 8) + (uint)this.read_byte[this.send_long + 30];
					this.textBox_work_time_Y.Text = Convert.ToString(counter);
					// The high version part is zero-padded to three digits: 7 shows "007" and 42
					// shows "042".
					if (this.read_byte[this.send_long + 32] > 99)
					{
						this.textBox_vesion_high.Text = Convert.ToString(this.read_byte[this.send_long + 32]);
					}
					else if (this.read_byte[this.send_long + 32] > 9)
					{
						this.textBox_vesion_high.Text = "0" + Convert.ToString(this.read_byte[this.send_long + 32]);
					}
					else
					{
						this.textBox_vesion_high.Text = "00" + Convert.ToString(this.read_byte[this.send_long + 32]);
					}
					// The byte is split into tens and units. For example, 23 shows "2.3".
					this.textBox_vesion.Text = Convert.ToString(this.read_byte[this.send_long + 34] / 10) + "." + Convert.ToString(this.read_byte[this.send_long + 34] % 10);
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Succeed";
					}
					else
					{
						this.label_connect_status.Text = "读取成功";
					}
					this.label_connect_status.ForeColor = Color.Green;
				}
				else if (this.flag_read_ok == 11)
				{
					this.flag_read_ok = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Read version failed";
					}
					else
					{
						this.label_connect_status.Text = "读取版本失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_read_ok == 12)
				{
					this.flag_read_ok = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "wrong model,please read it";
					}
					else
					{
						this.label_connect_status.Text = "型号错误，请读取驱动";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_read_ok == 13)
				{
					// Reply 13 is the soft-start block. It is decoded only when Jobs asked for
					// soft start, or for the PWM table in mode 1, so an unrequested reply still
					// shows success below.
					this.flag_read_ok = 0;
					if (this.Check_jobs(this.Jobs, 1uL))
					{
						// The high nibble of the first byte is the on flag; exactly 1 means on.
						// The low nibble 1-8 maps to combo index 0-7. For example, 0x13 gives
						// checked and index 2.
						if (this.read_byte[this.send_long] >> 4 == 1)
						{
							this.cb_softstart.Checked = true;
						}
						else
						{
							this.cb_softstart.Checked = false;
						}
						// Any other low nibble selects index 0 and shows a message. Decoding
						// continues after it.
						if ((this.read_byte[this.send_long] & 15) >= 1 && (this.read_byte[this.send_long] & 15) <= 8)
						{
							this.cb_time.SelectedIndex = (this.read_byte[this.send_long] & 15) - 1;
						}
						else
						{
							this.cb_time.SelectedIndex = 0;
							if (this.flag_language == 0)
							{
								MessageBox.Show("T2 is wrong");
							}
							else
							{
								MessageBox.Show("软启动时间2错误");
							}
						}
						// The soft-start output is taken only in 10-50. Otherwise the box keeps
						// its old text and a message is shown.
						if (this.read_byte[this.send_long + 2] >= 10 && this.read_byte[this.send_long + 2] <= 50)
						{
							this.tb_softstartOut.Text = Convert.ToString(this.read_byte[this.send_long + 2]);
						}
						else
						{
							if (this.flag_language == 0)
							{
								MessageBox.Show("SoftStart output is wrong");
							}
							else
							{
								MessageBox.Show("软启动输出值错误");
							}
						}
					}
					else if (this.Check_jobs(this.Jobs, 2uL) && this.bProduceOrUser == 1)
					{
						// Eleven big-endian words from offset 4 fill the PWM boxes in reverse,
						// tb_pwm11 first.
						this.tb_pwm11.Text = Convert.ToString((this.read_byte[this.send_long + 4] << 8) + this.read_byte[this.send_long + 6]);
						this.tb_pwm10.Text = Convert.ToString((this.read_byte[this.send_long + 8] << 8) + this.read_byte[this.send_long + 10]);
						this.tb_pwm9.Text = Convert.ToString((this.read_byte[this.send_long + 12] << 8) + this.read_byte[this.send_long + 14]);
						this.tb_pwm8.Text = Convert.ToString((this.read_byte[this.send_long + 16] << 8) + this.read_byte[this.send_long + 18]);
						this.tb_pwm7.Text = Convert.ToString((this.read_byte[this.send_long + 20] << 8) + this.read_byte[this.send_long + 22]);
						this.tb_pwm6.Text = Convert.ToString((this.read_byte[this.send_long + 24] << 8) + this.read_byte[this.send_long + 26]);
						this.tb_pwm5.Text = Convert.ToString((this.read_byte[this.send_long + 28] << 8) + this.read_byte[this.send_long + 30]);
						this.tb_pwm4.Text = Convert.ToString((this.read_byte[this.send_long + 32] << 8) + this.read_byte[this.send_long + 34]);
						this.tb_pwm3.Text = Convert.ToString((this.read_byte[this.send_long + 36] << 8) + this.read_byte[this.send_long + 38]);
						this.tb_pwm2.Text = Convert.ToString((this.read_byte[this.send_long + 40] << 8) + this.read_byte[this.send_long + 42]);
						this.tb_pwm1.Text = Convert.ToString((this.read_byte[this.send_long + 44] << 8) + this.read_byte[this.send_long + 46]);
					}
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Succeed";
					}
					else
					{
						this.label_connect_status.Text = "读取成功";
					}
					this.label_connect_status.ForeColor = Color.Green;
					// Chaining continues without a delay: timing delay if Jobs asks for it, else
					// power curve.
					if (this.Check_jobs(this.Jobs, 4uL)) ReadTimingDelay();
					else if (this.Check_jobs(this.Jobs, 8uL)) ReadPowerCurve();
				}
				else if (this.flag_read_ok == 14)
				{
					// Reply 14 holds the timing-delay flag and six delay bytes at offsets 2-12.
					this.flag_read_ok = 0;
					if (this.read_byte[this.send_long] == 1)
					{
						this.checkBox_TimingDelay.Checked = true;
					}
					else
					{
						this.checkBox_TimingDelay.Checked = false;
					}
					// check_TimingDelay decides each delay on its own. A rejected one is set to 5
					// and gets its own message, so one bad reply can show up to six message boxes.
					if (this.check_TimingDelay(this.read_byte[this.send_long + 2]))
					{
						this.nud_delay1.Value = (decimal)this.read_byte[this.send_long + 2];
					}
					else
					{
						this.nud_delay1.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay1 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时1错误");
						}
					}
					if (this.check_TimingDelay(this.read_byte[this.send_long + 4]))
					{
						this.nud_delay2.Value = (decimal)this.read_byte[this.send_long + 4];
					}
					else
					{
						this.nud_delay2.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay2 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时2错误");
						}
					}
					if (this.check_TimingDelay(this.read_byte[this.send_long + 6]))
					{
						this.nud_delay3.Value = (decimal)this.read_byte[this.send_long + 6];
					}
					else
					{
						this.nud_delay3.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay3 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时3错误");
						}
					}
					if (this.check_TimingDelay(this.read_byte[this.send_long + 8]))
					{
						this.nud_delay4.Value = (decimal)this.read_byte[this.send_long + 8];
					}
					else
					{
						this.nud_delay4.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay4 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时4错误");
						}
					}
					if (this.check_TimingDelay(this.read_byte[this.send_long + 10]))
					{
						this.nud_delay5.Value = (decimal)this.read_byte[this.send_long + 10];
					}
					else
					{
						this.nud_delay5.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay5 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时5错误");
						}
					}
					if (this.check_TimingDelay(this.read_byte[this.send_long + 12]))
					{
						this.nud_delay6.Value = (decimal)this.read_byte[this.send_long + 12];
					}
					else
					{
						this.nud_delay6.Value = 5;
						if (this.flag_language == 0)
						{
							MessageBox.Show("TimingDelay6 is wrong");
						}
						else
						{
							MessageBox.Show("定时延时6错误");
						}
					}
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Succeed";
					}
					else
					{
						this.label_connect_status.Text = "读取成功";
					}
					this.label_connect_status.ForeColor = Color.Green;
					// The power-curve read is the last link of the chain.
					if (this.Check_jobs(this.Jobs, 8uL)) ReadPowerCurve();
				}
				else if (this.flag_read_ok == 15)
				{
					// Reply 15 holds the power-curve data.
					this.flag_read_ok = 0;
					// Maximum power is a big-endian word at offsets 0 and 2. It is written outside
					// the try below.
					this.nud_maxpo1.Value = (decimal)(this.read_byte[this.send_long] << 8) + (decimal)this.read_byte[this.send_long + 2];
					// Thirteen big-endian words from offset 12 fill tb_val1-13. On any exception,
					// all thirteen boxes become "0", including those already filled.
					try
					{
						this.tb_val1.Text = Convert.ToString((this.read_byte[this.send_long + 12] << 8) + this.read_byte[this.send_long + 14]);
						this.tb_val2.Text = Convert.ToString((this.read_byte[this.send_long + 16] << 8) + this.read_byte[this.send_long + 18]);
						this.tb_val3.Text = Convert.ToString((this.read_byte[this.send_long + 20] << 8) + this.read_byte[this.send_long + 22]);
						this.tb_val4.Text = Convert.ToString((this.read_byte[this.send_long + 24] << 8) + this.read_byte[this.send_long + 26]);
						this.tb_val5.Text = Convert.ToString((this.read_byte[this.send_long + 28] << 8) + this.read_byte[this.send_long + 30]);
						this.tb_val6.Text = Convert.ToString((this.read_byte[this.send_long + 32] << 8) + this.read_byte[this.send_long + 34]);
						this.tb_val7.Text = Convert.ToString((this.read_byte[this.send_long + 36] << 8) + this.read_byte[this.send_long + 38]);
						this.tb_val8.Text = Convert.ToString((this.read_byte[this.send_long + 40] << 8) + this.read_byte[this.send_long + 42]);
						this.tb_val9.Text = Convert.ToString((this.read_byte[this.send_long + 44] << 8) + this.read_byte[this.send_long + 46]);
						this.tb_val10.Text = Convert.ToString((this.read_byte[this.send_long + 48] << 8) + this.read_byte[this.send_long + 50]);
						this.tb_val11.Text = Convert.ToString((this.read_byte[this.send_long + 52] << 8) + this.read_byte[this.send_long + 54]);
						this.tb_val12.Text = Convert.ToString((this.read_byte[this.send_long + 56] << 8) + this.read_byte[this.send_long + 58]);
						this.tb_val13.Text = Convert.ToString((this.read_byte[this.send_long + 60] << 8) + this.read_byte[this.send_long + 62]);
					}
					catch
					{
						this.tb_val1.Text = "0";
						this.tb_val2.Text = "0";
						this.tb_val3.Text = "0";
						this.tb_val4.Text = "0";
						this.tb_val5.Text = "0";
						this.tb_val6.Text = "0";
						this.tb_val7.Text = "0";
						this.tb_val8.Text = "0";
						this.tb_val9.Text = "0";
						this.tb_val10.Text = "0";
						this.tb_val11.Text = "0";
						this.tb_val12.Text = "0";
						this.tb_val13.Text = "0";
					}
					// Exactly 1 at offset 64 enables the power limit; any other value clears it.
					if (this.read_byte[this.send_long + 64] == 1)
					{
						this.cb_maxpower.Checked = true;
					}
					else
					{
						this.cb_maxpower.Checked = false;
					}
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Succeed";
					}
					else
					{
						this.label_connect_status.Text = "读取恒功率参数成功";
					}
					this.label_connect_status.ForeColor = Color.Green;
				}
				// flag_send 7 means a raw frame passed its checksum in the flag_send == 6 timeout
				// path. Fields here use fixed indices: the 4 header bytes come first, and data
				// starts at index 4.
				if (this.flag_send == 7)
				{
					error_bits = 0;
					this.textBox_X.Text = Convert.ToString((int)this.read_num_now);
					this.textBox_file.Text = this.String_read_driver_test;
					try
					{
						// flag_read_ok is held at 7 while decoding. The catches and the step-count
						// check reset it to 0; otherwise it stays 7, which no reply branch above
						// handles.
						this.flag_read_ok = 7;
						// b12 remembers the series index before decoding. Bits 5-7 of byte 4 give
						// 32→0, 64→1, 96→2, 128→3 and 160→4. Any other value resets series and
						// model to 0 and sets error bit 1.
						b12 = (byte)this.comboBox_series.SelectedIndex;
						if ((this.read_byte[4] & 224) == 32)
						{
							this.comboBox_series.SelectedIndex = 0;
						}
						else if ((this.read_byte[4] & 224) == 64)
						{
							this.comboBox_series.SelectedIndex = 1;
						}
						else if ((this.read_byte[4] & 224) == 96)
						{
							this.comboBox_series.SelectedIndex = 2;
						}
						else if ((this.read_byte[4] & 224) == 128)
						{
							this.comboBox_series.SelectedIndex = 3;
						}
						else if ((this.read_byte[4] & 224) == 160)
						{
							this.comboBox_series.SelectedIndex = 4;
						}
						else
						{
							this.comboBox_series.SelectedIndex = 0;
							this.comboBox_model.SelectedIndex = 0;
							error_bits += 1;
						}
						// change_model_follow_series is called only when the decoded series equals
						// the one selected before.
						if (b12 == (byte)this.comboBox_series.SelectedIndex)
						{
							this.change_model_follow_series();
						}
					}
					catch (Exception ex2)
					{
						MessageBox.Show(ex2.Message + "  read series");
						this.flag_read_ok = 0;
					}
					// Only the second assignment is used. max_current comes from bytes 7 and 8, in
					// milli-units, divided by 1000 for display.
					max_current = (ushort)((this.read_byte[5] << 8 & 65280) | (this.read_byte[6] & 255));
					max_current = (ushort)((this.read_byte[7] << 8 & 65280) | (this.read_byte[8] & 255));
					// The value is shown in whole units. For example, 0x05DC (1500) shows as
					// "1.5".
					this.textBox_Max_I.Text = Convert.ToString((float)(max_current / 1000d));
					// Byte 9 picks the dimming mode: 10 is line, 11 is timer, and 13 is timer with
					// compatible signal. Any other value checks both line and timer.
					if (this.read_byte[9] == 10)
					{
						this.checkBox_Dim_line.Checked = true;
						this.checkBox_Dim_timer.Checked = false;
						this.checkBox_compatible_signal_dimming.Checked = false;
					}
					else if (this.read_byte[9] == 11)
					{
						this.checkBox_Dim_line.Checked = false;
						this.checkBox_Dim_timer.Checked = true;
						this.checkBox_compatible_signal_dimming.Checked = false;
					}
					else if (this.read_byte[9] == 13)
					{
						this.checkBox_Dim_line.Checked = false;
						this.checkBox_Dim_timer.Checked = true;
						this.checkBox_compatible_signal_dimming.Checked = true;
					}
					else
					{
						this.checkBox_Dim_line.Checked = true;
						this.checkBox_Dim_timer.Checked = true;
						this.checkBox_compatible_signal_dimming.Checked = false;
					}
					// Byte 10: bit 7 turns soft start on, and the low 7 bits times 10 give the
					// value. For example, 0x85 gives checked and "50".
					if ((this.read_byte[10] & 128) == 0)
					{
						this.checkBox_soft_start.Checked = false;
					}
					else
					{
						this.checkBox_soft_start.Checked = true;
					}
					this.comboBox_soft_start_value.Text = Convert.ToString((this.read_byte[10] & 127) * 10);
					// A high nibble of 0xB in byte 11 sets sense direction. A low nibble of 5
					// picks gear 0, and anything else picks gear 1.
					if ((this.read_byte[11] & 240) == 176)
					{
						this.checkBox_sense_direction.Checked = true;
					}
					else
					{
						this.checkBox_sense_direction.Checked = false;
					}
					if ((this.read_byte[11] & 15) == 5)
					{
						this.comboBox_DIM_gear.SelectedIndex = 0;
					}
					else
					{
						this.comboBox_DIM_gear.SelectedIndex = 1;
					}
					// Byte 12: bit 7 is output-off and the low 7 bits are the minimum value.
					if ((this.read_byte[12] & 128) == 0)
					{
						this.checkBox_output_off_enable.Checked = false;
					}
					else
					{
						this.checkBox_output_off_enable.Checked = true;
					}
					// The minimum, off and on values above 100 are replaced by 10 without setting
					// an error bit.
					b12 = (byte)(this.read_byte[12] & 127);
					if (b12 > 100)
					{
						b12 = 10;
					}
					this.textBox_min_value.Text = Convert.ToString(b12);
					b12 = this.read_byte[13];
					if (b12 > 100)
					{
						b12 = 10;
					}
					this.textBox_off_value.Text = Convert.ToString(b12);
					b12 = this.read_byte[14];
					if (b12 > 100)
					{
						b12 = 10;
					}
					this.textBox_on_value.Text = Convert.ToString(b12);
					// Adaptive values are read only when bit 7 of byte 15 is set. Reference days
					// outside 1-15 become 7 and set error bit 8.
					if ((this.read_byte[15] & 128) != 0)
					{
						this.checkBox_Enable_Adaptive_duration.Checked = true;
						b12 = (byte)(this.read_byte[15] & 63);
						if (b12 < 1 || b12 > 15)
						{
							b12 = 7;
							error_bits |= 8;
						}
						this.numericUpDown_Reference_days.Value = (decimal)b12;
						// Default hours come from the low 5 bits of byte 16. Values outside 1-24
						// become 1 and set error bit 8.
						b12 = (byte)(this.read_byte[16] & 31);
						if (b12 < 1 || b12 > 24)
						{
							b12 = 1;
							error_bits |= 8;
						}
						this.numericUpDown_defualt_H.Value = (decimal)b12;
					}
					else
					{
						this.checkBox_Enable_Adaptive_duration.Checked = false;
					}
					// Byte 17: bit 7 is the loop flag. The low 7 bits 0, 1, 2, 5, 10, 20 and 50
					// map to indexes 0-6, and other values leave the combo box unchanged.
					if ((this.read_byte[17] & 128) != 0)
					{
						this.checkBox_circulate.Checked = true;
					}
					else
					{
						this.checkBox_circulate.Checked = false;
					}
					b12 = (byte)(this.read_byte[17] & 127);
					if (b12 == 0)
					{
						this.comboBox_gradual_change.SelectedIndex = 0;
					}
					else if (b12 == 1)
					{
						this.comboBox_gradual_change.SelectedIndex = 1;
					}
					else if (b12 == 2)
					{
						this.comboBox_gradual_change.SelectedIndex = 2;
					}
					else if (b12 == 5)
					{
						this.comboBox_gradual_change.SelectedIndex = 3;
					}
					else if (b12 == 10)
					{
						this.comboBox_gradual_change.SelectedIndex = 4;
					}
					else if (b12 == 20)
					{
						this.comboBox_gradual_change.SelectedIndex = 5;
					}
					else if (b12 == 50)
					{
						this.comboBox_gradual_change.SelectedIndex = 6;
					}
					// All seven step checkboxes are cleared first, so steps beyond the count in
					// byte 18 end up unchecked.
					this.checkBox_time_ctr1.Checked = false;
					this.checkBox_time_ctr2.Checked = false;
					this.checkBox_time_ctr3.Checked = false;
					this.checkBox_time_ctr4.Checked = false;
					this.checkBox_time_ctr5.Checked = false;
					this.checkBox_time_ctr6.Checked = false;
					this.checkBox_time_ctr7.Checked = false;
					try
					{
						// Byte 18 is the step count. Step n keeps its time code at byte 21 +
						// 2(n-1) and its percent right after it.
						if (this.read_byte[18] >= 1)
						{
							this.checkBox_time_ctr1.Checked = true;
							b12 = this.read_byte[21];
							// With bit 7 clear the code is plain minutes in hour 0; for example,
							// 45 gives 0h 45m. With bit 7 set, the low 7 bits count 10-minute
							// units; for example, 0x8D gives 13 units, which is 2h 10m.
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H1.Value = 0;
								this.numericUpDown_time_ctr_M1.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H1.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M1.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P1.Value = (decimal)this.read_byte[22];
						}
						if (this.read_byte[18] >= 2)
						{
							this.checkBox_time_ctr2.Checked = true;
							b12 = this.read_byte[23];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H2.Value = 0;
								this.numericUpDown_time_ctr_M2.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H2.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M2.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P2.Value = (decimal)this.read_byte[24];
						}
						if (this.read_byte[18] >= 3)
						{
							this.checkBox_time_ctr3.Checked = true;
							b12 = this.read_byte[25];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H3.Value = 0;
								this.numericUpDown_time_ctr_M3.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H3.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M3.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P3.Value = (decimal)this.read_byte[26];
						}
						if (this.read_byte[18] >= 4)
						{
							this.checkBox_time_ctr4.Checked = true;
							b12 = this.read_byte[27];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H4.Value = 0;
								this.numericUpDown_time_ctr_M4.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H4.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M4.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P4.Value = (decimal)this.read_byte[28];
						}
						if (this.read_byte[18] >= 5)
						{
							this.checkBox_time_ctr5.Checked = true;
							b12 = this.read_byte[29];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H5.Value = 0;
								this.numericUpDown_time_ctr_M5.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H5.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M5.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P5.Value = (decimal)this.read_byte[30];
						}
						if (this.read_byte[18] >= 6)
						{
							this.checkBox_time_ctr6.Checked = true;
							b12 = this.read_byte[31];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H6.Value = 0;
								this.numericUpDown_time_ctr_M6.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H6.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M6.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P6.Value = (decimal)this.read_byte[32];
						}
						if (this.read_byte[18] >= 7)
						{
							this.checkBox_time_ctr7.Checked = true;
							b12 = this.read_byte[33];
							if ((b12 & 128) == 0)
							{
								this.numericUpDown_time_ctr_H7.Value = 0;
								this.numericUpDown_time_ctr_M7.Value = (decimal)b12;
							}
							else
							{
								b12 &= 127;
								this.numericUpDown_time_ctr_H7.Value = (decimal)(b12/6);
								this.numericUpDown_time_ctr_M7.Value = (decimal)(b12 % 6 * 10);
							}
							this.numericUpDown_time_ctr_P7.Value = (decimal)this.read_byte[34];
						}
						// Counts above 7 are rewritten to 7 inside read_byte, so the compensation
						// offsets below use 7 steps. Error bit 4 is also set.
						if (this.read_byte[18] > 7)
						{
							this.flag_read_ok = 0;
							this.read_byte[18] = 7;
							error_bits |= 4;
						}
						// Byte 19 is S0, and any non-zero value also checks the step-0 box. Byte
						// 20 is P0.
						if (this.read_byte[19] > 0)
						{
							this.checkBox_time_ctr0.Checked = true;
						}
						else
						{
							this.checkBox_time_ctr0.Checked = false;
						}
						this.numericUpDown_time_ctr_S0.Value = (decimal)this.read_byte[19];
						this.numericUpDown_time_ctr_P0.Value = (decimal)this.read_byte[20];
						// Compensation data starts right after the last step, at byte 21 + 2n. For
						// example, with n = 3 the marker sits at byte 27 and kH1 at byte 28. Only
						// a marker of 31 loads the values.
						if (this.read_byte[23 + 2 * (this.read_byte[18] - 1)] != 31)
						{
							this.checkBox_enable_compensate.Checked = false;
						}
						else
						{
							this.checkBox_enable_compensate.Checked = true;
							// Here the pairs are shown raw, one byte each, without the 7-bit mask
							// and the +70 used in reply 3.
							this.textBox_kH1.Text = Convert.ToString((int)this.read_byte[24 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP1.Text = Convert.ToString((int)this.read_byte[25 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH2.Text = Convert.ToString((int)this.read_byte[26 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP2.Text = Convert.ToString((int)this.read_byte[27 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH3.Text = Convert.ToString((int)this.read_byte[28 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP3.Text = Convert.ToString((int)this.read_byte[29 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH4.Text = Convert.ToString((int)this.read_byte[30 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP4.Text = Convert.ToString((int)this.read_byte[31 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH5.Text = Convert.ToString((int)this.read_byte[32 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP5.Text = Convert.ToString((int)this.read_byte[33 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH6.Text = Convert.ToString((int)this.read_byte[34 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP6.Text = Convert.ToString((int)this.read_byte[35 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH7.Text = Convert.ToString((int)this.read_byte[36 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP7.Text = Convert.ToString((int)this.read_byte[37 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH8.Text = Convert.ToString((int)this.read_byte[38 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP8.Text = Convert.ToString((int)this.read_byte[39 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH9.Text = Convert.ToString((int)this.read_byte[40 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP9.Text = Convert.ToString((int)this.read_byte[41 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH10.Text = Convert.ToString((int)this.read_byte[42 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP10.Text = Convert.ToString((int)this.read_byte[43 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH11.Text = Convert.ToString((int)this.read_byte[44 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP11.Text = Convert.ToString((int)this.read_byte[45 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH12.Text = Convert.ToString((int)this.read_byte[46 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP12.Text = Convert.ToString((int)this.read_byte[47 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH13.Text = Convert.ToString((int)this.read_byte[48 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP13.Text = Convert.ToString((int)this.read_byte[49 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_kH14.Text = Convert.ToString((int)this.read_byte[50 + 2 * (this.read_byte[18] - 1)]);
							this.textBox_IP14.Text = Convert.ToString((int)this.read_byte[51 + 2 * (this.read_byte[18] - 1)]);
						}
					}
					catch (Exception ex3)
					{
						// An out-of-range control value lands here. Steps written before the throw
						// keep their new values.
						MessageBox.Show(ex3.Message + "  read driver param");
						this.flag_read_ok = 0;
					}
					// flag_send is cleared before the messages, so a frame is decoded only once.
					this.flag_send = 0;
					// Each bit of error_bits selects one message. error_bits is cleared afterwards so later frames
					// start clean.
					if ((error_bits & 1) != 0)
					{
						if (this.flag_language == 0)
						{
							MessageBox.Show("Driver series is wrong");
						}
						else
						{
							MessageBox.Show("产品系列错误");
						}
					}
					if ((error_bits & 2) != 0)
					{
						if (this.flag_language == 0)
						{
							MessageBox.Show("The param of soft start is wrong");
						}
						else
						{
							MessageBox.Show("软启动参数错误");
						}
					}
					if ((error_bits & 4) != 0)
					{
						if (this.flag_language == 0)
						{
							MessageBox.Show("The param of Adrapt duration is wrong");
						}
						else
						{
							MessageBox.Show("错误：定时调光工步数超出范围");
						}
					}
					if ((error_bits & 8) != 0)
					{
						if (this.flag_language == 0)
						{
							MessageBox.Show("The param of Time DIM is wrong");
						}
						else
						{
							MessageBox.Show("错误：自适应编程调光参数超出范围");
						}
					}
					error_bits = 0;
				}
				else if (this.flag_send == 2)
				{
					// flag_send 2 is set when the port scan runs out of ports. Within each branch
					// the label is written twice, and the second write decides what stays shown.
					this.flag_send = 0;
					// With status 1 the result is green "Connected". Status 2 gives a red
					// no-driver or failure text. Any other non-zero status keeps the red
					// "Disconnect" text.
					if (this.flag_connect_status > 0)
					{
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Disconnect";
						}
						else
						{
							this.label_connect_status.Text = "断开";
						}
						this.label_connect_status.ForeColor = Color.Red;
						this.comboBox_com.Enabled = false;
						if (this.flag_language == 0)
						{
							if (this.flag_connect_status == 1)
							{
								this.label_connect_status.Text = "Connected";
								this.label_connect_status.ForeColor = Color.Green;
							}
							else if (this.flag_connect_status == 2)
							{
								this.label_connect_status.Text = "Connected,no driver";
								this.label_connect_status.ForeColor = Color.Red;
							}
						}
						else if (this.flag_connect_status == 1)
						{
							this.label_connect_status.Text = "连接成功";
							this.label_connect_status.ForeColor = Color.Green;
						}
						else if (this.flag_connect_status == 2)
						{
							this.label_connect_status.Text = "连接失败";
							this.label_connect_status.ForeColor = Color.Red;
						}
					}
					else
					{
						// With no connection the port combo is enabled again, and the label ends
						// as the red disconnected text.
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Connect";
						}
						else
						{
							this.label_connect_status.Text = "连接";
						}
						this.label_connect_status.ForeColor = Color.Green;
						this.comboBox_com.Enabled = true;
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Disconnected";
						}
						else
						{
							this.label_connect_status.Text = "连接失败";
						}
						this.label_connect_status.ForeColor = Color.Red;
					}
				}
			}
			// flag_name runs only while non-zero. At count 25 it goes up by one, and at 50 both
			// values are cleared. For example, 1 becomes 2 at tick 25 and 0 at tick 50.
			if (this.flag_name > 0)
			{
				this.time1_name_count += 1;
				if (this.time1_name_count >= 50)
				{
					this.flag_name = 0;
					this.time1_name_count = 0;
				}
				else if (this.time1_name_count == 25)
				{
					this.flag_name += 1;
				}
			}
			// click_form_flag clears itself after 31 counted ticks.
			if (this.click_form_flag > 0)
			{
				this.click_form_count += 1;
				if (this.click_form_count > 30)
				{
					this.click_form_count = 0;
					this.click_form_flag = 0;
				}
			}
			// This timeout counter runs on every tick, not only every 20th. A request that sets
			// time1_count to 0 gets read_time_out ticks before its flag_send branch below runs.
			this.time1_count += 1;
			if (this.time1_count >= this.read_time_out)
			{
				this.time1_count = 0;
				// flag_send 0 means nothing is pending, so only the counter is reset.
				if (this.flag_send == 0)
				{
				}
				else if (this.flag_send == 1)
				{
					// flag_send 1 means a port probe got no answer in time. The port is closed and
					// the scan moves to the next lower number.
					this.serialPort1.Close();
					this.flag_send = 0;
					// The scan steps down to the next index whose com_port entry is 1. For
					// example, from 5, with entry 3 set and entry 4 not, it stops at 3. Index 0 is
					// never probed.
					while (this.com_num_now > 0)
					{
						this.com_num_now -= 1;
						if (this.com_port[this.com_num_now] == 1)
						{
							break;
						}
					}
					// Open or write failures are ignored. flag_send is still set to 1, so the next
					// timeout moves on to the next lower port.
					if (this.com_num_now > 0)
					{
						try
						{
							port_name = "COM" + Convert.ToString((int)this.com_num_now);
							this.comboBox_com.Text = port_name;
							this.serialPort1.PortName = port_name;
							this.serialPort1.Open();
							if (this.serialPort1.IsOpen)
							{
								// Leftovers already waiting are dropped before the probe.
								if (this.serialPort1.BytesToRead > 0)
								{
									this.serialPort1.DiscardInBuffer();
								}
								// A fixed 6-byte probe is written. Its reply is expected within 30
								// ticks, the new read_time_out.
								probe_frame[0] = 128;
								probe_frame[1] = 127;
								probe_frame[2] = 162;
								probe_frame[3] = 1;
								probe_frame[4] = 221;
								probe_frame[5] = 222;
								this.serialPort1.Write(probe_frame, 0, 6);
								this.time1_count = 0;
								this.read_time_out = 30;
							}
						}
						catch
						{
						}
						// read_long, read_num_now and command_byte prepare the receive state for
						// the probe reply.
						this.flag_send = 1;
						this.read_long = 1;
						this.read_num_now = 0;
						this.command_byte = 2;
					}
					else
					{
						// When no port is left, flag_connect_status is cleared and flag_send 2
						// leaves the final message to the 20-tick block.
						this.flag_connect_status = 0;
						this.flag_send = 2;
						this.time1_count = 98;
						// The first exhausted scan is silent and only sets flag_first_connect.
						// Later ones show the failure text.
						if (this.flag_first_connect > 0)
						{
							if (this.flag_language == 0)
							{
								this.label_connect_status.Text = "Disconneted";
							}
							else
							{
								this.label_connect_status.Text = "无数据返回，与编程器连接失败";
							}
							this.label_connect_status.ForeColor = Color.Red;
						}
						else
						{
							this.flag_first_connect = 1;
						}
					}
				}
				else if (this.flag_send == 5)
				{
					// Each flag_send value maps to its own timeout text: 5 and 9 are
					// configuration, 13 is download, and 10, 12, 14, 15 and 16 are reads.
					this.flag_send = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Time out,Configure failed";
					}
					else
					{
						this.label_connect_status.Text = "超时，配置失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_send == 9)
				{
					this.flag_send = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Time out,Configure failed";
					}
					else
					{
						this.label_connect_status.Text = "超时，配置失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_send == 13)
				{
					this.flag_send = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Time out,Down load failed";
					}
					else
					{
						this.label_connect_status.Text = "超时，下载失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_send == 10 || this.flag_send == 12 || this.flag_send == 14 || this.flag_send == 15
						 || this.flag_send == 16)
				{
					this.flag_send = 0;
					if (this.flag_language == 0)
					{
						this.label_connect_status.Text = "Time out,read failed";
					}
					else
					{
						this.label_connect_status.Text = "超时，读取失败";
					}
					this.label_connect_status.ForeColor = Color.Red;
				}
				else if (this.flag_send == 6)
				{
					// flag_send 6 reads the driver frame only at timeout, from whatever has
					// arrived by then. Fewer than 20 bytes counts as a failed read, and the count
					// is shown in textBox_X.
					bytes_waiting = (byte)this.serialPort1.BytesToRead;
					if (bytes_waiting < 20)
					{
						this.flag_send = 0;
						this.textBox_X.Text = Convert.ToString((int)bytes_waiting);
						this.textBox_file.Text = this.String_read_driver_test;
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Time out,read failed";
						}
						else
						{
							this.label_connect_status.Text = "超时，读取失败";
						}
						this.label_connect_status.ForeColor = Color.Red;
					}
					else
					{
						// The first four bytes are the header: three fixed bytes, then the data
						// length.
						this.read_num_now = 0;
						this.read_byte[this.read_num_now] = (byte)this.serialPort1.ReadByte();
						this.read_num_now += 1;
						this.read_byte[this.read_num_now] = (byte)this.serialPort1.ReadByte();
						this.read_num_now += 1;
						this.read_byte[this.read_num_now] = (byte)this.serialPort1.ReadByte();
						this.read_num_now += 1;
						this.read_byte[this.read_num_now] = (byte)this.serialPort1.ReadByte();
						this.read_num_now += 1;
						// Only the exact header 128, 127, 173 is accepted. Its bytes are added to
						// String_read_driver_test, which is shown when the frame is decoded.
						if (this.read_byte[0] == 128 && this.read_byte[1] == 127 && this.read_byte[2] == 173)
						{
							this.String_read_driver_test += " ";
							this.String_read_driver_test += Convert.ToString((int)this.read_byte[0]);
							this.String_read_driver_test += " ";
							this.String_read_driver_test += Convert.ToString((int)this.read_byte[1]);
							this.String_read_driver_test += " ";
							this.String_read_driver_test += Convert.ToString((int)this.read_byte[2]);
							// Lengths outside 20-62 are rejected before any data is read.
							if (this.read_byte[3] < 20 || this.read_byte[3] > 62)
							{
								this.flag_send = 0;

								if (this.flag_language == 0)
								{
									this.label_connect_status.Text = "The data length is wrong";
								}
								else
								{
									this.label_connect_status.Text = "数据长度错误";
								}
								this.label_connect_status.ForeColor = Color.Red;
							}
							else
							{
								this.flag_send = 0;
								this.String_read_driver_test += " ";
								this.String_read_driver_test += Convert.ToString((int)this.read_byte[3]);
								// If fewer than length + 1 bytes are waiting, flag_send is already
								// 0 and no message is shown. The leftovers are discarded below.
								this.read_long = this.read_byte[3];
								bytes_waiting = (byte)this.serialPort1.BytesToRead;
								if (bytes_waiting >= this.read_long + 1)
								{
									try
									{

										// Reads every waiting byte, up to 80, into read_byte from
										// index 4. The checksum byte therefore lands at index
										// read_long + 4.
										for (byte i = 0; i < bytes_waiting; i += 1)
										{
											if (i >= 80)
											{
												break;
											}
											this.read_byte[i + 4] = (byte)this.serialPort1.ReadByte();
										}
									}
									catch (Exception ex4)
									{
										MessageBox.Show(ex4.Message + "串口读取1");
									}
									this.flag_read_ok = 0;
									// The checksum is the sum of the data bytes plus the length,
									// kept to 8 bits by byte arithmetic. For example, length 20
									// with data summing to 1000 gives 1020 mod 256 = 252.
									sum = 0;
									received_sum = this.read_byte[this.read_long + 4];
									for (byte i = 0; i < this.read_long; i += 1)
									{
										sum += this.read_byte[i + 4];
									}
									sum = (byte)(sum + this.read_long);
									if (sum == received_sum)
									{
										this.flag_read_ok = 1;
										this.time1_count = 0;
									}
									if (this.flag_read_ok == 1)
									{
										// A good frame sets flag_send 7 for the 20-tick block to
										// decode. time1_count is reset to 0 so a new timeout does
										// not fire first.
										this.flag_send = 7;
										if (this.flag_language == 0)
										{
											this.label_connect_status.Text = "Succeed";
										}
										else
										{
											this.label_connect_status.Text = "读取成功";
										}
										this.label_connect_status.ForeColor = Color.Green;
									}
									else
									{
										this.flag_read_ok = 0;
										if (this.flag_language == 0)
										{
											this.label_connect_status.Text = "Data error,read failed";
										}
										else
										{
											this.label_connect_status.Text = "校验错误，读取失败";
										}
										this.label_connect_status.ForeColor = Color.Red;
									}
								}
							}
						}
						else
						{
							// A bad header clears the request and shows a message. The buffer is
							// still discarded.
							this.flag_send = 0;
							if (this.flag_language == 0)
							{
								MessageBox.Show("Data error,read failed");
							}
							else
							{
								MessageBox.Show("头字节或者命令字错误，读取失败");
							}
						}
						// One more byte is consumed after the header path when one is waiting.
						// DiscardInBuffer then drops anything left over.
						if (this.serialPort1.BytesToRead > 0)
						{
							this.serialPort1.ReadByte();
						}
					}
					// Runs after both the short-frame path and the frame path, so the next request
					// starts with an empty input buffer.
					this.serialPort1.DiscardInBuffer();
				}
				else if (this.flag_send == 8)
				{
				}
				else if (this.flag_send == 11)
				{
					// flag_send 11 is a connect wait. Without a pending configuration the connect
					// command is sent again while com_count_now is above 0. Once it reaches 0 the
					// port is closed and the connect controls are re-enabled. flag_send 8 has no
					// branch at this timeout, so it stays set.
					if (this.flag_connect_configure == 0)
					{
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Disconnected";
						}
						else
						{
							this.label_connect_status.Text = "未连接";
						}
						this.label_connect_status.ForeColor = Color.Red;
						if (this.com_count_now > 0)
						{
							this.send_connect_command();
						}
						else
						{
							this.flag_send = 0;
							if (this.serialPort1.IsOpen)
							{
								this.serialPort1.Close();
								if (this.flag_language == 0)
								{
									this.button_connect.Text = "Connect";
								}
								else
								{
									this.button_connect.Text = "连接";
								}
								this.comboBox_com.Enabled = true;
								this.comboBox_boud.Enabled = true;
							}
							if (this.flag_language == 0)
							{
								MessageBox.Show("Connect failed");
							}
							else
							{
								MessageBox.Show("连接失败");
							}
						}
					}
					else
					{
						// With a configuration pending, the timeout means no model reply arrived,
						// and the request is dropped.
						this.flag_send = 0;
						if (this.flag_language == 0)
						{
							this.label_connect_status.Text = "Failed to obtain model ";
						}
						else
						{
							this.label_connect_status.Text = "超时，获取型号失败";
						}
						this.label_connect_status.ForeColor = Color.Red;
					}
				}
				else if (this.flag_send > 15)
				{
					// Values above 16 are cleared at timeout with no message.
					this.flag_send = 0;
				}
			}
		}
	}
}
