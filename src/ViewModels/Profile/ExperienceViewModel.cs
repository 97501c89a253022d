/*
 * Loads a user's experience list once, in the constructor, through the API client. A null payload
 * becomes an empty list, and NoExperience is set when nothing came back.
 */
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Models;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class ExperienceViewModel : BaseViewModel
    {
        public ExperienceViewModel(User user)
        {
            User = user;
            Experiences = App.DranoLixApiClient.GetExperiencesFromUsername(user.Username).Data?.ToList() ?? new List<ExperienceModel>();
            NoExperience = Experiences.Count == 0;
        }

        public List<ExperienceModel> Experiences { get; }
        public bool NoExperience { get; }
        public User User { get; }
    }
}
