/*
 * Lets a user edit a list of emergency contacts on a working copy and describes the changes in an
 * HTML message. The constructor loads the contacts into OriginalContacts and deep-copies each one
 * into ModifiedContacts, so edits never touch the originals. SetEditContact picks a contact by Id,
 * and ModifyContact writes it back or appends it as new. DeleteContact removes one by Id. Each
 * change recomputes HasModification through HasChanged. HasChanged and GetCompareMessage both
 * match contacts between the two lists by Id. A contact is new when its Id is not among the
 * originals, changed when a deep compare finds a difference, and deleted when an original Id is
 * gone from the working copy.
 */
using KellermanSoftware.CompareNetObjects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.DataSource.Extensions;

namespace Pelberia.Mobile
{
    public class EmergencyContactsViewModel : ViewModels.BaseViewModel
    {
        private string buttonAddText;
        private EmergencyContactModel editContact;
        private bool firstNameError;
        private bool hasModification;
        private bool lastNameError;
        private ObservableCollection<EmergencyContactModel> modifiedContacts;
        /// <summary>
        /// Starts at zero and is decremented before each use, so new contacts get the Ids -1, -2,
        /// -3 and so on, distinct from one another.
        /// </summary>
        private int newId;
        public EmergencyContactsViewModel()
        {
            OriginalContacts = new ObservableCollection<EmergencyContactModel>(App.DranoLixApiClient.GetEmergencyContacts().Data);
            ModifiedContacts = new ObservableCollection<EmergencyContactModel>();
            // Deep copies keep the two lists independent, so editing a working contact leaves its
            // original intact for later comparison.
            OriginalContacts.ForEach(delegate (EmergencyContactModel x)
            {
                ModifiedContacts.Add(EmergencyContactModel.DeepCopy(x));
            });
        }

        public string ButtonAddText
        {
            get
            {
                return buttonAddText;
            }
            set
            {
                buttonAddText = value;
                NotifyPropertyChanged(nameof(ButtonAddText));
            }
        }

        public EmergencyContactModel EditContact
        {
            get
            {
                return editContact;
            }
            set
            {
                editContact = value;
                NotifyPropertyChanged(nameof(EditContact));
            }
        }

        public bool FirstNameError
        {
            get
            {
                return firstNameError;
            }
            set
            {
                firstNameError = value;
                NotifyPropertyChanged(nameof(FirstNameError));
            }
        }
        public bool HasModification
        {
            get
            {
                return hasModification;
            }
            set
            {
                hasModification = value;
                NotifyPropertyChanged(nameof(HasModification));
            }
        }
        public bool LastNameError
        {
            get
            {
                return lastNameError;
            }
            set
            {
                lastNameError = value;
                NotifyPropertyChanged(nameof(LastNameError));
            }
        }

