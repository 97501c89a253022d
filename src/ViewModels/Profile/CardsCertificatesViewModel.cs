/*
 * Builds the lists behind the cards and certificates screen. The constructor makes one edit-mode
 * card for each CardTypeEnum value, and ItemSourceRefresh replaces MyCards and MySkills with data
 * fetched through the API client. CreateCard serves both paths: it names each card from resources
 * and binds a command that opens its page modally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelberia.Mobile.Models;
using Pelberia.Mobile.Properties;
using Pelberia.Mobile.Views.Profile;
using Pelberia.Mobile.Views.Profile.CardsCertificates;
using Xamarin.Forms;

namespace Pelberia.Mobile.ViewModels.Profile
{
    public class CardsCertificatesViewModel : BaseViewModel
    {
        public CardsCertificatesViewModel()
        {
            AvailableCards = Enum.GetValues(typeof(CardTypeEnum)).Cast<CardTypeEnum>().Select(x => CreateCard(x, true, false)).ToList();
        }

        public List<CardCertificateModel> AvailableCards { get; }

        /// <summary>
        /// False before the first refresh, while MySkills is still null, and also when the API
        /// returns no skills.
        /// </summary>
        public bool HasSkills => MySkills != null && MySkills.Count > 0;

        public List<CardCertificateModel> MyCards
        {
            get => myCards;
            set
            {
                myCards = value;
                NotifyPropertyChanged(nameof(MyCards));
            }
        }

        public List<SkillModel> MySkills
        {
            get => mySkills;
            set
            {
                mySkills = value;
                NotifyPropertyChanged(nameof(MySkills));
                // HasSkills is computed from MySkills, so it must be notified here too, or
                // bindings keep showing the old value.
                NotifyPropertyChanged(nameof(HasSkills));
            }
        }

        public bool SearchPanelVisible { get; } = true;

        public void ItemSourceRefresh()
        {
            // A null Data payload in either call becomes an empty list, so both properties are
            // non-null after a refresh.
            var cards = App.DranoLixApiClient.GetAllCardsWithAlert().Data ?? new CardWithAlertModel[0];
            MyCards = cards.Select(x => CreateCard(x.CardType, false, x.HasAlert)).ToList();
            MySkills = (App.DranoLixApiClient.GetMySkills().Data ?? new SkillModel[0]).ToList();
        }

        private List<CardCertificateModel> myCards;

        private List<SkillModel> mySkills;

        // Le CCQ s'ouvre sur sa propre page, les autres cartes sur CardPage
        private CardCertificateModel CreateCard(CardTypeEnum cardType, bool editMode, bool hasAlert)
        {
            // AlertCount is only ever 0 or 1 because it comes from a boolean; the resource key is
            // CardTypeEnum followed by the enum's integer value.
            return new CardCertificateModel
            {
                AlertCount = hasAlert ? 1 : 0,
                Name = Resources.ResourceManager.GetString($"CardTypeEnum{(int)cardType}", Resources.Culture),
                Command = new Command(async () => await Application.Current.MainPage.Navigation.PushModalAsync(
                    cardType == CardTypeEnum.CCQ ? new CcqCardPage() : (Page)new CardPage(cardType, editMode)))
            };
        }
    }
}
