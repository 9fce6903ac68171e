// Example host of W3DControl: one window with a well in 3D and a button for the colour settings.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using W3DControl;

namespace WellView
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var view = new UserControl1();
            var settings = new W3DControlSettings();
            var button = new Button { Content = "Colours..." };
            var panel = new DockPanel();
            DockPanel.SetDock(button, Dock.Top);
            panel.Children.Add(button);
            panel.Children.Add(view);
            var window = new Window { Title = "WellView", Width = 1000, Height = 700, Content = panel };

            // Stations: measured depth in metres, inclination and azimuth in radians.
            double[,] stations = { { 0, 0, 0 }, { 500, 0, 0 }, { 1000, 0.2, 0.8 }, { 1500, 0.5, 0.9 }, { 2000, 0.8, 1.0 }, { 2700, 0.9, 1.0 } };
            for (int i = 0; i < stations.GetLength(0); i++)
                view.SLDirection.Add(new Survey(stations[i, 0], stations[i, 1], stations[i, 2]));

            // The scene is built once the window has its size, which the camera views fit to.
            window.Loaded += (sender, e) =>
            {
                view.Well = new Well3D { MaxDepth = 2700 };
                // The factor from the widest diameter, the casing's outside, and the true vertical depth
                // at the bottom of the trajectory.
                Trace trace = new InclinometryCalculator().CalcInclinometry(view.SLDirection, new TracePoint(0, 0, 0), 0, 2700);
                view.SetIDFactor(0.22 + 2 * 0.0125, trace[trace.Count - 1].Depth);
                view.Well.Add(view.NewPipe(0.22, 0.0125, new LengthTB(0, 1500), new SolidColorBrush(settings.CasingStringColor.GetMediaColor()), 270, true));
                view.Well.Add(view.NewPipe(0.1, 0.0135, new LengthTB(0, 2600), new SolidColorBrush(settings.DrillStringColor.GetMediaColor()), 360, true));
                view.NewBit3D(new WElement { Top = 2600, Bottom = 2700, ID = 0.2159 }, Colors.DarkGoldenrod, true);
                view.LayLiths = new List<LayLith> { new LayLith(0, 900, "Sand", (ImageSource)null), new LayLith(900, 1200, "Clay", (ImageSource)null) };
                view.CreateGrid();
                view.ViewCam(2);
            };

            button.Click += (sender, e) =>
            {
                if (fW3DControlSettings.Execute(settings.Serialize(), ref settings, true) == System.Windows.Forms.DialogResult.OK)
                {
                    view.clrGridScale = settings.GridColor.GetMediaColor();
                    view.clrTextScale = settings.GridLabelColor.GetMediaColor();
                    view.clrVisualWindow = settings.WindowColor.GetMediaColor();
                }
            };

            new Application().Run(window);
        }
    }
}
