/*
 * Defines an attached string property, Body, that lets XAML bind HTML text into a WebBrowser. Each
 * change is passed to NavigateToString.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrataRo.CommonControls.UI.ToolTipModlessWindow
{
	public class WebBrowserHelper
	{
		public static readonly DependencyProperty BodyProperty = DependencyProperty.RegisterAttached("Body",
			typeof(string), typeof(WebBrowserHelper), new PropertyMetadata(OnBodyChanged));

		public static string GetBody(DependencyObject dependencyObject)
		{
			return (string)dependencyObject.GetValue(BodyProperty);
		}

		public static void SetBody(DependencyObject dependencyObject, string body)
		{
			dependencyObject.SetValue(BodyProperty, body);
		}

		/// <summary>
		/// Any failure, including a target that is not a WebBrowser, is swallowed and the browser
		/// keeps its previous page.
		/// </summary>
		static void OnBodyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				var webBrowser = d as WebBrowser;
				webBrowser.NavigateToString(e.NewValue as string);
			}
			catch (System.Exception) { }
		}
	}
}
