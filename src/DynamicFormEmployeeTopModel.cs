/*
 * One entry of an employee top: its Position, a ParentId link and the employee's username and
 * name.
 */
using System;
using Pelberia.Mobile.ViewModels;

namespace Pelberia.Mobile
{
    public class DynamicFormEmployeeTopModel : BaseModel
    {
        private string username;
        private string completeName;

        /// <summary>
        /// Position and ParentId are plain properties; only the two name fields go through
        /// SetProperty.
        /// </summary>
        public int Position { get; set; }
        public Guid ParentId { get; set; }
        public string Username { get => username; set => SetProperty(ref username, value); }
        public string CompleteName { get => completeName; set => SetProperty(ref completeName, value); }
    }
}
