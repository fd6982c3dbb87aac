/*
 * Holds contact-list state for a screen: the full list, search results, the selected filter tab, a
 * search string and a session id. Setters raise property-change notices through ModelBase so bound
 * views refresh. Only replacing a list raises a notice; adding or removing items does not.
 */
using System.Collections.Generic;
using System.Text;

using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;

namespace SylaTor.Models
{
    public class ContactsModel : ModelBase
    {
        private RentaTec.Utils.Utility.FilterType _tabSelected;
        public RentaTec.Utils.Utility.FilterType TabSelected
        {
            get
            {
                return _tabSelected;
            }

            set
            {
                _tabSelected = value;
                OnPropertyChanged("TabSelected");
            }
        }

        private IList<Contact> _contacts;

        private string _sesid;

        private IList<Contact> _searchContacts;
        /// <summary>
        /// Starts with an empty list so ToString works at once. The other constructor keeps the
        /// caller's list as given, even null.
        /// </summary>
        public ContactsModel()
        {
            _contacts = new List<Contact>();
        }
        public ContactsModel(IList<Contact> contacts)
        {
            _contacts = contacts;
        }

        public IList<Contact> Contacts
        {
            get
            {
                return _contacts;
            }
            set
            {
                _contacts = value;
                OnPropertyChanged("Contacts");
            }
        }
        public IList<Contact> SearchContacts
        {
            get
            {
                return _searchContacts;
            }
            set
            {
                _searchContacts = value;
                // Assigning null clears the results without a notice, so listeners keep the
                // previous results until a non-null list arrives.
                if (_searchContacts != null)
                {
                    OnPropertyChanged("SearchContacts");
                }
            }
        }

        /// <summary>
        /// Plain auto property, so changing it raises no notice.
        /// </summary>
        public string SearchString { get; set; }
            


        public string SesId
        {
            get
            {
                return _sesid;
            }
            set
            {
                _sesid = value;
                OnPropertyChanged("SesId");
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Throws NullReferenceException when Contacts is null; an empty list gives an empty
            // string.
            foreach (Contact contact in _contacts)
            {
                stringBuilder.AppendLine(contact.ToString());
            }
            return stringBuilder.ToString();
            
        }
    }
}
