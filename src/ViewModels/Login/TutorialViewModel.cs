/*
 * Backs the tutorial carousel. It builds three fixed slides, tracks the carousel Position and ends
 * the tutorial through two commands that share one handler. Setting Position recomputes which of
 * two control groups is visible, so they swap as the user swipes. The constructor runs init, which
 * sets up the title image, the slide list, the initial visibility and the commands, in that order.
 * Ending the tutorial records it in preferences and replaces the app's main page.
 */
using CynoTo.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Controls;
using CynoTo.Strings;
using Microsoft.Maui.Networking;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CynoTo.ViewModels.Login
{
    public class TutorialViewModel : BaseViewModel, INotifyPropertyChanged
    {
        private int _position;

        bool isVisible = true;
        bool getVisiblePageControlAndButton;
        bool initialExplorer;

        /// <summary>
        /// This class's properties notify through this event and the helpers below, which raise it
        /// only when a value actually changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under the
        /// default comparer.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public ObservableCollection<CarouselItemModel> Itens { get; }
        public int Position
        {
            get => _position;
            set
            {
                // verifyVisible runs on every set, even when the value did not change.
                SetProperty(ref _position, value);
                verifyVisible();
            }
        }

        public bool GetVisiblePageControlAndButton { 
            get => getVisiblePageControlAndButton;
            set => SetProperty(ref getVisiblePageControlAndButton, value);
        }
        public bool InitialExplorer
        {
            get => initialExplorer;
            set => SetProperty(ref initialExplorer, value);
        }

        public Command SkipTutorialComand { get; set; }
        public Command InitialExplorerComand { get; set; }


        ImageSource imgTitle;
        public ImageSource ImgTitle
        {
            get => imgTitle;
            set => SetProperty(ref imgTitle, value);
        }

        public TutorialViewModel(IConnectivity connectivity, IConfiguration configuration) : base(connectivity, configuration) 
        {
            // The collection is created before init so that CreateList has somewhere to add the
            // slides.
            Itens = new ObservableCollection<CarouselItemModel>();

            init();
        }
        private void init()
        {            
            setImageTitle();
            CreateList();
            // Position is still 0 at this point, so the carousel opens with InitialExplorer false
            // and GetVisiblePageControlAndButton true.
            initialVisible();
            NavigationToPage();
        }

        private void initialVisible ()
        {
            verifyVisible();
        }
        /// <summary>
        /// Only positions above 1 turn InitialExplorer on, and with three slides that is only index
        /// 2. For example, Position 2 gives InitialExplorer true and GetVisiblePageControlAndButton
        /// false, while positions 0 and 1 give the reverse.
        /// </summary>
        private void verifyVisible()
        {
            if (_position > 1)
            {
                // isVisible is never reassigned in this class, so this branch passes true and the
                // else branch passes false.
                setVisible(isVisible);
            }
            else
            {
                setVisible(!isVisible);
            }
        }
        private void setVisible(bool visible)
        {
            // The two flags are always set to opposite values, so exactly one of the two control
            // groups is shown.
            InitialExplorer = visible;
            GetVisiblePageControlAndButton = !visible;
        }
        private void setImageTitle()
        {
            ImgTitle = ImageHelper.GetImageSourceFromFile("Logo156");
        }
        private void NavigationToPage()
        {
            // Both commands run NavigateSkip, so skipping and finishing the tutorial behave the
            // same. They are set in the constructor because these properties raise no change
            // notification.
            SkipTutorialComand = new Command(async () => await NavigateSkip());
            InitialExplorerComand = new Command(async () => await NavigateSkip());
        }

        /// <summary>
        /// Both commands store the Tutorial preference as "true" and open the introduction page.
        /// </summary>
        private async Task NavigateSkip()
        {
            Microsoft.Maui.Storage.Preferences.Set(PreferenceStrings.Tutorial, "true");
            // IntroductionPageView is resolved from the first window's service container, so a
            // window with a handler must already exist. Wrapping it in a new NavigationPage as
            // MainPage leaves the tutorial out of the navigation history.
            Application.Current.MainPage = new NavigationPage(Application.Current.Windows[0].Handler.MauiContext.Services.GetRequiredService<View.Login.IntroductionPageView>());
        }

        /// <summary>
        /// Adds the three slides in a fixed order. Their indexes, 0 to 2, are the positions that
        /// verifyVisible compares against.
        /// </summary>
        void CreateList()
        {
            CarouselItemModel item;

            item = new CarouselItemModel
            {
                Titulo = CynoTo.Strings.Login.TutorialPageStrings.LabelTitleTutorialHomeStrings,
                Detalhe = CynoTo.Strings.Login.TutorialPageStrings.LabelTipsHomeDetailStrings,
                Imagem = ImageHelper.GetImageSourceFromFile("city_home"),
            };

            Itens.Add(item);

            item = new CarouselItemModel
            {
                Titulo = CynoTo.Strings.Login.TutorialPageStrings.LabelTitleTutorialPrimaryStrings,
                Detalhe = CynoTo.Strings.Login.TutorialPageStrings.LabelTipsPrimaryDetailStrings,
                Imagem = ImageHelper.GetImageSourceFromFile("city_homeprimary"),
            };

            Itens.Add(item);

            item = new CarouselItemModel
            {
                Titulo = CynoTo.Strings.Login.TutorialPageStrings.LabelTitleTutorialSencondStrings,
                Detalhe = CynoTo.Strings.Login.TutorialPageStrings.LabelTipsSecondDetailStrings,
                Imagem = ImageHelper.GetImageSourceFromFile("city_homesecond"),
            };

            Itens.Add(item);
        }

        /// <summary>
        /// Titulo and Detalhe are typed as Object and hold the tutorial strings that CreateList
        /// assigns.
        /// </summary>
        public class CarouselItemModel
        {
            public Object Titulo { get; set; }
            public Object Detalhe { get; set; }
            public ImageSource Imagem { get; set; }
        }
    }
}
