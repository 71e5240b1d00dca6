using System;
using System.Windows;
using DrataRo.Utilities.AppDomainUtils;

namespace DrataRo.Common.UI
{
    /// <summary>
    /// Size and position of a window, as stored between sessions.
    /// </summary>
    public class WindowStateSettings
    {
        /// <summary>
        /// Left edge.
        /// </summary>
        public double Left { get; set; }

        /// <summary>
        /// Top edge.
        /// </summary>
        public double Top { get; set; }

        /// <summary>
        /// Width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// True when the window was maximized.
        /// </summary>
        public bool Maximized { get; set; }
    }

    /// <summary>
    /// Places windows: restores a window's size and position between sessions, or puts it at the
    /// mouse.
    /// </summary>
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Restores the window's size and position from the settings file in the per-user folder
        /// when it opens, and saves them there when it closes. A missing or unreadable file leaves
        /// the window where its XAML puts it.
        /// </summary>
        public static void SetWindowStatePersister(string settingsFileName, Window window)
        {
            window.SourceInitialized += (sender, e) =>
            {
                try
                {
                    if (ApplicationData.DeserializeXml(typeof(WindowStateSettings), settingsFileName, true) is WindowStateSettings settings
                        && settings.Width > 0 && settings.Height > 0)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        // A window that would lie outside the screens (e.g. a removed monitor) is
                        // moved back onto them.
                        window.Left = Math.Max(SystemParameters.VirtualScreenLeft, Math.Min(settings.Left, SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - settings.Width));
                        window.Top = Math.Max(SystemParameters.VirtualScreenTop, Math.Min(settings.Top, SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - settings.Height));
                        if (window.SizeToContent == SizeToContent.Manual)
                        {
                            window.Width = settings.Width;
                            window.Height = settings.Height;
                        }
                        else if (window.SizeToContent == SizeToContent.Height)
                        {
                            window.Width = settings.Width;
                        }
                        if (settings.Maximized)
                        {
                            window.WindowState = WindowState.Maximized;
                        }
                    }
                }
                catch
                {
                }
            };
            window.Closed += (sender, e) =>
            {
                try
                {
                    Rect bounds = window.WindowState == WindowState.Normal
                        ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight)
                        : window.RestoreBounds;
                    ApplicationData.SerializeXml(new WindowStateSettings
                    {
                        Left = bounds.Left,
                        Top = bounds.Top,
                        Width = bounds.Width,
                        Height = bounds.Height,
                        Maximized = window.WindowState == WindowState.Maximized
                    }, settingsFileName);
                }
                catch
                {
                }
            };
        }

        /// <summary>
        /// Opens the window with its top-left corner at the mouse, kept inside the screen the mouse
        /// is on.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Loaded += (sender, e) =>
            {
                try
                {
                    var mouse = System.Windows.Forms.Control.MousePosition;
                    var area = System.Windows.Forms.Screen.FromPoint(mouse).WorkingArea;
                    // Screen coordinates are device pixels; the window's are device-independent.
                    var fromDevice = PresentationSource.FromVisual(window).CompositionTarget.TransformFromDevice;
                    Point position = fromDevice.Transform(new Point(mouse.X, mouse.Y));
                    Point topLeft = fromDevice.Transform(new Point(area.Left, area.Top));
                    Point bottomRight = fromDevice.Transform(new Point(area.Right, area.Bottom));
                    window.Left = Math.Max(topLeft.X, Math.Min(position.X, bottomRight.X - window.ActualWidth));
                    window.Top = Math.Max(topLeft.Y, Math.Min(position.Y, bottomRight.Y - window.ActualHeight));
                }
                catch
                {
                }
            };
        }
    }
}
