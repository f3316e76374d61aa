/*
 * Captures the right-side incident photo with its location and checks the incident form before it
 * is saved as a draft or submitted. The capture routine fills shared page fields that other parts
 * of the page read: the photo path, the Base64 image, the live-photo flag, and latitude and
 * longitude. Both validators treat a label drawn in red as a selection not yet made. They stop at
 * the first failing check in a fixed order, show one alert for it and return false.
 */
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using BELDENOR.Assets.CustomObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BELDENOR
{
    public partial class IncidentEntryPage : ContentPage
	{ 
        /// <summary>
        /// An early return leaves the previously stored image and coordinates untouched, and
        /// location is read only after a photo has been captured and stored.
        /// </summary>
        private async void clickImage_rightside()
        {
            // Initialization must finish before the camera availability flags are read.
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", "No camera available.", "Okay");
                return;
            }
            //Taking Photo
            var selectedImageFile = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small,
                Directory = "Receipts",
                Name = $"{DateTime.UtcNow:yyyyMMddHHmmss}.jpg",
                AllowCropping = true,
                SaveToAlbum = true,
                CompressionQuality = 50,
                MaxWidthHeight = 800,
            });
            //Checking if Photo is not null

            
            if (selectedImageFile == null)
            {

                //Alert if null
                await DisplayAlert("Error", "Image Not Captured !", "Okay");
                return;
            }

            pickpath = selectedImageFile.Path.ToString();
            using (MemoryStream ms = new MemoryStream())
            {
                // Copying the whole photo into memory lets it be encoded as one Base64 string.
                // Every 3 bytes become 4 characters, so a 30,000-byte photo gives a
                // 40,000-character string.
                using (var stream = selectedImageFile.GetStream()) stream.CopyTo(ms);//converting to memory stream
                byte[] bytes = ms.ToArray();
                string base64String = Convert.ToBase64String(bytes);//Converting to Base64
                rightsideimage = base64String;
                livephoto = "YES";
            }
           

            // The factory opens a stream from the media file and disposes the file after obtaining
            // that stream.
            showrightImage.Source = ImageSource.FromStream(() =>
            {
                var imagestream = selectedImageFile.GetStream();
                selectedImageFile.Dispose();
                return imagestream;
            });

            locator = CrossGeolocator.Current;

            // Accuracy is in meters, and the coordinates below are stored as text in the current
            // culture's number format.
            locator.DesiredAccuracy = 100;

            var position = await locator.GetPositionAsync();

            LATITUDE = position.Latitude.ToString();
            LONGITUDE = position.Longitude.ToString();
           
            
        }
        /// <summary>
        /// A draft needs only plant and area to be chosen, which are the first two checks of the
        /// full entry validation.
        /// </summary>
        public bool Is_Valid_Draft()
        {
            bool IsValid = true;
           
            if (InputResultLabel2.TextColor == Color.Red)
            {
                // The alert is not awaited, so the method returns its result while the alert is
                // still showing.
                DisplayAlert("Error", "Select Plant Type Before Proceeding!", "Okay");
                IsValid = false;
            }
            else if (SelectedAreaLabel.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Select Area Type Before Proceeding!", "Okay");
                IsValid = false;
            }
           

            return IsValid;


        }

        /// <summary>
        /// Checks run in this order: plant, area, incident type, cause, severity, header, time,
        /// description, immediate action, then the date and time against now.
        /// </summary>
        public bool Is_Valid_Entry()
        {
            bool IsValid = true;
           
            bool IsTimeEmpty = string.IsNullOrEmpty(IncidentTime);
            bool IsDescEmpty = string.IsNullOrEmpty(incidentdesc.Text);

           


            if (InputResultLabel2.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Select Plant Type Before Proceeding!", "Okay");
                IsValid = false;
            }
            else if (SelectedAreaLabel.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Select Area Type Before Proceeding!", "Okay");
                IsValid = false;
            }
            else if (SelectedIncidentLabel.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Select Incident Type Before Proceeding!", "Okay");
                IsValid = false;
            }
           
           
            else if (SelectedCauseLabel.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Select Incident Cause Before Proceeding!", "Okay");
                IsValid = false;
            }
           
            else if(SeverityLabel.Text == "0")
            {
                DisplayAlert("Error", "Select Severity Before Proceeding!", "Okay");
                IsValid = false;
            }
            else if (SelectedHeaderlabel.TextColor == Color.Red)
            {
                DisplayAlert("Error", "Kindly give a Incident Header First !", "Okay");
                IsValid = false;
            }
            else if (IsTimeEmpty)
            {
                DisplayAlert("Error", "Select Incident DateTime First!", "Okay");
                IsValid = false;
            }
            else if (IsDescEmpty)
            {
                DisplayAlert("Error", "Description Can't Be Empty!", "Okay");
                IsValid = false;
            }
            else if (StackImidiate.IsVisible && (incidentimdesc.Text ?? string.Empty).Length < 15)
            {
                DisplayAlert("Error", "Kindly Enter Imidiate Action Description more then 15 Letters!", "Okay");
                IsValid = false;
            }
            else if (IncidentTime != null)
            {
                // This branch is reached only with a non-empty time, and only the date part of
                // IncidentDate is compared first.
                var date = Convert.ToDateTime(IncidentDate).Date;

                if (DateTime.Now.Date < date)
                {
                    DisplayAlert("Error", "Incident Date Can't be a future Date!", "Okay");
                    IsValid = false;
                }
                else if(DateTime.Now.Date == date)
                {
                    // On today's date, a time later than now is rejected: at 10:00, an incident
                    // time of 14:30 fails while 09:45 passes.
                    if ((DateTime.Now.TimeOfDay) < Convert.ToDateTime(IncidentTime).TimeOfDay)
                    {
                        DisplayAlert("Error", "Incident Time Can't be a future Time!", "Okay");
                        IsValid = false;
                    }
                   
                }
                
            }


            return IsValid;
        }
       

    }
}
