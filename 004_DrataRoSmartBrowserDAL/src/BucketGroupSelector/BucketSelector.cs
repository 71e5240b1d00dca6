/*
 * Holds the bucket groups a library view can show, and which one is selected, as a bindable view
 * model. The list starts with the local group. Inserter browsers also get the public group and
 * subscribe to login and logout events: login appends favorites and workspace groups, and logout
 * strips them. IsView and IsLocal compare the selected group's id against a view name.
 */
using DrataRo.SmartBrowser.Common.Cloud.Clients;
using DrataRo.SmartBrowser.Common.Cloud.Events;
using DrataRo.SmartBrowser.Common.Cloud.Models;
using DrataRo.SmartBrowser.Models;
using DrataRo.SmartBrowser.Models.Buckets;
using DrataRo.Wpf.UI.Base;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Linq;

namespace DrataRo.SmartBrowser.DAL.BucketGroupSelector
{
    public class BucketSelector : ViewModelBase
    {
        private SmartBrowserType _browserType = SmartBrowserType.SbBrowser;
        private ObservableCollection<BucketGroup> _groups = new ObservableCollection<BucketGroup>();
        public SmartBrowserType BrowserType { get => _browserType; set => SetProperty(ref _browserType, value); }
        public ObservableCollection<BucketGroup> Groups { get => _groups; set => SetProperty(ref _groups, value); }
        private BucketGroup _selectedBucket;
        public BucketGroup SelectedBucket { get => _selectedBucket; set => SetProperty(ref _selectedBucket, value); }
        private WorkspaceClient _workspaceClient = WorkspaceClient.GetInstance();
        private IEventAggregator _eventAggregator;

        public BucketSelector(SmartBrowserType browserType, IEventAggregator eventAggregator)
        {
            _browserType = browserType;
            _eventAggregator = eventAggregator;

            _groups.Add(new BucketGroup("Local Libraries", "local=true", "local"));
            this.SetLocalFirst();

            // Only inserter browsers subscribe, so for other types PostLogin and
            // RemoveWorkspacesOnLogout are not triggered by these events.
            if (_browserType == SmartBrowserType.SbInserter)
            {
                _groups.Add(new BucketGroup("Public Libraries", "public=true&withPublic=true&noAuth=true", "public"));

                _eventAggregator.GetEvent<DrataRo.SmartBrowser.Common.Cloud.Events.OnLoginEvent<DrataRo.SmartBrowser.Common.Cloud.Models.User>>().Subscribe(this.PostLogin);
                _eventAggregator.GetEvent<DrataRo.SmartBrowser.Common.Cloud.Events.OnLogoutEvent>().Subscribe(this.RemoveWorkspacesOnLogout);
            }
        }

        /// <summary>
        /// Favorites is appended even when the workspace request fails. On success, each workspace
        /// becomes a group whose query is "workspace=" plus its id and whose id is that id.
        /// </summary>
        private void PostLogin(User user)
        {
            _groups.Add(new BucketGroup("Favorite Libraries", "favorites=true", "favorites"));

            var response = _workspaceClient.Get();
            if (response.success == true)
            {
                foreach (var workspace in response.data)
                {
                    _groups.Add(new BucketGroup(workspace.name, "workspace=" + workspace._id, workspace._id));
                }
            }
        }

        public void RemoveWorkspacesOnLogout()
        {
            // Selecting the first group before removal keeps the selection off a group that is
            // about to be deleted.
            SetLocalFirst();
            // Indexes 0 and 1 hold the local and public groups added in the constructor, so only
            // groups added after login go. Counting down keeps the remaining indexes valid, e.g.
            // with 5 groups it removes 4, 3, then 2.
            for (int i = Groups.Count - 1; i >= 2; i--)
            {
                _groups.RemoveAt(i);
            }
        }

        public void SetLocalFirst()
        {
            SelectedBucket = Groups.FirstOrDefault();
        }

        public bool IsView(string view)
        {
            // Dereferences SelectedBucket, so a group must be selected; for groups this class
            // adds, the id is "local", "public", "favorites" or a workspace id.
            return view == SelectedBucket.id;
        }

        public bool IsLocal
        {
            get
            {
                return SelectedBucket.id == "local";
            }
        }
    }
}
