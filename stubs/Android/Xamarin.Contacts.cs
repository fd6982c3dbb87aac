// Stand-in for Xamarin.Contacts: the address book is the file contacts.txt in the data folder, one contact a line,
// its name and then its e-mail addresses, separated by semicolons.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;

namespace Xamarin.Contacts
{
    public class AddressBook : IEnumerable<AddressBook.Entry>
    {
        public class Entry
        {
            public string Id { get; set; }

            public string DisplayName { get; set; }

            public IList<string> Emails { get; set; }
        }

        public AddressBook(Context context)
        {
        }

        public IEnumerator<Entry> GetEnumerator()
        {
            var file = Path.Combine(Context.DataFolder, "contacts.txt");
            var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            return lines.Where(line => line.Trim().Length > 0).Select((line, index) =>
            {
                var parts = line.Split(';').Select(part => part.Trim()).ToArray();
                return new Entry { Id = (index + 1).ToString(), DisplayName = parts[0], Emails = parts.Skip(1).ToList() };
            }).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
