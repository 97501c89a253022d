/*
 * Defines a content view whose XAML is bound to the view itself and whose worker list is exposed
 * as a bindable property, so the list can be supplied through data binding or set directly.
 */
using KellermanSoftware.CompareNetObjects;
using Microsoft.Azure.CognitiveServices.Vision.ComputerVision.Models;
using Microsoft.IdentityModel.Tokens;
using Plugin.SimpleLogger.Abstractions;
using SkiaSharp;
using Pelberia.Mobile.Controls.Forms;
using Pelberia.Mobile.CustomViewCell;
using Pelberia.Mobile.ExtensionMethods;
using Pelberia.Mobile.Helpers;
using Pelberia.Mobile.Popups;
using Pelberia.Mobile.Popups.PopupList;
using Pelberia.Mobile.Services.ApiServices;
using Pelberia.Mobile.Services.ApiServices.DataServices;
using Pelberia.Mobile.Services.PopupServices;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelberia.Mobile.Controls.Workers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkersList : ContentView
    {
        /// <summary>
        /// Reads and writes go through WorkersProperty, so binding updates and direct assignment
        /// share one value.
        /// </summary>
        public List<WorkerModel> Workers
        {
            get => (List<WorkerModel>)GetValue(WorkersProperty);
            set => SetValue(WorkersProperty, value);
        }

        /// <summary>
        /// The default list is created once, when the property is registered.
        /// </summary>
        public static readonly BindableProperty WorkersProperty =
            BindableProperty.Create(nameof(Workers), typeof(List<WorkerModel>), typeof(WorkersList), new List<WorkerModel>());

        #region Constructors

        public WorkersList()
        {
            //Bind context with UI
            this.InitializeComponent();
            // Runs after InitializeComponent so the finished XAML tree resolves its bindings
            // against this control's properties, such as Workers.
            BindingContext = this;
        }

        #endregion
    }
}
