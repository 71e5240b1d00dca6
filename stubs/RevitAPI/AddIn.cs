// Stand-in for what Revit offers an add-in that starts with it (Autodesk.Revit.UI.IExternalApplication,
// IExternalCommand, ExternalCommandData, Result, ExternalEvent, IExternalEventHandler, the ribbon:
// RibbonPanel, PushButtonData, PushButton; dockable panes: DockablePaneId, DockablePane,
// UIControlledApplication.RegisterDockablePane, UIApplication.GetDockablePane;
// ControlledApplication.ApplicationInitialized; Autodesk.Revit.Attributes.TransactionAttribute;
// Autodesk.Revit.DB.ElementSet).
// The stand-in keeps one session per UIControlledApplication: its application holds the registered
// panes, so a UIApplication made over that application (as an add-in does in ApplicationInitialized)
// finds them. A host plays Revit's part: it calls OnStartup, then RaiseApplicationInitialized, then
// presses ribbon buttons (PushButton.Press, stand-in only). There is no Revit window: a shown pane
// floats in a WPF window of its own, shown as a dialog until the user closes it. There is no idle
// loop either: a raised ExternalEvent runs its handler at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Attributes
{
    /// <summary>
    /// How Revit runs a command's transactions; Revit loads no command without it.
    /// </summary>
    public enum TransactionMode
    {
        Manual = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Elements handed to a command (the ones it should highlight when it fails).
    /// </summary>
    public class ElementSet
    {
    }
}

namespace Autodesk.Revit.DB.Events
{
    /// <summary>
    /// Revit has finished starting.
    /// </summary>
    public class ApplicationInitializedEventArgs : EventArgs
    {
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        /// <summary>
        /// Raised once Revit has started; the sender is the session's Application.
        /// </summary>
        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized;

        internal void RaiseApplicationInitialized(Application application)
        {
            ApplicationInitialized?.Invoke(application, new ApplicationInitializedEventArgs());
        }
    }

    public partial class Application
    {
        /// <summary>
        /// Stand-in: the session's registered panes, with their titles and what their providers
        /// filled in.
        /// </summary>
        internal Dictionary<DockablePaneId, DockablePane> DockablePanes { get; } = new Dictionary<DockablePaneId, DockablePane>();
    }
}

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// What an add-in's start, shutdown or command reports to Revit.
    /// </summary>
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    /// <summary>
    /// An add-in Revit starts with itself.
    /// </summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>
    /// A command Revit runs when its button is pressed.
    /// </summary>
    public interface IExternalCommand
    {
        /// <summary>
        /// On Failed, Revit shows message to the user.
        /// </summary>
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>
    /// What Revit hands a command.
    /// </summary>
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    /// <summary>
    /// Work Revit runs on request where the API may be called (from modeless windows).
    /// </summary>
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }

    public enum ExternalEventRequest
    {
        Accepted = 0
    }

    /// <summary>
    /// A request to run a handler in API context.
    /// </summary>
    public class ExternalEvent
    {
        /// <summary>
        /// Stand-in: the UI application of the session that started last, handed to handlers.
        /// </summary>
        internal static UIApplication RunningSession { get; set; }

        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler ?? throw new ArgumentNullException(nameof(handler)));
        }

        /// <summary>
        /// Revit runs the handler when it is next idle; the stand-in runs it at once.
        /// </summary>
        public ExternalEventRequest Raise()
        {
            _handler.Execute(RunningSession ?? new UIApplication());
            return ExternalEventRequest.Accepted;
        }
    }

    /// <summary>
    /// Identifies a dockable pane across sessions.
    /// </summary>
    public class DockablePaneId
    {
        public DockablePaneId(Guid guid)
        {
            Guid = guid;
        }

        public Guid Guid { get; }

        public override bool Equals(object obj)
        {
            return obj is DockablePaneId other && other.Guid == Guid;
        }

        public override int GetHashCode()
        {
            return Guid.GetHashCode();
        }
    }

    /// <summary>
    /// A registered dockable pane.
    /// </summary>
    public class DockablePane
    {
        private readonly DockablePaneProviderData _data;
        private readonly string _title;
        private System.Windows.Window _window;

        internal DockablePane(DockablePaneId id, string title, DockablePaneProviderData data)
        {
            Id = id;
            _title = title;
            _data = data;
        }

        public DockablePaneId Id { get; }

        public string GetTitle()
        {
            return _title;
        }

        /// <summary>
        /// Shows the pane (stand-in: floating in a window of the provider's size, as a dialog until
        /// the user closes it; the pane's element loads when the window shows).
        /// </summary>
        public void Show()
        {
            if (_window == null)
            {
                _window = new System.Windows.Window
                {
                    Title = _title,
                    Content = _data.FrameworkElement,
                    Width = double.IsNaN(_data.FrameworkElement.Width) ? 600 : _data.FrameworkElement.Width,
                    Height = double.IsNaN(_data.FrameworkElement.Height) ? 400 : _data.FrameworkElement.Height
                };
                _window.Closing += (s, e) =>
                {
                    // Closing a pane hides it; it keeps its element for the next Show.
                    e.Cancel = true;
                    _window.Hide();
                };
            }
            _window.ShowDialog();
        }
    }

    /// <summary>
    /// What Revit makes of the data a ribbon item is created from.
    /// </summary>
    public class RibbonItemData
    {
        protected RibbonItemData(string name, string text)
        {
            Name = name;
            Text = text;
        }

        /// <summary>
        /// Unique within its panel.
        /// </summary>
        public string Name { get; }

        public string Text { get; set; }
    }

    /// <summary>
    /// A button running the command className from the assembly file assemblyName.
    /// </summary>
    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
            : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }
    }

    /// <summary>
    /// An item on a ribbon panel.
    /// </summary>
    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData data)
        {
            Name = data.Name;
            ItemText = data.Text;
        }

        public string Name { get; }

        public string ItemText { get; set; }
    }

    /// <summary>
    /// A ribbon button that runs a command.
    /// </summary>
    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data)
            : base(data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }

        public string ClassName { get; }

        /// <summary>
        /// Stand-in: the user presses the button. As Revit does, loads the command class from the
        /// assembly file, refuses it without a Transaction attribute, creates it and runs it with
        /// the session's UI application; message is what Revit would show on failure.
        /// </summary>
        public Result Press(UIApplication application, ref string message)
        {
            Type commandType = Assembly.LoadFrom(AssemblyName).GetType(ClassName, true);
            if (commandType.GetCustomAttribute<TransactionAttribute>() == null)
            {
                message = "The command " + ClassName + " has no Transaction attribute.";
                return Result.Failed;
            }
            var command = (IExternalCommand)Activator.CreateInstance(commandType);
            return command.Execute(new ExternalCommandData { Application = application }, ref message, new ElementSet());
        }
    }

    /// <summary>
    /// A panel of the ribbon's Add-Ins tab.
    /// </summary>
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Adds the item; a name already on the panel throws ArgumentException.
        /// </summary>
        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (_items.Any(i => i.Name == itemData.Name))
            {
                throw new ArgumentException("The panel already has an item named " + itemData.Name + ".");
            }
            RibbonItem item = itemData is PushButtonData button ? new PushButton(button) : new RibbonItem(itemData);
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> GetItems()
        {
            return _items.ToList();
        }
    }

    public partial class UIControlledApplication
    {
        private readonly List<RibbonPanel> _ribbonPanels = new List<RibbonPanel>();
        private UIApplication _session;

        /// <summary>
        /// Stand-in: the UI application of this session (Revit's own; an add-in gets one in
        /// ApplicationInitialized or from a command).
        /// </summary>
        internal UIApplication Session
        {
            get
            {
                if (_session == null)
                {
                    _session = new UIApplication();
                    ExternalEvent.RunningSession = _session;
                }
                return _session;
            }
        }

        /// <summary>
        /// A new panel on the Add-Ins tab; a name already used throws ArgumentException.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            if (_ribbonPanels.Any(p => p.Name == panelName))
            {
                throw new ArgumentException("A panel named " + panelName + " already exists.");
            }
            var panel = new RibbonPanel(panelName);
            _ribbonPanels.Add(panel);
            return panel;
        }

        /// <summary>
        /// The panels of the Add-Ins tab.
        /// </summary>
        public List<RibbonPanel> GetRibbonPanels()
        {
            return _ribbonPanels.ToList();
        }

        /// <summary>
        /// Registers the pane: Revit asks the provider at once for its element and first state.
        /// An id registered before throws ArgumentException.
        /// </summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            Dictionary<DockablePaneId, DockablePane> panes = Session.Application.DockablePanes;
            if (panes.ContainsKey(id))
            {
                throw new ArgumentException("A dockable pane with this id is already registered.");
            }
            var data = new DockablePaneProviderData();
            provider.SetupDockablePane(data);
            panes.Add(id, new DockablePane(id, title, data));
        }

        /// <summary>
        /// Stand-in: Revit has finished starting; raises ControlledApplication.ApplicationInitialized
        /// with the session's application and returns the session's UI application.
        /// </summary>
        public UIApplication RaiseApplicationInitialized()
        {
            ControlledApplication.RaiseApplicationInitialized(Session.Application);
            return Session;
        }
    }

    public partial class UIApplication
    {
        /// <summary>
        /// A UI application of its own (stand-in, for tests).
        /// </summary>
        public UIApplication()
        {
        }

        /// <summary>
        /// The UI application of the session that application belongs to.
        /// </summary>
        public UIApplication(Application application)
        {
            _application = application ?? throw new ArgumentNullException(nameof(application));
        }

        /// <summary>
        /// The registered pane; one never registered throws ArgumentException.
        /// </summary>
        public DockablePane GetDockablePane(DockablePaneId id)
        {
            if (id == null || !Application.DockablePanes.TryGetValue(id, out DockablePane pane))
            {
                throw new ArgumentException("No dockable pane with this id is registered.");
            }
            return pane;
        }
    }
}
