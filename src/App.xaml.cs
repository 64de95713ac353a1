/*
 * Starts the application by showing the main window bound to an AppViewModel, which owns the page
 * view models and tracks which one is current. Pages are switched through ChangePageCommand with a
 * page view model as its parameter, and each change raises a notification for CurrentPageViewModel
 * so the bound view can update.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;

namespace EdgeProgrammerOne
{
    /// App.xaml
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppView mainWindow = new AppView();
            AppViewModel mainViewModel = new AppViewModel();
            mainWindow.DataContext = mainViewModel;
            mainWindow.Show();
        }
    }

    public class AppViewModel : ObservableObject
    {
        private ICommand _changePageCommand;
        private PageViewModel _currentPageViewModel;
        private List<PageViewModel> _pageViewModels;
        private ICommand _showHelpCommand;

        /// <summary>
        /// The list keeps the order of construction here, and index 0, ProgramViewModel, is the
        /// start page.
        /// </summary>
        public AppViewModel()
        {
            PageViewModels.Add(new ProgramViewModel());
            PageViewModels.Add(new BundleViewModel());
            PageViewModels.Add(new AuditViewModel());
            PageViewModels.Add(new CardViewModel());
            PageViewModels.Add(new AboutViewModel());
            CurrentPageViewModel = PageViewModels[0];
        }

        public ICommand ShowHelpCommand => _showHelpCommand ?? (_showHelpCommand = new RelayCommand(prop => FunctionalUtil.ShowHelpDoc(), prop => true));

        public ICommand ChangePageCommand
        {
            get
            {
                if (_changePageCommand == null)
                {
                    // CanExecute is false for anything that is not a PageViewModel, so the cast in
                    // the execute action only ever sees page view models.
                    _changePageCommand = new RelayCommand(
                        prop => ChangeViewModel((PageViewModel)prop), prop => prop is PageViewModel);
                }

                return _changePageCommand;
            }
        }

        public List<PageViewModel> PageViewModels
        {
            get
            {
                if (_pageViewModels == null)
                    _pageViewModels = new List<PageViewModel>();

                return _pageViewModels;
            }
        }

        public PageViewModel CurrentPageViewModel
        {
            get
            {
                return _currentPageViewModel;
            }
            set
            {
                // Selecting the page that is already current raises no notification.
                if (_currentPageViewModel != value)
                {
                    _currentPageViewModel = value;
                    OnPropertyChanged("CurrentPageViewModel");
                }
            }
        }

        private void ChangeViewModel(PageViewModel viewModel)
        {
            // A page view model not yet in the list is added, so the list grows by one for each
            // new instance passed.
            if (!PageViewModels.Contains(viewModel))
                PageViewModels.Add(viewModel);

            CurrentPageViewModel = PageViewModels.FirstOrDefault(vm => vm == viewModel);
        }
    }
}