        public ObservableCollection<EmergencyContactModel> ModifiedContacts
        {
            get
            {
                return modifiedContacts;
            }
            set
            {
                modifiedContacts = value;

                NotifyPropertyChanged(nameof(ModifiedContacts));
            }
        }
        public ObservableCollection<EmergencyContactModel> OriginalContacts { get; }
        public void DeleteContact(int id)
        {
            // FindIndex returns -1 when the Id is absent, so the Id must be present in
            // ModifiedContacts for RemoveAt to succeed.
            int indexToDelete = ModifiedContacts.ToList()
                    .FindIndex(x => x.Id == id);
            ModifiedContacts.RemoveAt(indexToDelete);
            HasModification = HasChanged();
        }
        public string GetCompareMessage()
        {
            // Builds the body from a header holding the user's full name and username. One block
            // follows for each new or changed contact, then one block for each deleted contact.
            // Working contacts that compare equal to their original add nothing.
            string getCompareMessage()
            {
                string firsNameValue;
                string lastNameValue;
                string relationValue;
                string homePhoneValue;
                string cellPhoneValue;
                string otherPhoneValue;
                // {0} receives the text to emphasize. Wrapping a field's label and value in it
                // marks that field in red bold.
                string redBoldTag = "<b><span style=\"color: red\">{0}</span></b>";
                string firstNameLabel = "Prénom";
                string lastNameLabel = "Nom";
                string relationLabel = "Relation";
                string homePhoneLabel = "Téléphone - Maison";
                string cellPhoneLabel = "Cellulaire";
                string otherPhoneLabel = "Téléphone - Autre";
                string body = App.CurrentUser.FirstName + " " + App.CurrentUser.LastName + " (" + App.CurrentUser.Username + ")<br><br>";
                List<EmergencyContactModel> modifiedList = ModifiedContacts.ToList();
                List<EmergencyContactModel> originalList = OriginalContacts.ToList();
                modifiedList.ForEach(delegate (EmergencyContactModel x)
                {
                    firsNameValue = x.FirstName;
                    lastNameValue = x.LastName;
                    relationValue = x.RelationShip;
                    homePhoneValue = x.HomePhone;
                    cellPhoneValue = x.CellPhone;
                    otherPhoneValue = x.OtherPhone;
                    // A missing original means the contact was added in this session, so the whole
                    // contact is printed under the new-contact marker.
                    EmergencyContactModel original = originalList.Find(o => o.Id == x.Id);
                    if (original == null)
                    {
                        body = body + string.Format(redBoldTag, "** NOUVEAU CONTACT **") + "<br><br>";
                        body = body + firstNameLabel + ": " + firsNameValue + "<br>\r\n                                " + lastNameLabel + ": " + lastNameValue + "<br>\r\n                                " + relationLabel + ": " + relationValue + "<br>\r\n                                " + homePhoneLabel + ": " + homePhoneValue + "<br>\r\n                                " + cellPhoneLabel + ": " + cellPhoneValue + "<br>\r\n                                " + otherPhoneLabel + ": " + otherPhoneValue + "<br><br>";
                    }
                    else
                    {
                        // CompareLogic does a deep comparison across the contact's members. The
                        // per-field checks below then decide which of the six printed fields are
                        // highlighted.
                        ComparisonResult result = new CompareLogic().Compare(x, original);
                        if (!result.AreEqual)
                        {
                            body = body + string.Format(redBoldTag, "** CONTACT MODIFIÉ**") + "<br><br>";
                            string firstNameShown = firstNameLabel;
                            string lastNameShown = lastNameLabel;
                            string relationShown = relationLabel;
                            string homePhoneShown = homePhoneLabel;
                            string cellPhoneShown = cellPhoneLabel;
                            string otherPhoneShown = otherPhoneLabel;
                            // Only fields whose value differs are wrapped. For example, if only
                            // CellPhone changed, just the "Cellulaire" label and the new number
                            // appear in red bold, and the other five lines stay plain.
                            if (x.FirstName != original.FirstName)
                            {
                                firstNameShown = string.Format(redBoldTag, firstNameLabel);
                                firsNameValue = string.Format(redBoldTag, firsNameValue);
                            }
                            if (x.LastName != original.LastName)
                            {
                                lastNameShown = string.Format(redBoldTag, lastNameLabel);
                                lastNameValue = string.Format(redBoldTag, lastNameValue);
                            }
                            if (x.RelationShip != original.RelationShip)
                            {
                                relationShown = string.Format(redBoldTag, relationLabel);
                                relationValue = string.Format(redBoldTag, relationValue);
                            }
                            if (x.HomePhone != original.HomePhone)
                            {
                                homePhoneShown = string.Format(redBoldTag, homePhoneLabel);
                                homePhoneValue = string.Format(redBoldTag, homePhoneValue);
                            }
                            if (x.CellPhone != original.CellPhone)
                            {
                                cellPhoneShown = string.Format(redBoldTag, cellPhoneLabel);
                                cellPhoneValue = string.Format(redBoldTag, cellPhoneValue);
                            }
                            if (x.OtherPhone != original.OtherPhone)
                            {
                                otherPhoneShown = string.Format(redBoldTag, otherPhoneLabel);
                                otherPhoneValue = string.Format(redBoldTag, otherPhoneValue);
                            }
                            // The printed values are those of the working copy, so a changed field
                            // shows its new value.
                            body = body + firstNameShown + ": " + firsNameValue + "<br>\r\n                                " + lastNameShown + ": " + lastNameValue + "<br>\r\n                                " + relationShown + ": " + relationValue + "<br>\r\n                                " + homePhoneShown + ": " + homePhoneValue + "<br>\r\n                                " + cellPhoneShown + ": " + cellPhoneValue + "<br>\r\n                                " + otherPhoneShown + ": " + otherPhoneValue + "<br><br>";
                        }
                    }
                });
                // Any original Id with no match in the working list was deleted, and it is printed
                // with its last known values.
                originalList.ForEach(delegate (EmergencyContactModel x)
                {
                    if (!modifiedList.Exists(m => m.Id == x.Id))
                    {
                        firsNameValue = x.FirstName;
                        lastNameValue = x.LastName;
                        relationValue = x.RelationShip;
                        homePhoneValue = x.HomePhone;
                        cellPhoneValue = x.CellPhone;
                        otherPhoneValue = x.OtherPhone;
                        body = body + string.Format(redBoldTag, "** CONTACT SUPPRIMÉ **") + "<br><br>";
                        body = body + firstNameLabel + ": " + firsNameValue + "<br>\r\n                                " + lastNameLabel + ": " + lastNameValue + "<br>\r\n                                " + relationLabel + ": " + relationValue + "<br>\r\n                                " + homePhoneLabel + ": " + homePhoneValue + "<br>\r\n                                " + cellPhoneLabel + ": " + cellPhoneValue + "<br>\r\n                                " + otherPhoneLabel + ": " + otherPhoneValue + "<br>";
                    }
                });
                return body;
            }
            return getCompareMessage();
        }
        public void ModifyContact()
        {
            int indexToModify = ModifiedContacts.ToList()
                .FindIndex(x => x.Id == EditContact.Id);
            if (indexToModify > -1)
            {
                ModifiedContacts[indexToModify] = EditContact;
            }
            else
            {
                newId -= 1;
                // Giving the new contact a fresh negative Id keeps later lookups by Id able to
                // tell it apart from other new contacts.
                EditContact.Id = newId;
                ModifiedContacts.Add(EditContact);
            }
            HasModification = HasChanged();
        }

