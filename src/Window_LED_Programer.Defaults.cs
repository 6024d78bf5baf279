/*
 * Resets the LED driver form's controls to defaults and sends the configured parameter blocks.
 * restore_defaults_Click loads the selected series and model's ratings from per-model tables into
 * ed_I, ed_U and ed_P, and button_restore_defaults_Click then fills the remaining fields from the
 * same tables before chaining the timing and compensation resets. Those ratings are shared state:
 * protection_defaults_Click derives its voltage from ed_U, so it gives model-specific values only
 * after a model has been loaded. The file also checks and sums the seven timed-dimming stages,
 * copies stored schedules into the stage controls, and toggles the hidden connection controls
 * through a click sequence.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication2
{
	/// <summary>
	/// Window_LED_Programer 的摘要说明。
	/// </summary>
	public partial class Window_LED_Programer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Sends the first parameter block once the settings pass their check. Each further block
		/// is sent only when its bit is set in Jobs: 1 or 2 (2 only when bProduceOrUser is 1), then
		/// 4 with the dim timer ticked, then 8.
		/// </summary>
		private void button_configure_param_Click(object sender, System.EventArgs e)
		{
			// A failed settings check returns before anything is sent, so none of the four blocks
			// goes out.
			if (check_configure_param() == false) return;
			send_param_datas(0);

			if(Check_jobs(Jobs, 1ul)||(Check_jobs(Jobs, 2ul)&&(bProduceOrUser==1)))
			{
				// Each pause runs on the UI thread, so the form stops responding for one second
				// per extra block; with all three extra blocks sent, a click blocks for about
				// three seconds.
				System.Threading.Thread.Sleep(1000);
				send_softstart_datas(0);
			}
			
			if(Check_jobs(Jobs, 4ul)&&checkBox_Dim_timer.Checked)
			{
				System.Threading.Thread.Sleep(1000);
				send_timing_delay_datas(0);
			}
			if(Check_jobs(Jobs, 8ul))
			{
				System.Threading.Thread.Sleep(1000);
				send_power_curve_datas(0);
			}
		}

		private void Window_LED_Programer_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			timer1.Stop();
			if(serialPort1.IsOpen == true)
			{
			} 
		}

		private void Window_LED_Programer_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{

		}
					

		/// <summary>
		/// Selects the stored series and model and loads that model's ratings; it does not touch
		/// the current, OTP or flag fields, which button_restore_defaults_Click sets afterwards.
		/// </summary>
		public void restore_defaults_Click() 
		{
			checkBox_soft_start.Checked = false;
			comboBox_soft_start_value.SelectedIndex = 1;
			
			// With no series, only the soft-start controls are reset and a message in the chosen
			// language is shown; ed_I, ed_U and ed_P keep their previous values.
			if (series_count > 0)
			{
				comboBox_series.SelectedIndex = selected_series;
			
			// model_count is indexed by the raw selected_series, while the rating tables below
			// take selected_series%10 and selected_model%65535; a series of 12, for example, reads
			// table row 2.
			if (model_count[selected_series] > 0)
			{
			comboBox_model.SelectedIndex = selected_model;

				// Any exception while reading the tables or setting the text boxes is shown as a
				// message box; fields assigned before the failure keep their new values and the
				// rest keep their old ones.
				try
				{
					ed_P = max_P_buf[selected_series%10,selected_model%65535];
                            
					ed_U = max_U_buf[selected_series%10,selected_model%65535];
                           
					ed_I = max_I_buf[selected_series%10,selected_model%65535];
                    
					zx_U = min_U_buf[selected_series%10,selected_model%65535];

					// The Max_I box shows the model's default current from def_I_buf, while ed_I
					// and the summary label below hold the maximum from max_I_buf.
					textBox_Max_I.Text = Convert.ToString(def_I_buf[selected_series%10,selected_model%65535]);
					textBox_Max_U.Text = Convert.ToString(ed_U);
					textBox_Max_P.Text = Convert.ToString(ed_P);
				}
				catch(Exception ea)
				{
                    MessageBox.Show(ea.Message); 
				}
			}
			else
			{
				// A series with no models zeroes the three ratings, so any later protection reset
				// computes a protection voltage of 0.
				ed_I = 0;
				ed_U = 0;
				ed_P = 0;
                textBox_Max_I.Text = "0";
                textBox_Max_I.Text = Convert.ToString(ed_I);
                textBox_Max_U.Text = Convert.ToString(ed_U);
                textBox_Max_P.Text = Convert.ToString(ed_P);

				// flag_language 0 selects English text; any other value selects Chinese.
				if(flag_language==0)MessageBox.Show("No model");
				else MessageBox.Show("该系列无型号");
			}

			// Builds the summary from the ratings just set; with ed_I 1, ed_U 54 and ed_P 54 it
			// reads "I:1A  U:54V  P:54W".
			label_text_IUP.Text = "I:"+Convert.ToString(ed_I)+"A  U:"+Convert.ToString(ed_U)+"V  P:"+Convert.ToString(ed_P)+"W";


			}
			else
			{
				if(flag_language==0)MessageBox.Show("No series");
				else MessageBox.Show("没有产品系列");
            }
        }

		/// <summary>
		/// Full reset: the model ratings first, then the per-model current, OTP and enable flags,
		/// then the dimming curve, timing schedule and compensation table. The DIM and protection
		/// defaults are not part of it.
		/// </summary>
		private void button_restore_defaults_Click(object sender, System.EventArgs e)
		{
			restore_defaults_Click();

		    // These table reads sit outside the try in restore_defaults_Click, so an exception
		    // here is not caught in this method.
		    textBox_Max100_I.Text = Convert.ToString(max_I_buf[selected_series%10,selected_model%65535]);
			textBox_Set100_I.Text = Convert.ToString(def_I_buf[selected_series%10,selected_model%65535]);
			textBox_min_value.Text = Convert.ToString(min_I_buf[selected_series%10,selected_model%65535]);
			textBox_off_value.Text = Convert.ToString(off_I_buf[selected_series%10,selected_model%65535]);
			textBox_on_value.Text = Convert.ToString(on_I_buf[selected_series%10,selected_model%65535]);
			// For these builds the stored OTP value is lowered by DeltaTC and DeltaOTP and capped
			// at OTPSpecTc; for example 110 - 5 - 5 = 100, shown as 95 if OTPSpecTc is 95. Other
			// builds show the stored value unchanged.
			if(bOsramver||bMOSOSVIPVer||bACUITY)
			{
				OTPSetTcX = (byte)(otp_buf[selected_series%10,selected_model%65535] - DeltaTC - DeltaOTP);
				if(OTPSetTcX >= OTPSpecTc) textBox_OTP.Text = Convert.ToString(OTPSpecTc);
				else textBox_OTP.Text = Convert.ToString(OTPSetTcX);

			}
			else textBox_OTP.Text = Convert.ToString(otp_buf[selected_series%10,selected_model%65535]);

			comboBox_dimming_vol.SelectedIndex = 0;
			// Cleared here, but the bc_or_no step below sets it again from the model table, so
			// that later step decides the final state.
			checkBox_enable_xx_compensate.Checked = false;
			checkBox_enable_opposite.Checked = false;
			numericUpDown1_adaptRefDay.Value = 7;
			// In each of these per-model tables, 0 means unchecked and any other value means
			// checked.
			if(off_or_no[selected_series%10,selected_model%65535] == 0)
			{
				checkBox_output_off_enable.Checked = false;
			}
			else
			{
				checkBox_output_off_enable.Checked = true;
			}
			if(bc_or_no[selected_series%10,selected_model%65535] == 0)
			{
				checkBox_enable_xx_compensate.Checked = false; 	
			}
			else
			{
				checkBox_enable_xx_compensate.Checked = true;
			}
			
			if(dvcc_or_no[selected_series%10,selected_model%65535] == 0)
			{
				checkBox_enable_DVCC.Checked = false;
				
			}
			else
			{
				checkBox_enable_DVCC.Checked = true;
			}
			
			// Only a "User-defined" model lets the user edit the compensation checkbox, and only
			// while the update option is checked; every listed model locks it to the table value
			// set above.
			if(comboBox_model.Text == "User-defined")
			{
				if(checkBox_update_xx_compensate.Checked)
					checkBox_enable_xx_compensate.Enabled = true;
				else 	checkBox_enable_xx_compensate.Enabled = false;
			}
			else checkBox_enable_xx_compensate.Enabled = false;
			
			// Runs after all table values are in place, and the timing and compensation resets
			// follow, each with a refresh so the drawn panels repaint with the new values.
			Update_dim_curve();

			timing_dim_defaults_Click();

			tabPage2_2.Refresh();

			defaults_Click();
			panel_compensate.Refresh();

			checkBox_LockDriver.Checked = false;
        }
		private void Window_LED_Programer_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		private void Window_LED_Programer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		
		private void tabPage1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// The values are list positions, not dimming values, so each combo box must already hold
		/// enough items; WinForms throws ArgumentOutOfRangeException for an index past the end.
		/// </summary>
		public void DIM_defaults_Click()
		{
            checkBox_sense_direction.Checked = false;
		    comboBox_off_value.SelectedIndex = 4;
		    comboBox_on_value.SelectedIndex= 6;
		    comboBox_DIM_gear.SelectedIndex = 1;
            comboBox_PWM_rate.SelectedIndex = 8;
            comboBox_resistance_gear.SelectedIndex = 5;

		}

		private void button_DIM_defaults_Click(object sender, System.EventArgs e)
		{
			DIM_defaults_Click();
		}
		/// <summary>
		/// Copies a stored schedule into stages 1 to 7. The first TimeData index picks the set (1
		/// with midnight mode on, 0 otherwise), the second picks the stage (0 to 6 for controls 1
		/// to 7), and the third picks enable, hour, minute or power.
		/// </summary>
		private void time_dim_Set2userData()
		{
			if(checkBox_enable__middnight.Checked)
			{
				// Only a stored enable value of exactly 1 checks the box; any other value clears
				// it.
				if(TimeData[1,0,0] == 1)checkBox_time_ctr1.Checked = true;else checkBox_time_ctr1.Checked = false;//半夜
				if(TimeData[1,1,0] == 1)checkBox_time_ctr2.Checked = true;else checkBox_time_ctr2.Checked = false;
				if(TimeData[1,2,0] == 1)checkBox_time_ctr3.Checked = true;else checkBox_time_ctr3.Checked = false;
				if(TimeData[1,3,0] == 1)checkBox_time_ctr4.Checked = true;else checkBox_time_ctr4.Checked = false;
				if(TimeData[1,4,0] == 1)checkBox_time_ctr5.Checked = true;else checkBox_time_ctr5.Checked = false;
				if(TimeData[1,5,0] == 1)checkBox_time_ctr6.Checked = true;else checkBox_time_ctr6.Checked = false;
				if(TimeData[1,6,0] == 1)checkBox_time_ctr7.Checked = true;else checkBox_time_ctr7.Checked = false;
				

				// NumericUpDown throws ArgumentOutOfRangeException for a value outside its Minimum
				// and Maximum, so the stored hours, minutes and powers must fit the control
				// ranges.
				numericUpDown_time_ctr_H1.Value = TimeData[1,0,1];//hour
				numericUpDown_time_ctr_M1.Value = TimeData[1,0,2];//minute
				numericUpDown_time_ctr_P1.Value = TimeData[1,0,3];

				numericUpDown_time_ctr_H2.Value = TimeData[1,1,1];//hour
				numericUpDown_time_ctr_M2.Value = TimeData[1,1,2];//minute
				numericUpDown_time_ctr_P2.Value = TimeData[1,1,3];
						
				numericUpDown_time_ctr_H3.Value = TimeData[1,2,1];//hour
				numericUpDown_time_ctr_M3.Value = TimeData[1,2,2];//minute
				numericUpDown_time_ctr_P3.Value = TimeData[1,2,3];
				
				numericUpDown_time_ctr_H4.Value = TimeData[1,3,1];//hour
				numericUpDown_time_ctr_M4.Value = TimeData[1,3,2];//minute
				numericUpDown_time_ctr_P4.Value = TimeData[1,3,3];

				numericUpDown_time_ctr_H5.Value = TimeData[1,4,1];//hour
				numericUpDown_time_ctr_M5.Value = TimeData[1,4,2];//minute
				numericUpDown_time_ctr_P5.Value = TimeData[1,4,3];

				numericUpDown_time_ctr_H6.Value = TimeData[1,5,1];//hour
				numericUpDown_time_ctr_M6.Value = TimeData[1,5,2];//minute
				numericUpDown_time_ctr_P6.Value = TimeData[1,5,3];

				numericUpDown_time_ctr_H7.Value = TimeData[1,6,1];//hour
				numericUpDown_time_ctr_M7.Value = TimeData[1,6,2];//minute
				numericUpDown_time_ctr_P7.Value = TimeData[1,6,3];
				
			}
			else
			{
				if(TimeData[0,0,0] == 1)checkBox_time_ctr1.Checked = true;else checkBox_time_ctr1.Checked = false;
				if(TimeData[0,1,0] == 1)checkBox_time_ctr2.Checked = true;else checkBox_time_ctr2.Checked = false;
				if(TimeData[0,2,0] == 1)checkBox_time_ctr3.Checked = true;else checkBox_time_ctr3.Checked = false;
				if(TimeData[0,3,0] == 1)checkBox_time_ctr4.Checked = true;else checkBox_time_ctr4.Checked = false;
				if(TimeData[0,4,0] == 1)checkBox_time_ctr5.Checked = true;else checkBox_time_ctr5.Checked = false;
				if(TimeData[0,5,0] == 1)checkBox_time_ctr6.Checked = true;else checkBox_time_ctr6.Checked = false;
				if(TimeData[0,6,0] == 1)checkBox_time_ctr7.Checked = true;else checkBox_time_ctr7.Checked = false;
					

				numericUpDown_time_ctr_H1.Value = TimeData[0,0,1];//hour
				numericUpDown_time_ctr_M1.Value = TimeData[0,0,2];//minute
				numericUpDown_time_ctr_P1.Value = TimeData[0,0,3];

				numericUpDown_time_ctr_H2.Value = TimeData[0,1,1];//hour
				numericUpDown_time_ctr_M2.Value = TimeData[0,1,2];//minute
				numericUpDown_time_ctr_P2.Value = TimeData[0,1,3];
						
				numericUpDown_time_ctr_H3.Value = TimeData[0,2,1];//hour
				numericUpDown_time_ctr_M3.Value = TimeData[0,2,2];//minute
				numericUpDown_time_ctr_P3.Value = TimeData[0,2,3];
				
				numericUpDown_time_ctr_H4.Value = TimeData[0,3,1];//hour
				numericUpDown_time_ctr_M4.Value = TimeData[0,3,2];//minute
				numericUpDown_time_ctr_P4.Value = TimeData[0,3,3];

				numericUpDown_time_ctr_H5.Value = TimeData[0,4,1];//hour
				numericUpDown_time_ctr_M5.Value = TimeData[0,4,2];//minute
				numericUpDown_time_ctr_P5.Value = TimeData[0,4,3];

				numericUpDown_time_ctr_H6.Value = TimeData[0,5,1];//hour
				numericUpDown_time_ctr_M6.Value = TimeData[0,5,2];//minute
				numericUpDown_time_ctr_P6.Value = TimeData[0,5,3];

				numericUpDown_time_ctr_H7.Value = TimeData[0,6,1];//hour
				numericUpDown_time_ctr_M7.Value = TimeData[0,6,2];//minute
				numericUpDown_time_ctr_P7.Value = TimeData[0,6,3];
			}
		}
		/// <summary>
		/// Resets the timed-dimming schedule. Stage 0 is cleared and disabled in every case; stages
		/// 1 to 7 get one of three default profiles, and the update-timing option is checked first,
		/// so it wins over midnight mode when both are on.
		/// </summary>
		public void timing_dim_defaults_Click()
		{
			checkBox_circulate.Checked = false;
			
			// Unchecking this fires its CheckedChanged handler, which acts only on a checked box,
			// so the dimming mode checkboxes are left as they are.
			checkBox_compatible_signal_dimming.Checked = false;
						
			checkBox_time_ctr0.Checked = false;
			numericUpDown_time_ctr_S0.Value = 0;
			numericUpDown_time_ctr_P0.Value = 0;

			checkBox_Enable_Adaptive_duration.Checked = false;

			if(checkBox_update_time_dimming.Checked)
			{
				numericUpDown1_adaptRefDay.Value = 7;

				// Three stages enabled: 7 h at 100, 4 h at 50, 3 h at 90. check_all_time_ctr_long
				// then gives 420 + 240 + 180 = 840 minutes.
				checkBox_time_ctr1.Checked = true;
				checkBox_time_ctr2.Checked = true;
				checkBox_time_ctr3.Checked = true;
				checkBox_time_ctr4.Checked = false;
				checkBox_time_ctr5.Checked = false;
				checkBox_time_ctr6.Checked = false;
				checkBox_time_ctr7.Checked = false;
                
				numericUpDown_time_ctr_H1.Value = 7;
				numericUpDown_time_ctr_H2.Value = 4;
				numericUpDown_time_ctr_H3.Value = 3;
				numericUpDown_time_ctr_H4.Value = 0;
				numericUpDown_time_ctr_H5.Value = 0;
				numericUpDown_time_ctr_H6.Value = 0;
				numericUpDown_time_ctr_H7.Value = 0;
                

				numericUpDown_time_ctr_M1.Value = 0;
				numericUpDown_time_ctr_M2.Value = 0;
				numericUpDown_time_ctr_M3.Value = 0;
				numericUpDown_time_ctr_M4.Value = 0;
				numericUpDown_time_ctr_M5.Value = 0;
				numericUpDown_time_ctr_M6.Value = 0;
				numericUpDown_time_ctr_M7.Value = 0;

				numericUpDown_time_ctr_P1.Value = 100;
				numericUpDown_time_ctr_P2.Value = 50;
				numericUpDown_time_ctr_P3.Value = 90;
				numericUpDown_time_ctr_P4.Value = 0;
				numericUpDown_time_ctr_P5.Value = 0;
				numericUpDown_time_ctr_P6.Value = 0;
				numericUpDown_time_ctr_P7.Value = 0;

			}
			else if(checkBox_enable__middnight.Checked)
			{
				// The midnight profile also resets the midnight time, the initial time and its
				// reference days, and uses longer stages: 9 h, 4 h and 6 h, totalling 1140
				// minutes.
				numericUpDown_refDay2.Value = 7;
				comboBox_MiddTime.Text = "00:00";
				comboBox_initrailTime_Hour.Text = "12";
				comboBox_initrailTime_Minute.Text = "00";

				checkBox_time_ctr1.Checked = true;
				checkBox_time_ctr2.Checked = true;
				checkBox_time_ctr3.Checked = true;
				checkBox_time_ctr4.Checked = false;
				checkBox_time_ctr5.Checked = false;
				checkBox_time_ctr6.Checked = false;
				checkBox_time_ctr7.Checked = false;

				numericUpDown_time_ctr_H1.Value = 9;
				numericUpDown_time_ctr_H2.Value = 4;
				numericUpDown_time_ctr_H3.Value = 6;
				numericUpDown_time_ctr_H4.Value = 0;
				numericUpDown_time_ctr_H5.Value = 0;
				numericUpDown_time_ctr_H6.Value = 0;
				numericUpDown_time_ctr_H7.Value = 0;
                

				numericUpDown_time_ctr_M1.Value = 0;
				numericUpDown_time_ctr_M2.Value = 0;
				numericUpDown_time_ctr_M3.Value = 0;
				numericUpDown_time_ctr_M4.Value = 0;
				numericUpDown_time_ctr_M5.Value = 0;
				numericUpDown_time_ctr_M6.Value = 0;
				numericUpDown_time_ctr_M7.Value = 0;

				numericUpDown_time_ctr_P1.Value = 100;
				numericUpDown_time_ctr_P2.Value = 50;
				numericUpDown_time_ctr_P3.Value = 90;
				numericUpDown_time_ctr_P4.Value = 0;
				numericUpDown_time_ctr_P5.Value = 0;
				numericUpDown_time_ctr_P6.Value = 0;
				numericUpDown_time_ctr_P7.Value = 0;
			}
			else
			{
				// Same stage values as the update-timing branch, but the adaptive reference days
				// are left unchanged.
				checkBox_time_ctr1.Checked = true;
				checkBox_time_ctr2.Checked = true;
				checkBox_time_ctr3.Checked = true;
				checkBox_time_ctr4.Checked = false;
				checkBox_time_ctr5.Checked = false;
				checkBox_time_ctr6.Checked = false;
				checkBox_time_ctr7.Checked = false;

				numericUpDown_time_ctr_H1.Value = 7;
				numericUpDown_time_ctr_H2.Value = 4;
				numericUpDown_time_ctr_H3.Value = 3;
				numericUpDown_time_ctr_H4.Value = 0;
				numericUpDown_time_ctr_H5.Value = 0;
				numericUpDown_time_ctr_H6.Value = 0;
				numericUpDown_time_ctr_H7.Value = 0;

				numericUpDown_time_ctr_M1.Value = 0;
				numericUpDown_time_ctr_M2.Value = 0;
				numericUpDown_time_ctr_M3.Value = 0;
				numericUpDown_time_ctr_M4.Value = 0;
				numericUpDown_time_ctr_M5.Value = 0;
				numericUpDown_time_ctr_M6.Value = 0;
				numericUpDown_time_ctr_M7.Value = 0;

				numericUpDown_time_ctr_P1.Value = 100;
				numericUpDown_time_ctr_P2.Value = 50;
				numericUpDown_time_ctr_P3.Value = 90;
				numericUpDown_time_ctr_P4.Value = 0;
				numericUpDown_time_ctr_P5.Value = 0;
				numericUpDown_time_ctr_P6.Value = 0;
				numericUpDown_time_ctr_P7.Value = 0;
			}

			// These three values are list positions, so each combo box must hold at least that
			// many items plus one.
			comboBox_gradual_change.SelectedIndex = 4;
			comboBox_initial_grade.SelectedIndex = 9;
			comboBox_retention_time.SelectedIndex = 10;
			
			numericUpDown_defualt_H.Value = 12;
			numericUpDown_Reference_days.Value = 7;

		}

		private void button_timing_dim_defaults_Click(object sender, System.EventArgs e)
		{
			timing_dim_defaults_Click();
			// Repaints the tab so its drawing reflects the reset schedule.
			tabPage2_2.Refresh();
		}

		/// <summary>
		/// Sets fixed protection values plus a protection voltage taken from ed_U, so the result
		/// depends on which model was loaded last.
		/// </summary>
		public void protection_defaults_Click()
		{
			checkBox_enable_protection.Checked = false;
            textBox_du.Text = Convert.ToString(90);
			textBox_protect_output1.Text = Convert.ToString(10);
			textBox_off_output.Text = Convert.ToString(120);
			// The short cast drops the fraction; an ed_U of 54 gives 5.
			textBox_protect_V.Text = Convert.ToString((short)(ed_U/10));
			textBox_protect_output2.Text = Convert.ToString(10);
			
		}
		private void button_protection_defaults_Click(object sender, System.EventArgs e)
		{
			protection_defaults_Click();
		}

		/// <summary>
		/// Resets the 14-point compensation table: every IP entry is 100 and the kH entries rise by
		/// 2 from 10, so kH1 is 10 and kH14 is 36.
		/// </summary>
		public void defaults_Click()
		{
			// promptOrNot is false while the 28 text boxes are written and is set back to true at
			// the end, so any code reading it sees false only during this bulk reset.
			promptOrNot = false;
			checkBox_enable_compensate.Checked = true;
		 
			textBox_IP1.Text = Convert.ToString(100);
			textBox_IP2.Text = Convert.ToString(100);
			textBox_IP3.Text = Convert.ToString(100);
			textBox_IP4.Text = Convert.ToString(100);
			textBox_IP5.Text = Convert.ToString(100);
			textBox_IP6.Text = Convert.ToString(100);
			textBox_IP7.Text = Convert.ToString(100);
			textBox_IP8.Text = Convert.ToString(100);
			textBox_IP9.Text = Convert.ToString(100);
			textBox_IP10.Text = Convert.ToString(100);
			textBox_IP11.Text = Convert.ToString(100);
			textBox_IP12.Text = Convert.ToString(100);
			textBox_IP13.Text = Convert.ToString(100);
			textBox_IP14.Text = Convert.ToString(100);

			textBox_kH1.Text = Convert.ToString(10+0);
			textBox_kH2.Text = Convert.ToString(10+2);
			textBox_kH3.Text = Convert.ToString(10+4);
			textBox_kH4.Text = Convert.ToString(10+6);
			textBox_kH5.Text = Convert.ToString(10+8);
			textBox_kH6.Text = Convert.ToString(10+10);
			textBox_kH7.Text = Convert.ToString(10+12);
			textBox_kH8.Text = Convert.ToString(10+14);
			textBox_kH9.Text = Convert.ToString(10+16);
			textBox_kH10.Text = Convert.ToString(10+18);
			textBox_kH11.Text = Convert.ToString(10+20);
			textBox_kH12.Text = Convert.ToString(10+22);
			textBox_kH13.Text = Convert.ToString(10+24);
			textBox_kH14.Text = Convert.ToString(10+26);
            

			promptOrNot = true;
		}

		private void button_defaults_Click(object sender, System.EventArgs e)
		{
			defaults_Click();
			// The compensation panel is repainted after the reset so its drawing matches the new
			// table.
			panel_compensate.Refresh();
		}

		private void linkLabel_brivovik_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{

		  System.Diagnostics.Process.Start("www.vendor.example");

		}

		/// <summary>
		/// Checking compatible signal dimming forces timer dimming on and line and adaptive dimming
		/// off. Unchecking it changes nothing, so the other boxes keep whatever state they had.
		/// </summary>
		private void checkBox_compatible_signal_dimming_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBox_compatible_signal_dimming.Checked)
			{
				checkBox_Dim_timer.Checked = true;
				checkBox_Dim_line.Checked = false;
				checkBox_Enable_Adaptive_duration.Checked = false;

			}
		}

		private void textBox_off_value_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void textBox_on_value_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void tabPage2_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// e.X and e.Y are relative to the control that raised the event, so the tab page and
			// form handlers report coordinates in different frames.
			textBox_X.Text = Convert.ToString(e.X);
			textBox_Y.Text = Convert.ToString(e.Y);
		}

		private void tabPage1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			textBox_X.Text = Convert.ToString(e.X);
			textBox_Y.Text = Convert.ToString(e.Y);
		}

		/// <summary>
		/// Steps through a click sequence using click_form_flag. The first click only advances to
		/// state 1. In states 1 and 2, a click advances only when click_form_count is between 16
		/// and 24, and the count is reset to 0 whether or not it matched.
		/// </summary>
		private void Window_LED_Programer_Click(object sender, System.EventArgs e)
		{
			if(click_form_flag == 0)
			{
				click_form_flag = 1;
			}
			else if(click_form_flag == 1)
			{
				if((click_form_count>15)&(click_form_count<25))
				{
					click_form_flag = 2;
				}
				click_form_count = 0;
			}
			else if(click_form_flag == 2)
			{
				if((click_form_count>15)&(click_form_count<25))
				{
					// Reaching state 3 toggles the connection controls and version label together.
					// No branch handles state 3, so later clicks change nothing here.
					click_form_flag = 3;
					if(comboBox_boud.Visible == false)
					{
						comboBox_boud.Visible = true;
						comboBox_com.Visible = true;
						button_connect.Visible = true;
						label_soft_vesion.Visible = true;
					}
					else
					{
						comboBox_boud.Visible = false;
						comboBox_com.Visible = false;
						button_connect.Visible = false;
						label_soft_vesion.Visible = false;
					}

				}
				click_form_count = 0;
			}

		}

		private void Window_LED_Programer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			textBox_X.Text = Convert.ToString(e.X);
			textBox_Y.Text = Convert.ToString(e.Y);
		}
		/// <summary>
		/// Returns the total length in minutes of the enabled stages 1 to 7; stage 0 is not
		/// counted. Each stage adds hours × 60 + minutes, so 7:00, 4:00 and 3:00 give 840. The sum
		/// is computed in decimal before the uint cast.
		/// </summary>
		public uint check_all_time_ctr_long()
		{
			uint long_time = 0;

			if(checkBox_time_ctr1.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H1.Value*60 + numericUpDown_time_ctr_M1.Value);
			}
			if(checkBox_time_ctr2.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H2.Value*60 + numericUpDown_time_ctr_M2.Value);
			}
			if(checkBox_time_ctr3.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H3.Value*60 + numericUpDown_time_ctr_M3.Value);
			}
			if(checkBox_time_ctr4.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H4.Value*60 + numericUpDown_time_ctr_M4.Value);
			}
			if(checkBox_time_ctr5.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H5.Value*60 + numericUpDown_time_ctr_M5.Value);
			}
			if(checkBox_time_ctr6.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H6.Value*60 + numericUpDown_time_ctr_M6.Value);
			}
			if(checkBox_time_ctr7.Checked)
			{
				long_time = (uint)(long_time + numericUpDown_time_ctr_H7.Value*60 + numericUpDown_time_ctr_M7.Value);
			}
			
			return long_time;
		}

		public bool draw_Timectr()
		{
			return true;
		}
		/// <summary>
		/// Adjusts each stage power P0 to P7 that is below P_min_value. A value equal to PMIN or 9
		/// becomes PMIN, values from 1 to 8 become P_min_value, and 0 is left unchanged. It always
		/// returns true, so callers cannot tell whether anything changed.
		/// </summary>
		public bool check_time_ctl_P_min()
		{
			// The byte cast truncates the control's decimal value before the comparison, while the
			// branches inside compare the untruncated value.
			if((byte)numericUpDown_time_ctr_P0.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P0.Value ==PMIN || (numericUpDown_time_ctr_P0.Value == 9))numericUpDown_time_ctr_P0.Value = PMIN;
				else if(numericUpDown_time_ctr_P0.Value >=1 && (numericUpDown_time_ctr_P0.Value <=8))numericUpDown_time_ctr_P0.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P1.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P1.Value ==PMIN || (numericUpDown_time_ctr_P1.Value == 9))numericUpDown_time_ctr_P1.Value = PMIN;
				else if(numericUpDown_time_ctr_P1.Value >=1 && (numericUpDown_time_ctr_P1.Value <=8))numericUpDown_time_ctr_P1.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P2.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P2.Value ==PMIN || (numericUpDown_time_ctr_P2.Value == 9))numericUpDown_time_ctr_P2.Value = PMIN;
				else if(numericUpDown_time_ctr_P2.Value >=1 && (numericUpDown_time_ctr_P2.Value <=8))numericUpDown_time_ctr_P2.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P3.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P3.Value ==PMIN || (numericUpDown_time_ctr_P3.Value == 9))numericUpDown_time_ctr_P3.Value = PMIN;
				else if(numericUpDown_time_ctr_P3.Value >=1 && (numericUpDown_time_ctr_P3.Value <=8))numericUpDown_time_ctr_P3.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P4.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P4.Value ==PMIN || (numericUpDown_time_ctr_P4.Value == 9))numericUpDown_time_ctr_P4.Value = PMIN;
				else if(numericUpDown_time_ctr_P4.Value >=1 && (numericUpDown_time_ctr_P4.Value <=8))numericUpDown_time_ctr_P4.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P5.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P5.Value ==PMIN || (numericUpDown_time_ctr_P5.Value == 9))numericUpDown_time_ctr_P5.Value = PMIN;
				else if(numericUpDown_time_ctr_P5.Value >=1 && (numericUpDown_time_ctr_P5.Value <=8))numericUpDown_time_ctr_P5.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P6.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P6.Value ==PMIN || (numericUpDown_time_ctr_P6.Value == 9))numericUpDown_time_ctr_P6.Value = PMIN;
				else if(numericUpDown_time_ctr_P6.Value >=1 && (numericUpDown_time_ctr_P6.Value <=8))numericUpDown_time_ctr_P6.Value = P_min_value;
			}
			if((byte)numericUpDown_time_ctr_P7.Value< P_min_value)
			{
				if(numericUpDown_time_ctr_P7.Value ==PMIN || (numericUpDown_time_ctr_P7.Value == 9))numericUpDown_time_ctr_P7.Value = PMIN;
				else if(numericUpDown_time_ctr_P7.Value >=1 && (numericUpDown_time_ctr_P7.Value <=8))numericUpDown_time_ctr_P7.Value = P_min_value;
			}
			return true;
		}
	}
}
