namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control { }
}