        public void SetEditContact(int id)
        {
            int index = ModifiedContacts.ToList()
                .FindIndex(x => x.Id == id);
            // EditContact becomes the same object that sits in ModifiedContacts, not a copy, so
            // edits made through it are already in the working list. As with DeleteContact, the Id
            // must exist, or indexing with -1 throws.
            EditContact = ModifiedContacts[index];
        }
        /// <summary>
        /// Returns true as soon as one difference is found. ForEach cannot break early, so the
        /// hasChanged flag skips the remaining work instead.
        /// </summary>
        bool HasChanged()
        {
            List<EmergencyContactModel> modifiedList = ModifiedContacts.ToList();
            List<EmergencyContactModel> originalList = OriginalContacts.ToList();
            bool hasChanged = false;
            modifiedList.ForEach(delegate (EmergencyContactModel x)
            {
                // Once a difference is found, later contacts are not compared. This also keeps an
                // equal contact from setting the flag back to false.
                if (!hasChanged)
                {
                    EmergencyContactModel original = originalList.Find(o => o.Id == x.Id);
                    if (original == null)
                    {
                        hasChanged = true;
                    }
                    else
                    {
                        ComparisonResult result = new CompareLogic().Compare(x, original);
                        hasChanged = !result.AreEqual;
                    }
                }
            });
            // The deletion check runs only when no added or changed contact was found. This covers
            // the case where the only change is a removed contact.
            if (!hasChanged)
            {
                originalList.ForEach(delegate (EmergencyContactModel x)
                {
                    if (!hasChanged && !modifiedList.Exists(m => m.Id == x.Id))
                    {
                        hasChanged = true;
                    }
                });
            }
            return hasChanged;
        }
    }
}
