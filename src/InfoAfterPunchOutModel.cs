/*
 * Model for the information given after a punch out. It derives from BaseModel, and its
 * UI-editable fields go through BaseModel.SetProperty with their backing fields passed by ref. Id,
 * remarks, status and parking data are plain auto-properties. The JsonIgnore properties stay out
 * of Newtonsoft serialization, while the others, including the read-only IsInProgress, are
 * serialized.
 */
using Newtonsoft.Json;
using Pelberia.Mobile.ViewModels;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class InfoAfterPunchOutModel : BaseModel
    {
        private int? breakTakenCount;
        private bool? lunchTaken;
        private ImageSource parkingImageSource;
        private bool hasParkingImage;
        private string parkingAmountStr;
        private bool isValid;

        public int SolvafenId { get; set; }
        public string Remarks { get; set; }
        public ApprobationStatusEnum SolvafenStatus { get; set; }
        /// <summary>
        /// Derived from SolvafenStatus on every read; it has no setter of its own.
        /// </summary>
        public bool IsInProgress => SolvafenStatus == ApprobationStatusEnum.InProgress;
        public byte[] ParkingImage { get; set; }
        public decimal? ParkingAmount { get; set; }

        public int? BreakTakenCount { get => breakTakenCount; set => SetProperty(ref breakTakenCount, value); }
        public bool? LunchTaken { get => lunchTaken; set => SetProperty(ref lunchTaken, value); }
        /// <summary>
        /// A UI image object that is kept out of JSON; the byte-array ParkingImage is the form that
        /// gets serialized.
        /// </summary>
        [JsonIgnore]
        public ImageSource ParkingImageSource { get => parkingImageSource; set => SetProperty(ref parkingImageSource, value); }
        public bool HasParkingImage { get => hasParkingImage; set => SetProperty(ref hasParkingImage, value); }
        /// <summary>
        /// Text form of the amount as entered, excluded from JSON, unlike the decimal
        /// ParkingAmount.
        /// </summary>
        [JsonIgnore]
        public string ParkingAmountStr { get => parkingAmountStr; set => SetProperty(ref parkingAmountStr, value); }
        /// <summary>
        /// UI-only validity state that is never serialized.
        /// </summary>
        [JsonIgnore]
        public bool IsValid { get => isValid; set => SetProperty(ref isValid, value); }
    }
}
