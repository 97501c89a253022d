/*
 * Survey listing. ImageLayoutHeight multiplies the current main page width by ImageRatio on every
 * read, e.g. 400 times 0.5 gives 200, so Application.Current.MainPage must exist.
 */
using System;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class SurveyModel
    {
        public string Description { get; set; }
        public int DynamicFormId { get; set; }
        public bool HasAlreadyResponded { get; set; }
        public double ImageLayoutHeight => Application.Current.MainPage.Width * ImageRatio;
        public double ImageRatio { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public int? Points { get; set; }
        public DateTime ReleaseDate { get; set; }
        public DateTime ResponseDeadline { get; set; }
    }
}
