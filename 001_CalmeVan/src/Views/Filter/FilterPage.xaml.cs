/*
 * A popup where the user picks one room type and one district from lists fetched from the API,
 * then gets the choice back. The constructor makes the page its own binding context and starts
 * loading both lists. Tapping a label copies its text into the shown selection and into the
 * filter. Apply closes the popup and passes the filter, serialized to JSON, to Action.
 */
using System;
using System.Collections.Generic;
using CalmeVan.Model.AsdPost;
using CalmeVan.Model.District;
using CalmeVan.Model.Filter;
using CalmeVan.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalmeVan.Views.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Receives the chosen room type and district as the JSON of UserFilterModel.
        /// </summary>
        public EventHandler<string> Action;
        private readonly UserFilterModel filter = new UserFilterModel();

        public List<RoomTypeDatum> RoomTypes { get; private set; }
        public List<DistrictDatum> Districts { get; private set; }

        public FilterPage()
        {
            InitializeComponent();
            BindingContext = this;
            LoadChoices();
        }

        /// <summary>
        /// This runs as async void, so the constructor returns before any data arrives. Each list
        /// appears only when its request finishes and OnPropertyChanged tells the bindings.
        /// </summary>
        private async void LoadChoices()
        {
            // If the service returns null, ?.Data leaves RoomTypes null and the list shows
            // nothing. The room types load before the districts, one request after the other.
            RoomTypes = (await ApiServices.ServiceClientInstance.GetRoomTypes())?.Data;
            OnPropertyChanged(nameof(RoomTypes));
            Districts = (await ApiServices.ServiceClientInstance.GetDistrictList())?.Data;
            OnPropertyChanged(nameof(Districts));
        }

        private void Room_Tapped(object sender, EventArgs e)
        {
            // The tapped label's text is the stored value. A later tap replaces it, so only one
            // room is kept.
            filter.Room = SelectedRoom.Text = ((Label)sender).Text;
        }

        private void District_Tapped(object sender, EventArgs e)
        {
            filter.District = SelectedDistrict.Text = ((Label)sender).Text;
        }

        private async void Apply_Clicked(object sender, EventArgs e)
        {
            // The popup closes before Action runs. A field that was never tapped stays as the new
            // UserFilterModel left it.
            await PopupNavigation.Instance.PopAsync(true);
            Action?.Invoke(this, JsonConvert.SerializeObject(filter));
        }
    }
}
