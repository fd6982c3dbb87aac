using System.ComponentModel;
using System.Linq;
using RentaTec.DataLayer;

namespace RentaTec.DataAccessLayer
{
    public partial class Contacts
    {
        /// <summary>
        /// Reads the address book: one contact per entry with an e-mail address, the first address
        /// as its own and all of them as its additional addresses.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs args)
        {
            if (!ReadContacts)
                return;

            PhoneContactList = _addressBook.Where(entry => entry.Emails.Count > 0).Select(entry => new Contact(entry.Emails[0])
                {
                    Id = entry.Id,
                    Name = entry.DisplayName,
                    AdditionalAddress = entry.Emails
                }).ToList();
        }
    }
}
