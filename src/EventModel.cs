/*
 * Event details for display: contact, address, date, optional deadline, media and attendance
 * settings.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Pelberia.Mobile
{
    public class EventModel
    {
        public string City { get; set; }
        public string ConfirmationQuestionId { get; set; }
        public string ContactFirstName { get; set; }
        public string ContactLastName { get; set; }
        public string ContactPhone { get; set; }
        public string Description { get; set; }
        public int DynamicFormId { get; set; }
        public DateTime EventDate { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Computed on every read as the current main page's width times ImageRatio; for example, a
        /// width of 400 and a ratio of 0.5 give 200. It needs Application.Current and its MainPage
        /// to be set.
        /// </summary>
        public double ImageLayoutHeight => Application.Current.MainPage.Width * ImageRatio;
        public double ImageRatio { get; set; }
        public List<string> Images { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so an event can have no response deadline.
        /// </summary>
        public DateTime? ResponseDeadline { get; set; }
        public string Street { get; set; }
        public string VideoUrl { get; set; }
        public bool WithAttendanceConfirmation { get; set; }
        public string ZipCode { get; set; }
    }
}
