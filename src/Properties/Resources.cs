using System.Drawing;

namespace WindowsApplication2.Properties
{
    /// <summary>
    /// The dimming-curve pictures, embedded from Resources\*.png (blank placeholders: the art is missing).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The name must match the embedded resource exactly, including case. An unknown name
        /// yields a null stream, and the Bitmap constructor then throws.
        /// </summary>
        private static Bitmap load(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("WindowsApplication2.Resources." + name + ".png"));
        }

        /// <summary>
        /// Each read loads and decodes a new Bitmap, so repeated reads return separate objects.
        /// </summary>
        internal static Bitmap Dim_curve6 { get { return load("Dim_curve6"); } }
        internal static Bitmap Dim_curve6_ACUITY { get { return load("Dim_curve6_ACUITY"); } }
        internal static Bitmap Dim_curve6_syrovio { get { return load("Dim_curve6_syrovio"); } }
        internal static Bitmap Dim_curve7 { get { return load("Dim_curve7"); } }
        internal static Bitmap Dim_curve7_ACUITY { get { return load("Dim_curve7_ACUITY"); } }
        internal static Bitmap Dim_curve7_syrovio { get { return load("Dim_curve7_syrovio"); } }
        internal static Bitmap Dim_curve8 { get { return load("Dim_curve8"); } }
        internal static Bitmap Dim_curve9 { get { return load("Dim_curve9"); } }
        internal static Bitmap Dim_curve10 { get { return load("Dim_curve10"); } }
    }
}
