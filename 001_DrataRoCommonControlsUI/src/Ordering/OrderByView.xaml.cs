/*
 * A user control that shows an order-by caption through OrderByLabel, a WPF dependency property so
 * it can be bound or styled. Its default text comes from a localized lookup that runs once, when
 * the static field is first initialized, so later culture changes do not alter that default.
 */
using Ac.Mui;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DrataRo.CommonControls.UI.Ordering
{
    /// <summary>
    /// Interaction logic for OrderByView.xaml
    /// </summary>
    public partial class OrderByView : UserControl
    {
        /// <summary>
        /// Dependency Property to support OrderByView.OrderByLabel
        /// </summary>
        public static readonly DependencyProperty OrderByLabelProperty = DependencyProperty.Register(
            nameof(OrderByLabel),
            typeof(string),
            typeof(OrderByView),
            new PropertyMetadata(Localization.GetString("labelOrderBy", "Order by:")));

        public string OrderByLabel
        {
            get
            {
                return (string)GetValue(OrderByLabelProperty);
            }
            // Bindings and XAML call SetValue directly and skip this setter, so logic added here
            // would not run for them.
            set
            {
                SetValue(OrderByLabelProperty, value);
            }
        }

        /// <summary>
        /// OrderByView
        /// </summary>
        public OrderByView()
        {
            this.InitializeComponent();
        }
    }
}
