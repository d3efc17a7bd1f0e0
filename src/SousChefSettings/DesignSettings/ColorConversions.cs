using System.Windows.Media;

namespace LormeDor.Back.Plugins.SousChef.MenuItems.SousChefSettings.DesignSettings
{
    /// <summary>
    /// Colours between the WinForms colour dialog, the WPF buttons and the hex text that
    /// ColorRecord stores (#RRGGBB).
    /// </summary>
    public static class ColorConversions
    {
        public static Color DColorToMColor(this System.Drawing.Color color) =>
            Color.FromArgb(color.A, color.R, color.G, color.B);

        public static string ConvertColor(this SolidColorBrush brush) =>
            $"#{brush.Color.R:X2}{brush.Color.G:X2}{brush.Color.B:X2}";

        public static SolidColorBrush ConvertColor(this string hex) =>
            new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
    }
}
