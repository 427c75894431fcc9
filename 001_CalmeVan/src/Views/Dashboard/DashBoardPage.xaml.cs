/*
 * Switches this Shell's selected tab when a "CurrentSelection" message arrives and offers a
 * command that shows an alert. The page binds to itself so its XAML can reach that command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardPage : Shell
    {

        public ICommand ClickCommand { get; set; }
        public DashBoardPage()
        {
            InitializeComponent();
             // Any sender may publish here. The payload is turned into text, so a boxed 2 and the
             // string "2" both select the second tab. Any value other than "1" to "3" leaves the
             // tab unchanged.
             MessagingCenter.Subscribe<object, object>(this, "CurrentSelection", (newsender, args) =>
             {
                 var value =Convert.ToString(args);
                 if (value=="1")
                 {
                     myTabBars.CurrentItem= hOMEPage;
                 }
                 else if(value=="2")
                 {
                     myTabBars.CurrentItem = pOSTAds;
                 }
                 else if (value == "3")
                 {
                     myTabBars.CurrentItem = pROFIle;
                 }

             });
            BindingContext = this;
            // The alert is shown on whichever page is currently the application's main page.
            ClickCommand = new Command(async () =>
            {
                await Application.Current.MainPage.DisplayAlert("Click !", "You click the centered button inside the TabBar", "OK");
            });
        }

    }
}
