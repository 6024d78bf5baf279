/*
 * Loads a settings file, redraws the dimming-curve preview and switches the form's captions
 * between English and Chinese for the LED driver programming form. Clicking Import opens a .bin
 * file dialog. Accepting a file stores its path in the shared str_buf field, passes it to
 * Importparam, and then rebuilds the preview with Update_dim_curve. Update_dim_curve uses the
 * dimming-voltage combo and the build flags to pick a full-scale voltage and a curve picture,
 * parses the min, off and on percentages into the shared P_ fields, and fills the curve labels
 * with voltages derived from them. The language button flips flag_language, saves it in the
 * application settings and calls show_language, which rewrites the captions; captions that also
 * carry state are translated by matching their current text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using System.Net;
using System.Net.NetworkInformation;
using System.Diagnostics;  // 引入命名空间。

namespace WindowsApplication2
{
    public partial class Window_LED_Programer : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs when a file is accepted in openFileDialog1. The path goes into the shared str_buf
        /// field and textBox_file before Importparam receives it. Update_dim_curve runs after that
        /// call, so the preview is rebuilt from whatever the dimming controls hold once the call
        /// returns.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            str_buf = openFileDialog1.FileName;
            textBox_file.Text = str_buf;
            if (Importparam(str_buf, 1))
            {

            }

            Update_dim_curve();
        }
        private void button_import_configure_Click(object sender, System.EventArgs e)
        {
            
            // The filter is set on every click, just before the dialog opens, so only .bin files
            // are offered.
            openFileDialog1.Filter = "BIN file(*.bin)|*.bin" ;
            // ShowDialog's result is not read here. Anything that follows an accepted file has to
            // come from the dialog's FileOk event, and a cancel leaves the form as it was.
            openFileDialog1.ShowDialog();           
        }
        /// <summary>
        /// Rebuilds the dimming-curve preview from the form's current state. Three inputs decide
        /// it: the voltage combo with the build flags gives the full-scale voltage, the three
        /// percentage boxes give P_min_value, P_off_value and P_on_value, and the cut-off checkbox
        /// together with the order of those values picks the picture and which voltage labels show.
        /// It reads and writes only form controls and fields.
        /// </summary>
        public void Update_dim_curve()
        {
            // max_vcc is the full-scale dimming voltage in volts. The three *_dim_n locals receive
            // the voltages that match the min, off and on percentages, truncated to two decimals.
            float max_vcc = 0;
            float min_dim_n = 0;
            float on_dim_n = 0;
            float off_dim_n = 0;

            // The build flags are checked in a fixed order, Syrovio, then ACUITY, then VS, then
            // Delta, and only the first true flag applies. A combo text that matches no branch
            // leaves max_vcc at 0, so every computed level shows as 0.
            if (bOsramver)
            {
                // When bOsramver is set, the range also fixes the cut-off state: 1--10V clears
                // checkBox_output_off_enable and 0--10V sets it. As a result, 1--10V always
                // reaches the no-cut-off path further down, which loads the Dim_curve6 picture.
                if (comboBox_dimming_vol.Text == "1--10V")
                {
                    // label_dim_curve6 shows the full-scale voltage as text. It has to agree with
                    // max_vcc, because every level drawn below is a percentage of max_vcc.
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve6_syrovio;
                    checkBox_output_off_enable.Checked = false;
                }
                else if (comboBox_dimming_vol.Text == "0--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7_syrovio;
                    checkBox_output_off_enable.Checked = true;
                }
            }
            else if (bACUITY)
            {
                // The bACUITY branch follows the same pattern as the bOsramver one: 1--10V clears
                // cut-off and 0--10V sets it. Only the pictures it loads differ.
                if (comboBox_dimming_vol.Text == "1--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve6_ACUITY;
                    checkBox_output_off_enable.Checked = false;
                }
                else if (comboBox_dimming_vol.Text == "0--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7_ACUITY;
                    checkBox_output_off_enable.Checked = true;
                }
            }
            else if (bVSVer)
            {
                // In bVSVer builds, 1--10V turns the cut-off update box on and locks it, clears
                // the cut-off checkbox and disables panel_on_off, so the lower section takes its
                // no-cut-off path. The other ranges re-enable the update box and panel_on_off but
                // leave checkBox_output_off_enable as it was.
                if (comboBox_dimming_vol.Text == "1--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    checkBox_update_cut_off_settings.Checked = true;
                    checkBox_update_cut_off_settings.Enabled = false;
                    checkBox_output_off_enable.Checked = false;
                    panel_on_off.Enabled = false;
                }
                else if (comboBox_dimming_vol.Text == "0--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    checkBox_update_cut_off_settings.Enabled = true;
                    panel_on_off.Enabled = true;
                }
                else if (comboBox_dimming_vol.Text == "0--5V")
                {
                    // For example, 0--5V with a min value of 20 later gives min_dim_n = 5 * 20 /
                    // 100 = 1, shown as 1.
                    label_dim_curve6.Text = "5";
                    max_vcc = 5;
                    checkBox_update_cut_off_settings.Enabled = true;
                    panel_on_off.Enabled = true;
                }
                else if (comboBox_dimming_vol.Text == "0--3.3V")
                {
                    label_dim_curve6.Text = "3.3";
                    // max_vcc is a float, so 3.3 needs the f suffix. With P_min_value 33, the
                    // level traced below comes out as 1.08 rather than 1.089.
                    max_vcc = 3.3f;
                    checkBox_update_cut_off_settings.Enabled = true;
                    panel_on_off.Enabled = true;
                }
            }
            else if (bDeltaVer)
            {
                // In bDeltaVer builds, 1--10V also disables checkBox_output_off_enable, so cut-off
                // cannot be switched back on while that range is selected. 0--10V checks and
                // enables both cut-off controls and loads Dim_curve7, which the lower section may
                // then replace.
                if (comboBox_dimming_vol.Text == "1--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    checkBox_update_cut_off_settings.Checked = true;
                    checkBox_update_cut_off_settings.Enabled = false;
                    checkBox_output_off_enable.Checked = false;
                    checkBox_output_off_enable.Enabled = false;
                    panel_on_off.Enabled = false;
                }
                else if (comboBox_dimming_vol.Text == "0--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7;
                    checkBox_output_off_enable.Checked = true;
                    checkBox_output_off_enable.Enabled = true;
                    checkBox_update_cut_off_settings.Enabled = true;
                    checkBox_update_cut_off_settings.Checked = true;
                    panel_on_off.Enabled = true;
                }
                else if (comboBox_dimming_vol.Text == "0--5V")
                {
                    label_dim_curve6.Text = "5";
                    max_vcc = 5;
                    checkBox_update_cut_off_settings.Enabled = true;
                    panel_on_off.Enabled = true;
                }
                else if (comboBox_dimming_vol.Text == "0--3.3V")
                {
                    label_dim_curve6.Text = "3.3";
                    max_vcc = 3.3f;
                    checkBox_update_cut_off_settings.Enabled = true;
                    panel_on_off.Enabled = true;
                }
            }
            else
            {
                // Builds with none of the four flags offer 0--10V, 0--9V, 0--5V and 0--3.3V. Only
                // 0--10V re-enables the cut-off controls and panel_on_off; the other ranges leave
                // their enabled state untouched.
                if (comboBox_dimming_vol.Text == "0--10V")
                {
                    label_dim_curve6.Text = "10";
                    max_vcc = 10;
                    checkBox_update_cut_off_settings.Enabled = true;
                    checkBox_output_off_enable.Enabled = true;
                    panel_on_off.Enabled = true;
                }
                else if (comboBox_dimming_vol.Text == "0--9V")
                {
                    label_dim_curve6.Text = "9";
                    max_vcc = 9;
                }
                else if (comboBox_dimming_vol.Text == "0--5V")
                {
                    label_dim_curve6.Text = "5";
                    max_vcc = 5;
                }
                else if (comboBox_dimming_vol.Text == "0--3.3V")
                {
                    label_dim_curve6.Text = "3.3";
                    max_vcc = 3.3f;
                }
            }

            // Convert.ToByte throws FormatException on empty or non-numeric text and
            // OverflowException above 255. A box that holds no byte keeps its last value for the
            // drawing; leaving the box corrects it.
            try
            {
                // The three conversions share one try block. A bad min box therefore also skips
                // the off and on boxes, and a bad off box skips the on box. Every P_ field that is
                // not reached keeps its previous value, even when its own box is valid.
                P_min_value = Convert.ToByte(textBox_min_value.Text);
                P_off_value = Convert.ToByte(textBox_off_value.Text);
                P_on_value = Convert.ToByte(textBox_on_value.Text);
            }
            catch { }

            // Each level is max_vcc * percent / 100, scaled by 100, cut to a whole number by the
            // uint cast and divided by 100 again. This truncates to two decimals instead of
            // rounding. Example: max_vcc 3.3 and P_min_value 33 give about 108.9, then 1.089, then
            // 108.9, then uint 108, then 1.08. With max_vcc 10 and 15, the result is 1.5.
            min_dim_n = (uint)(max_vcc * (P_min_value) / 100f * 100) / 100f;
            off_dim_n = (uint)(max_vcc * (P_off_value) / 100f * 100) / 100f;
            on_dim_n = (uint)(max_vcc * (P_on_value) / 100f * 100) / 100f;

            // With cut-off enabled, the picture depends on how P_min_value compares with
            // P_on_value and then P_off_value. The tests run in this order, so min equal to on
            // always takes the Dim_curve10 case, whatever off is.
            if (checkBox_output_off_enable.Checked)
            {
                // Min above on. In bOsramver and bACUITY builds the combo is also forced back to
                // 0--10V here. Example at 10V: min 20, off 5 and on 10 leave labels 5, 8 and 9
                // showing 2, 0.5 and 1.
                if (P_min_value > P_on_value)
                {
                    if (bOsramver)
                    {
                        comboBox_dimming_vol.Text = "0--10V";
                        pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7_syrovio;
                    }
                    else if (bACUITY)
                    {
                        comboBox_dimming_vol.Text = "0--10V";
                        pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7_ACUITY;
                    }
                    else pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve7;

                    label_dim_curve5.Visible = true;
                    label_dim_curve8.Visible = true;
                    label_dim_curve9.Visible = true;
                    label_dim_curve10.Visible = false;

                    // label_dim_curve3 copies the raw box text with a percent sign, not
                    // P_min_value. It shows exactly what was typed, even when that text failed to
                    // parse.
                    label_dim_curve3.Text = textBox_min_value.Text + "%";
                    label_dim_curve5.Text = Convert.ToString(P_min_value / 10) + "." + Convert.ToString(P_min_value % 10);
                    label_dim_curve8.Text = Convert.ToString(P_off_value / 10) + "." + Convert.ToString(P_off_value % 10);
                    label_dim_curve9.Text = Convert.ToString(P_on_value / 10) + "." + Convert.ToString(P_on_value % 10);
                    // These assignments replace the text set just above, so the labels end up
                    // showing voltages. Convert.ToString prints a whole voltage without decimals,
                    // for example 2 rather than 2.0.
                    label_dim_curve5.Text = Convert.ToString(min_dim_n);
                    label_dim_curve8.Text = Convert.ToString(off_dim_n);
                    label_dim_curve9.Text = Convert.ToString(on_dim_n);

                }
                else if (P_min_value == P_on_value)
                {
                    // Min equal to on. The Dim_curve10 picture shows two levels, so
                    // label_dim_curve9 is hidden and labels 5 and 8 end up holding the min and off
                    // voltages. Example at 10V: min and on 10, off 5 give 1 and 0.5.
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve10;
                    label_dim_curve5.Visible = true;
                    label_dim_curve8.Visible = true;
                    label_dim_curve9.Visible = false;
                    label_dim_curve10.Visible = false;

                    label_dim_curve3.Text = textBox_min_value.Text + "%";
                    label_dim_curve5.Text = Convert.ToString(P_min_value / 10) + "." + Convert.ToString(P_min_value % 10);
                    label_dim_curve8.Text = Convert.ToString(P_off_value / 10) + "." + Convert.ToString(P_off_value % 10);
                    label_dim_curve9.Text = Convert.ToString(P_on_value / 10) + "." + Convert.ToString(P_on_value % 10);
                    label_dim_curve5.Text = Convert.ToString(min_dim_n);
                    label_dim_curve8.Text = Convert.ToString(off_dim_n);
                    label_dim_curve9.Text = Convert.ToString(on_dim_n);
                }
                else if (P_min_value < P_on_value && P_min_value > P_off_value)
                {
                    // Min strictly between off and on. Compared with the first case, labels 5 and
                    // 9 swap roles: label 5 gets the on voltage and label 9 the min voltage.
                    // Example at 10V: min 10, off 5, on 20 give label 5 = 2, label 8 = 0.5, label
                    // 9 = 1.
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve8;
                    label_dim_curve5.Visible = true;
                    label_dim_curve8.Visible = true;
                    label_dim_curve9.Visible = true;
                    label_dim_curve10.Visible = false;

                    label_dim_curve3.Text = textBox_min_value.Text + "%";
                    label_dim_curve5.Text = Convert.ToString(P_on_value / 10) + "." + Convert.ToString(P_on_value % 10);
                    label_dim_curve8.Text = Convert.ToString(P_off_value / 10) + "." + Convert.ToString(P_off_value % 10);
                    label_dim_curve9.Text = Convert.ToString(P_min_value / 10) + "." + Convert.ToString(P_min_value % 10);
                    label_dim_curve5.Text = Convert.ToString(on_dim_n);
                    label_dim_curve8.Text = Convert.ToString(off_dim_n);
                    label_dim_curve9.Text = Convert.ToString(min_dim_n);
                }
                else
                {
                    // Reached when min is below on but not above off. For example, at 10V with min
                    // 5, off 10 and on 20, label_dim_curve10 shows 2 and label 8 shows 1, while
                    // label_dim_curve3 switches to the off box's text. Label 9 is filled with the
                    // min voltage but stays hidden.
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve9;
                    label_dim_curve5.Visible = false;
                    label_dim_curve8.Visible = true;
                    label_dim_curve9.Visible = false;
                    label_dim_curve10.Visible = true;

                    label_dim_curve3.Text = textBox_off_value.Text + "%";
                    label_dim_curve10.Text = Convert.ToString(P_on_value / 10) + "." + Convert.ToString(P_on_value % 10);
                    label_dim_curve8.Text = Convert.ToString(P_off_value / 10) + "." + Convert.ToString(P_off_value % 10);
                    label_dim_curve9.Text = Convert.ToString(P_min_value / 10) + "." + Convert.ToString(P_min_value % 10);
                    label_dim_curve10.Text = Convert.ToString(on_dim_n);
                    label_dim_curve8.Text = Convert.ToString(off_dim_n);
                    label_dim_curve9.Text = Convert.ToString(min_dim_n);
                }
            }
            else
            {
                // Cut-off disabled. bOsramver and bACUITY builds force the combo back to 1--10V,
                // keeping it consistent with the checkbox rule at the top. Only label_dim_curve10
                // is shown, and it ends up holding the min voltage.
                if (bOsramver)
                {
                    comboBox_dimming_vol.Text = "1--10V";
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve6_syrovio;
                }
                else if (bACUITY)
                {
                    comboBox_dimming_vol.Text = "1--10V";
                    pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve6_ACUITY;
                }
                else pictureBox_dim_curve.Image = WindowsApplication2.Properties.Resources.Dim_curve6;

                label_dim_curve5.Visible =false;
                label_dim_curve8.Visible = false;
                label_dim_curve9.Visible = false;
                label_dim_curve10.Visible = true;
                label_dim_curve10.Text = Convert.ToString((P_min_value) / 10) + "." + Convert.ToString((P_min_value) % 10);
                label_dim_curve10.Text = Convert.ToString(min_dim_n);
                label_dim_curve3.Text = textBox_min_value.Text + "%";
            }
        }

        /// <summary>
        /// Rewrites the form's captions for flag_language: 0 selects English and any other value
        /// Chinese. Most captions are simply overwritten. Captions that also encode state, such as
        /// the two connect buttons, button_autoAdjustI and LB_adjustStatus, are translated only
        /// when they hold one of the known texts, so their state survives the switch. Only the
        /// English branch varies its wording by build flag.
        /// </summary>
        public void show_language()
        {
            if (flag_language == 0)
            {
                // flag_connect_status 0 means not connected; any other value is shown as
                // connected. Both text_connect and label_connect_status follow it.
                if (flag_connect_status == 0)
                {
                    text_connect.Text = "Disconnected";
                    label_connect_status.Text = "Disconnected";
                }
                else
                {
                    text_connect.Text = "Connected";
                    label_connect_status.Text = "Connected";
                }
                label_connect_status.ForeColor = Color.DimGray;

                // Tab pages are addressed by index, so tabControl1 needs at least one page and
                // tabControl2 at least three. A shorter collection makes the indexer throw
                // ArgumentOutOfRangeException.
                tabControl1.TabPages[0].Text = "U-I Curve";
                tabControl2.TabPages[1].Text = "Timer Dimming";
                tabControl2.TabPages[2].Text = "Data Record";
                tabControl2.TabPages[0].Text = "Signal Dimming";

                label_product_series.Text = "Series";
                label_product_model.Text = "Model";
                groupBox_select_driver.Text = "Model";
                groupBox_select_Dim.Text = "Select Dimming Mode";
                checkBox_Dim_line.Text = "Signal Dimming";
                // AstroDIM wording is used only for bOsramver or bACUITY. The Chinese branch gives
                // this checkbox a single caption for every build.
                if (bOsramver || bACUITY)
                {
                    checkBox_Dim_timer.Text = "AstroDIM";
                }
                else
                {
                    checkBox_Dim_timer.Text = "Timer Dimming";
                }
                button_read_driver.Text = "Read";
                button_save_configure.Text = "Save";
                button_import_configure.Text = "Import";
                button_restore_defaults.Text = "Default"; 
                button_configure_param.Text = "Programming";

                checkBox_soft_start.Text = "Soft Start";
                groupBox_output_current_settings.Text = "";
                label_constant_current.Text = "I Set";
                label_constant_voltage.Text = "Constant Voltage";
                label_constant_power.Text = "Constant Power";
                label_on_value.Text = "On Value";
                label_off_value.Text = "Off Value";
                checkBox_output_off_enable.Text = "Cut-off";
                groupBox_output_off.Text = "Output Off";
                button_DIM_defaults.Text = "Dim Default";

                groupBox_DIM_logic.Text = "Dim Logic";
                label_sense_direciton.Text = "Sense Direct";
                checkBox_sense_direction.Text = "Opposite";
                groupBox_DIM_elec_level.Text = "Dim Elec Level";
                label_DIM_gear.Text = "Dim Gear";
                label_PWM_rate.Text = "PWM Rate";
                label_resistance_gear.Text = "Resistance Gear";

                groupBox_timming_param.Text = "Timming Param Settings";
                checkBox_circulate.Text = "Circulate";
                label_gradual_change.Text = "Gradual Change";
                label_initial_grade.Text = "Initial Grade";
                checkBox_compatible_signal_dimming.Text = "Compatible Sense Dim";
                button_timing_dim_defaults.Text = "Default";

                groupBox_traditional_timing_program.Text = "Set Time";
                label_hour.Text = "Hour";
                label_minute.Text = "Minute";
                label1_power.Text = "Power";


                groupBox_OTP.Text = "OTP";//Over Temperature Protection
                checkBox_enable_protection.Text = "Enable Protection";
                label_protect_output.Text = "Protect Output";
                label_off_output.Text = "OFF Output";
                

                groupBox_short_circuit_protection.Text = "Short Circuit Protection";
                label_protect_V.Text = "Protect Voltge";
                label_protect_output2.Text = "Output Current";
                button_protection_defaults.Text = "Protection Default";

                label_current_pesent.Text = "Output Level";
                label_time_kH.Text = "Operating Time";
                button_formation_curve.Text = "Refresh Curve";

                checkBox_enable_compensate.Text = "Enable";
                button_defaults.Text = "Default";
                button_reconnect.Text = "Connect";

                // The text of button_connect doubles as its connection state, so it is mapped
                // between languages instead of overwritten. A text matching neither source string
                // is left as it is.
                if (button_connect.Text == "连接")
                {
                    button_connect.Text = "Connect";
                }
                else if (button_connect.Text == "断开")
                {
                    button_connect.Text = "Disconnect";
                }

                label_min_value.Text = "Min Value";
                label_second.Text = "Second";
                checkBox_Enable_Adaptive_duration.Text = "Enable Adapt duration";
                label_defualt_total_length.Text = "Initial Length";
                label_Reference_days.Text = "Reference Days";
                label_Style_user_defined.Text = "Drive model customization";
                label_max_current.Text = "I Max";
                button_read_system_param.Text = "Read";
                label_current_temp.Text = "Current temp";
                label_gwcs.Text = "OTP times";
                label_Max_temp.Text = "Historical T_max.";
                label_Max_temp_time1.Text = "Previous time T_max.";
                label_Max_temp_time0.Text = "This time T_max.";
                label_work_times.Text = "Total working time";
                // flag_switchable 0 shows the not-switchable caption; any other value shows
                // switchable. The Chinese branch applies the same test.
                if (flag_switchable == 0)
                {
                    label_on_off.Text = "No switchable";
                }
                else
                {
                    label_on_off.Text = "Switchable";
                }
                label_dim_vesion.Text = "Code Ver.";
                label_vesion.Text = "Firmware Ver.";

                checkBox_update_current_settings.Text = "Set Current";
                checkBox_update_min_current.Text = "Set Min Current";
                checkBox_update_OTP_value.Text = "OTP Setup";
                checkBox_update_cut_off_settings.Text = "Cut-off Setup";
                checkBox_update_dimming_vol.Text = "Set Dimmer Voltage";
                checkBox_update_dimming_mode.Text = "Set Dimming Mode";

                button_load_to_scslq.Text = "Download to offline programmer";

                checkBox_update_up_pull.Text = "Set Reverse Dimming";
                checkBox_enable_up_pull.Text = "Signal Line Max.Voltage";
                checkBox_enable_opposite.Text = "Enable reverse dimming";

                checkBox_update_xx_compensate.Text = "Set linear compensation";
                checkBox_enable_xx_compensate.Text = "Enable linear compensation";
                checkBox_lock.Text = "Lock";
                // With bAdaptEnable set, the adaptive-timing wording is chosen per build flag, and
                // the reference, midnight and duration labels are renamed. Without it, only
                // checkBox_update_time_dimming is renamed, and checkBox_enable__middnight and
                // those labels keep their current captions.
                if (bAdaptEnable)
                {
                    if (bOsramver || bACUITY)
                    {
                        checkBox_update_time_dimming.Text = "Time Based";
                        checkBox_enable__middnight.Text = "Astro Based";
                    }
                    else if (bVSVer)
                    {
                        checkBox_update_time_dimming.Text = "Self Adapting-Percent";
                        checkBox_enable__middnight.Text = "Midnight function-self adapting";
                    }
                    else
                    {
                        checkBox_update_time_dimming.Text = "Self Adapting-Percent";
                        checkBox_enable__middnight.Text = "Self Adapting-Midnight";
                    }


                    label16.Text = "Reference period";
                    label17.Text = "days";
                    label_refdays.Text = "Reference period";
                    label19.Text = "days";
                    label21.Text = "Midnight time";
                    label_initrailTime.Text = "Initial duration";
                    label22.Text = "Actual duration";
                }
                else
                {
                    checkBox_update_time_dimming.Text = "Set Timing Dimming";
                }


                checkBox_update_DVCC.Text = "Set checking DVCC";
                checkBox_enable_DVCC.Text = "Enable checking DVCC";

                tabPage2_3.Text = "Constant Lumen Output";
                checkBox_set_compensate.Text = "Update CLO";

                checkBox_enable_compensate.Text = "Enabled";
                // This is true whenever bOsramver or bMOSOSVIPVer or bACUITY is set. Only Syrovio
                // and ACUITY builds rename the tabs, while all of these builds show Tc wording for
                // temperatures.
                if (!(!bOsramver && !bMOSOSVIPVer) || bACUITY)
                {
                    // This block runs after the generic tab names set earlier, so these product
                    // names replace them; moving it above those assignments would undo it. In a
                    // bMOSOSVIPVer build without the other two flags, the inner block is skipped
                    // and tabPage2_1 keeps whatever caption it already had.
                    if (bOsramver || bACUITY)
                    {
                        tabControl2.TabPages[0].Text = "Signal Dimming ";
                        tabControl2.TabPages[1].Text = "AstroDIM";
                        tabControl2.TabPages[2].Text = "Product Info";
                        tabPage2_3.Text = "Constant Lumen";
                        tabPage2_1.Text = "Product Info";
                    }

                    label_current_temp.Text = "Current Tc";
                    label_Max_temp.Text = "Historical Tc_max.";
                    label_Max_temp_time1.Text = "Previous time Tc_max.";
                    label_Max_temp_time0.Text = "This time Tc_max.";
                }
                else if (bVSVer)
                {
                    label_current_temp.Text = "Current Tc";
                    label_Max_temp.Text = "Historical Tc_max.";
                    label_Max_temp_time1.Text = "Previous time Tc_max.";
                    label_Max_temp_time0.Text = "This time Tc_max.";
                    tabPage2_1.Text = "Data Record";
                }
                else
                {
                    tabPage2_1.Text = "Data Record";
                }


                tabPage2_5.Text = "Adjust Current ";
                GB_current.Text = "Manual adjust ";
                label34.Text = "I Rated";
                label15.Text = "I Adjust ";
                label23.Text = "（I Adjust >= I Rated）";
                button1.Text = "Adjust";
                groupBox1.Text = "Auto adjust ";
                label26.Text = "SetCOM:";
                label27.Text = "OutCurrent:";
                label28.Text = "OutVoltage:";
                label29.Text = "Status:";
                // The same state-preserving mapping is applied to button_connect2, LB_adjustStatus
                // and button_autoAdjustI. Separate if statements work here because no target text
                // equals the source text of the following check.
                if(button_connect2.Text == "连接") button_connect2.Text = "Connect";
                if(button_connect2.Text == "断开") button_connect2.Text = "Disconnect";
                if (LB_adjustStatus.Text == "等待") LB_adjustStatus.Text = "Waiting";
                if (LB_adjustStatus.Text == "完成") LB_adjustStatus.Text = "Finished";
                if (LB_adjustStatus.Text == "额定电流偏小") LB_adjustStatus.Text = "Rated current is low";
                if (button_autoAdjustI.Text == "自动校正") button_autoAdjustI.Text = "Auto-adjust";
                if (button_autoAdjustI.Text == "停止校正") button_autoAdjustI.Text = "Stop adjust";
                label32.Text = "Accuracy:";
                checkBox_LockDriver.Text = "Lock Driver when OTP occurs";
                // Only bVSVer builds attach the OTP lock tooltip to PB_OTPInfo and rename
                // label_OTP. Other builds keep whatever tooltip and caption those controls already
                // carry.
                if (bVSVer)
                {
                    toolTip1.SetToolTip(this.PB_OTPInfo, "Warning: When the OTP occurs\nthe driver will lock in the standby state and \ncannot be turned on again by the end user.\nReset of the lock state by pressing PROGRAMMING.");
                    label_OTP.Text = "Programmable OTP";
                }

                lb_softstartT.Text = "Time";
                lb_softstartOut.Text = "Out";
                cb_softstart.Text = "EN_SoftStart";
                gp_softstart.Text = "SoftStart";
                lb_jobs.Text = "Jobs";
                cb_maxpower.Text = "Maxpo";
            }
            else
            {
                // The Chinese branch has no build-specific tab names, AstroDIM caption or adaptive
                // wording. Switching back to Chinese therefore replaces any product wording the
                // English branch set on the shared captions.
                if (flag_connect_status == 0)
                {
                    text_connect.Text = "连接状态：未连接";
                    label_connect_status.Text = "未连接";
                }
                else
                {
                    text_connect.Text = "连接状态：已连接";
                    label_connect_status.Text = "连接成功";
                }
                // The status label colour also differs by language: black here and DimGray in
                // English.
                label_connect_status.ForeColor = Color.Black;

                tabControl1.TabPages[0].Text = "U-I 曲线";
                tabControl2.TabPages[0].Text = "信号线调光设置";
                tabControl2.TabPages[1].Text = "定时调光设置";
                tabControl2.TabPages[2].Text = "系统参数";

                label_product_series.Text = "产品系列";
                label_product_model.Text = "产品型号";
                groupBox_select_driver.Text = "驱动器型号";
                groupBox_select_Dim.Text = "选择调光方式";
                checkBox_Dim_line.Text = " 信号线调光";
                checkBox_Dim_timer.Text = " 定时调光";
                button_read_driver.Text = "读取驱动";
                button_save_configure.Text = "保存配置";
                button_import_configure.Text = "导入配置";
                button_restore_defaults.Text = "恢复默认";
                button_configure_param.Text = "配置驱动参数";

                checkBox_soft_start.Text = "软启动";
                groupBox_output_current_settings.Text = "输出电流设置";
                label_constant_current.Text = "设定电流";
                label_constant_voltage.Text = "      最大电压";
                label_constant_power.Text = "      最大功率";
                label_on_value.Text = "恢复值";
                label_off_value.Text = "关断值";
                checkBox_output_off_enable.Text = "开启关断功能";
                groupBox_output_off.Text = "输出关断";
                button_DIM_defaults.Text = "信号线调光默认参数";

                groupBox_DIM_logic.Text = "调光逻辑";
                label_sense_direciton.Text = "信号方向";
                checkBox_sense_direction.Text = "反向";
                groupBox_DIM_elec_level.Text = "调光电平";
                label_DIM_gear.Text = "Dim档位";
                label_PWM_rate.Text = "PWM频率";
                label_resistance_gear.Text = "电阻档位";

                groupBox_timming_param.Text = "定时参数设置";
                checkBox_circulate.Text = "循环";
                label_gradual_change.Text = "渐变速率";
                label_initial_grade.Text = "初始等级";
                checkBox_compatible_signal_dimming.Text = "兼容信号线调光";
                button_timing_dim_defaults.Text = "默认参数";

                groupBox_traditional_timing_program.Text = "定时编程";
                label_hour.Text = "小时";
                label_minute.Text = "分钟";
                label1_power.Text = "功率";


                groupBox_OTP.Text = "过温保护";
                checkBox_enable_protection.Text = "开启保护功能";
                label_protect_output.Text = "保护输出";
                label_off_output.Text = "关断输出";

                
                groupBox_short_circuit_protection.Text = "短路保护";
                label_protect_V.Text = "保护电压";
                label_protect_output2.Text = "输出电流";   
                button_protection_defaults.Text = "保护功能默认参数";

                label_current_pesent.Text = "输出电流";
                label_time_kH.Text = "工作时间";
                button_formation_curve.Text = "刷新曲线";

                checkBox_enable_compensate.Text = "开启光衰补偿";
                button_defaults.Text = "默认参数";
                button_reconnect.Text = "连接";

                // Reverse of the English mapping: only the two known English texts are translated,
                // so the connect button still shows the current state.
                if (button_connect.Text == "Connect")
                {
                    button_connect.Text = "连接";
                }
                else if (button_connect.Text == "Disconnect")
                {
                    button_connect.Text = "断开";
                }

                label_min_value.Text = "最小值";
                label_second.Text = "秒";
                checkBox_Enable_Adaptive_duration.Text = "自适应时长编程";
                label_defualt_total_length.Text = "起始总时长";
                label_Reference_days.Text = "参考天数";
                label_Style_user_defined.Text = "驱动器型号自定义";
                label_max_current.Text = "最大电流";
                button_read_system_param.Text = "读取工作日志";
                label_current_temp.Text = "当前温度";
                label_gwcs.Text = "OTP次数";
                label_Max_temp.Text = "历史最高温度";
                label_Max_temp_time1.Text = "上次最高温度";
                label_Max_temp_time0.Text = "本次最高温度";
                label_work_times.Text = "工作总时长";
                if (flag_switchable == 0)
                {
                    label_on_off.Text = "不可关断";
                }
                else
                {
                    label_on_off.Text = "可关断";
                }
                label_dim_vesion.Text = "程序编码";
                label_vesion.Text = "固件版本";
                checkBox_update_current_settings.Text = "更新电流设置";
                checkBox_update_min_current.Text = "更新最小电流";
                checkBox_update_OTP_value.Text = "更新OTP值";
                checkBox_update_cut_off_settings.Text = "更新关断设置";
                checkBox_update_dimming_vol.Text = "更新调光电压";
                checkBox_update_dimming_mode.Text = "更新调光方式";

                button_load_to_scslq.Text = "下载到离线烧录器";

                checkBox_update_up_pull.Text = "更新反向调光设置";

                checkBox_enable_up_pull.Text = "调光线最大电压";
                checkBox_enable_opposite.Text = "反向调光";

                checkBox_update_xx_compensate.Text = "更新线性补偿设置";

                checkBox_enable_xx_compensate.Text = "开启线性补偿";
                checkBox_lock.Text = "锁定";
                // The adaptive-timing captions are the same for every build in Chinese. When
                // bAdaptEnable is clear, only the timing update checkbox is renamed.
                if (bAdaptEnable)
                {
                    checkBox_update_time_dimming.Text = "自适应百分比";
                    label16.Text = "参考天数";
                    label17.Text = "天";

                    checkBox_enable__middnight.Text = "虚拟午夜点（中点对齐）";
                    label_refdays.Text = "参考天数";
                    label19.Text = "天";
                    label21.Text = "中点";
                    label_initrailTime.Text = "初始时长";
                    label22.Text = "实际时长";
                }
                else
                {
                    checkBox_update_time_dimming.Text = "更新定时参数";
                }

                checkBox_update_DVCC.Text = "更新DVCC检测";

                checkBox_enable_DVCC.Text = "DVCC检测";

                tabPage2_3.Text = "光衰补偿设置";
                checkBox_set_compensate.Text = "更新光衰补偿";


                // tabPage2_1 gets its caption unconditionally here, unlike the English branch,
                // where one build combination leaves it unchanged.
                tabPage2_1.Text = "系统参数";

                tabPage2_5.Text = "电流校正";
                GB_current.Text = "手动校正";
                label34.Text = "额定电流";
                label15.Text = "校正电流";
                label23.Text = "（校正电流>=额定电流）";
                button1.Text = "校正";
                groupBox1.Text = "自动校正";
                label26.Text = "仪器串口：";
                label27.Text = "输出电流：";
                label28.Text = "输出电压：";
                label29.Text = "状态：";
                if (button_connect2.Text == "Connect") button_connect2.Text = "连接";
                if (button_connect2.Text == "Disconnect") button_connect2.Text = "断开";
                if (LB_adjustStatus.Text == "Waiting") LB_adjustStatus.Text = "等待";
                if (LB_adjustStatus.Text == "Finished") LB_adjustStatus.Text = "完成";
                if (LB_adjustStatus.Text == "Rated current is low") LB_adjustStatus.Text = "额定电流偏小";
                label32.Text = "校正精度：";
                // Same mapping as for the connect buttons: only the two known English texts of the
                // auto-adjust button are translated, so its start or stop meaning is preserved.
                if (button_autoAdjustI.Text == "Auto-adjust") button_autoAdjustI.Text = "自动校正";
                if (button_autoAdjustI.Text == "Stop adjust") button_autoAdjustI.Text = "停止校正";
                
                checkBox_LockDriver.Text = "OTP发生时锁驱动";
                // As in English, only bVSVer builds set the OTP lock tooltip and the label_OTP
                // caption.
                if (bVSVer)
                {
                    toolTip1.SetToolTip(this.PB_OTPInfo, "警告：当达到OTP温度时，驱动器将锁定在待机状态，\n最终用户无法再次打开。\n通过按配置驱动参数键清除锁定状态。");
                    label_OTP.Text = "设置 OTP";
                }

                lb_softstartT.Text = "时间";
                lb_softstartOut.Text = "输出";
                cb_softstart.Text = "使能软启动";
                gp_softstart.Text = "软启动";
                lb_jobs.Text = "功能";
                cb_maxpower.Text = "最大功率";

            }
        }
        /// <summary>
        /// Toggles the language: 0 becomes 1, and any other value becomes 0. It then saves the
        /// choice and redraws the captions.
        /// </summary>
        private void button_language_Click(object sender, System.EventArgs e)
        {
            if (flag_language == 0)
            {
                flag_language = 1;
            }
            else
            {
                flag_language = 0;
            }

            // Upgrade copies settings from a prior version's store over the current values, so it
            // runs before the choice is set and saved.
            Properties.Settings.Default.Upgrade();
            // flag_language_save receives the new choice, and Save writes the settings to the
            // user's settings store. If Save throws, show_language is never reached, so the
            // captions stay in the old language while flag_language already holds the new value.
            Properties.Settings.Default.flag_language_save = flag_language;
            Properties.Settings.Default.Save();

            // Runs last, so the captions follow the value that was just stored.
            show_language();
        }
        /// <summary>
        /// Returns the local machine's host name from Dns.GetHostName. The name is queried again on
        /// every call, not stored.
        /// </summary>
        public string GetHostName()
        {
            // 获取本地主机名
            return Dns.GetHostName();
        }
    }
}
