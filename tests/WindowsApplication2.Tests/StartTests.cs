/*
 * Checks the lists the form fills when it starts, and that Reconnect finds a driver over a port
 * and shows the model it reads.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WindowsApplication2.Tests
{
    // Start and Reconnect, through the form as Main creates it.
    public class StartTests
    {
        [Fact]
        public void Start_fills_series_model_and_port_lists()
        {
            Ui.Run(w =>
            {
                Assert.Equal("LD series", Ui.Text(w, "comboBox_series"));
                Assert.Equal(4, Ui.Get<ComboBox>(w, "comboBox_model").Items.Count);
                // The port list must offer the serial device the driver sits on.
                Assert.Contains("/dev/ttyUSB0", Ui.Get<ComboBox>(w, "comboBox_com").Items.Cast<object>().Select(o => o.ToString()));
                Assert.True(Ui.Get<TabControl>(w, "tabControl2").TabPages.Count >= 4);
            });
        }

        [Fact]
        public void Reconnect_finds_the_driver_and_reads_it()
        {
            Ui.Run(w =>
            {
                Ui.Click(w, "button_reconnect");
                // Waits up to 15 seconds for a status containing "success"; a failure shows the
                // status and the collected messages.
                Assert.True(Ui.Pump(() => Ui.Text(w, "label_connect_status").Contains("success"), 15000), Ui.Text(w, "label_connect_status") + string.Join("|", Ui.Messages));
                // The model box shows the model read from the driver.
                Assert.Equal("Model C", Ui.Text(w, "comboBox_model"));
            });
        }
    }
}
