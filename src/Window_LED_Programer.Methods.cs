using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace WindowsApplication2
{
    // Methods that the other parts call: port list, reply gate, schedule rows, timing controls,
    // the compensation chart and the current calibration.
    public partial class Window_LED_Programer : Form
    {
        public void check_com()
        {
            string[] ports = SerialPort.GetPortNames();
            Array.Sort(ports);
            comboBox_com.Items.Clear();
            comboBox_com.Items.AddRange(ports);
            comboBox1_com2.Items.Clear();
            comboBox1_com2.Items.AddRange(ports);
            com_count_now = ports.Length;
            if (com_count_now > 0)
            {
                comboBox_com.SelectedIndex = 0;
                comboBox1_com2.SelectedIndex = com_count_now - 1;
            }
        }

        // A reply is decoded only for a driver without model (low 16 bits 0xFFFF) or with a model
        // of the catalogue.
        private bool contuneGo(ulong model)
        {
            if ((model & 0xFFFF) == 0xFFFF || model < model_count[0])
            {
                return true;
            }
            if (flag_language == 0)
            {
                label_connect_status.Text = "Unknown driver model " + Convert.ToString(model);
            }
            else
            {
                label_connect_status.Text = "未知驱动型号 " + Convert.ToString(model);
            }
            label_connect_status.ForeColor = Color.Red;
            return false;
        }

        // Stores steps 1..7 into TimeData: flag 0 into the row of the mode that the midnight box
        // shows, flag 1 into the row of mode (2 is midnight).
        private void set_timeData(byte flag, byte mode)
        {
            int r = (flag == 0 ? checkBox_enable__middnight.Checked : mode == 2) ? 1 : 0;
            CheckBox[] c = { checkBox_time_ctr1, checkBox_time_ctr2, checkBox_time_ctr3, checkBox_time_ctr4, checkBox_time_ctr5, checkBox_time_ctr6, checkBox_time_ctr7 };
            NumericUpDown[] h = { numericUpDown_time_ctr_H1, numericUpDown_time_ctr_H2, numericUpDown_time_ctr_H3, numericUpDown_time_ctr_H4, numericUpDown_time_ctr_H5, numericUpDown_time_ctr_H6, numericUpDown_time_ctr_H7 };
            NumericUpDown[] m = { numericUpDown_time_ctr_M1, numericUpDown_time_ctr_M2, numericUpDown_time_ctr_M3, numericUpDown_time_ctr_M4, numericUpDown_time_ctr_M5, numericUpDown_time_ctr_M6, numericUpDown_time_ctr_M7 };
            NumericUpDown[] p = { numericUpDown_time_ctr_P1, numericUpDown_time_ctr_P2, numericUpDown_time_ctr_P3, numericUpDown_time_ctr_P4, numericUpDown_time_ctr_P5, numericUpDown_time_ctr_P6, numericUpDown_time_ctr_P7 };
            for (int i = 0; i < 7; i++)
            {
                TimeData[r, i, 0] = (byte)(c[i].Checked ? 1 : 0);
                TimeData[r, i, 1] = (byte)h[i].Value;
                TimeData[r, i, 2] = (byte)m[i].Value;
                TimeData[r, i, 3] = (byte)p[i].Value;
            }
        }

        // A step read with a length is on; set from step 1 up, so the step rules keep them contiguous.
        private void JudgeTimeStepChecked()
        {
            CheckBox[] c = { checkBox_time_ctr1, checkBox_time_ctr2, checkBox_time_ctr3, checkBox_time_ctr4, checkBox_time_ctr5, checkBox_time_ctr6, checkBox_time_ctr7 };
            NumericUpDown[] h = { numericUpDown_time_ctr_H1, numericUpDown_time_ctr_H2, numericUpDown_time_ctr_H3, numericUpDown_time_ctr_H4, numericUpDown_time_ctr_H5, numericUpDown_time_ctr_H6, numericUpDown_time_ctr_H7 };
            NumericUpDown[] m = { numericUpDown_time_ctr_M1, numericUpDown_time_ctr_M2, numericUpDown_time_ctr_M3, numericUpDown_time_ctr_M4, numericUpDown_time_ctr_M5, numericUpDown_time_ctr_M6, numericUpDown_time_ctr_M7 };
            for (int i = 0; i < 7; i++)
            {
                c[i].Checked = h[i].Value + m[i].Value > 0;
            }
        }

        // The timing schedule can be edited only while timer dimming is on and the form unlocked.
        private void DisableTimeOrNot()
        {
            bool on = checkBox_Dim_timer.Checked && !checkBox_lock.Checked;
            groupBox_traditional_timing_program.Enabled = on && (bAdaptEnable || checkBox_update_time_dimming.Checked);
            checkBox_enable__middnight.Enabled = on;
            groupBox_midnight.Enabled = on && checkBox_enable__middnight.Checked;
            groupBox_adaptPercent.Enabled = on && checkBox_update_time_dimming.Checked;
        }

        // Draws the compensation chart from the 14 points that the boxes hold. It runs inside
        // Paint, so it takes the points without a message and without changing the boxes.
        private void DrawGSBC()
        {
            check_GSBC_param2(false);
            paint_GSBC_curve();
        }

        // The current to send so that the driver gives set_I: its share of Max_I is the PWM share
        // that the model's CurremtPWM row gives for set_I / Max_I.
        public float AdjustCurrent(ushort model, float set_I, float Max_I)
        {
            return (float)pwm_map(model, set_I, Max_I, false);
        }

        // The inverse, for a PWM share read from the driver. send_param_datas truncates the PWM,
        // so the current is rounded up to the least one that gives that PWM back.
        public float GetAdjustCurrent(ushort model, float ratio, float Max_I)
        {
            return (float)Math.Ceiling(pwm_map(model, ratio * Max_I, Max_I, true) - 0.001);
        }

        // Interpolates current I between the row's points (share of Max_I, PWM share), from 0 up
        // to 100 %, or back; I is unchanged for a model without a row.
        private double pwm_map(ushort model, double I, double Max_I, bool inverse)
        {
            int row = -1;
            for (int i = 0; i < 100; i++)
            {
                if (CurremtPWM[i, 0] == model) row = i;
            }
            if (row < 0) return I;
            double[] s = new double[12], p = new double[12];
            for (int k = 1; k < 12; k++)
            {
                s[k] = k == 1 ? 0.05 : (k - 1) / 10.0;
                p[k] = CurremtPWM[row, 12 - k] / 10000.0;
            }
            double[] a = inverse ? p : s, b = inverse ? s : p;
            double x = I / Max_I;
            int n = 1;
            while (n < 11 && x > a[n]) n++;
            if (a[n] == a[n - 1]) return b[n] * Max_I;
            return (b[n - 1] + (x - a[n - 1]) * (b[n] - b[n - 1]) / (a[n] - a[n - 1])) * Max_I;
        }
    }
}
