/*
 * Keeps an in-memory list of phone contacts, caches it in the SQLite Contacts table, and combines
 * it with per-contact message summaries from the encrypted and decrypted message stores. A caller
 * obtains the instance through GetSingleton or the constructor, sets ReadContacts, and then calls
 * Initialize. Initialize loads the cached rows, or starts a background refresh if there are none.
 * When the BackgroundWorker completes, SynchronizingFinished is raised and PhoneContactList is
 * written back to the table. A content observer on the system contacts provider starts a new
 * refresh whenever the address book changes. The query methods read PhoneContactList and return
 * Java lists for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Mono.Data.Sqlite;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using Xamarin.Contacts;
using Environment = System.Environment;

// ReSharper disable once CheckNamespace
namespace RentaTec.DataAccessLayer
{
    public partial class Contacts
    {
        /// <summary>
        /// Set by every constructor call as well as by GetSingleton, so the most recently
        /// constructed instance is the one GetSingleton returns.
        /// </summary>
        private static Contacts _single;
        private AddressBook _addressBook;
        /// <summary>
        /// Its DoWork handler fills PhoneContactList, and its completion handler persists the list,
        /// so only one refresh runs at a time.
        /// </summary>
        private BackgroundWorker _worker;
        private readonly string _connectionString;
        private bool _readContacts;

        #region Events

        public delegate void SynchronizingStartedEventHandler();
        public delegate void SynchronizingFinishedEventHandler();
        public delegate void ReadContactsChangedEventHandler();

        public event SynchronizingFinishedEventHandler SynchronizingFinished;
        public event SynchronizingStartedEventHandler SynchronizingStarted;
        public event ReadContactsChangedEventHandler ReadContactsChanged;

        protected virtual void OnReadContactsChanged()
        {
            if (ReadContactsChanged != null)
                ReadContactsChanged();
        }

        #endregion

        public IList<Contact> PhoneContactList { get; private set; }

        /// <summary>
        /// Turning this off empties PhoneContactList at once. Either way ReadContactsChanged is
        /// raised, even when the value did not change.
        /// </summary>
        public bool ReadContacts
        {
            get { return _readContacts; }
            set
            {
                _readContacts = value;
                if (!_readContacts)
                    PhoneContactList = new List<Contact>();
                OnReadContactsChanged();
            }
        }

        /// <summary>
        /// The parameterless Handler binds to the calling thread's Looper, so the observer's
        /// callbacks are posted to that thread. Construct this on a thread that has a Looper, such
        /// as the UI thread.
        /// </summary>
        public Contacts(Context context, Database db)
        {
            _addressBook = new AddressBook(context);
            _single = this;
            Handler handler = new Handler();
            // The true argument also reports changes to URIs beneath the contacts URI, for example
            // to individual contact rows.
            context.ContentResolver.RegisterContentObserver(ContactsContract.Contacts.ContentUri, true,
                                               new ContactObserver(handler, this));
            _connectionString = db.ConnectionString;
            _worker = new BackgroundWorker();
            _worker.DoWork += OnDoWork;
            // The event is raised before the list is saved, so handlers see the fresh list while
            // the table still holds the old rows.
            _worker.RunWorkerCompleted += (sender, args) =>
            {
                OnSynchronizingFinished();
                ContactsFromDB = PhoneContactList;
            };
            PhoneContactList = new List<Contact>();
        }

        /// <summary>
        /// Does nothing unless ReadContacts is already true. An empty cache triggers a full
        /// refresh; otherwise listeners are told right away that the data is ready, without
        /// contacting the address book.
        /// </summary>
        public void Initialize()
        {
            if (ReadContacts)
            {
                PhoneContactList = ContactsFromDB;
                if (PhoneContactList.Count == 0)
                    RefreshContacts();
                else
                    OnSynchronizingFinished();
            }
        }

        /// <summary>
        /// Each read opens its own connection and builds new Contact objects and bitmaps. Each
        /// write replaces the whole table with the given list.
        /// </summary>
        private IList<Contact> ContactsFromDB
        {
            get
            {
                List<Contact> listFromDB = new List<Contact>();

                using (SqliteConnection connection = new SqliteConnection(_connectionString))
                {
                    connection.Open();
                    using (SqliteCommand command = new SqliteCommand(connection))
                    {
                        command.CommandText = "SELECT * FROM Contacts;";
                        command.CommandType = System.Data.CommandType.Text;
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Images are stored as Base64 text of PNG bytes, which is the
                                // reverse of the conversion done in the setter.
                                var imageString = Convert.ToString(reader["Image"]);
                                byte[] binaryImage = imageString.FromBase64();
                                listFromDB.Add(new Contact
                                    {
                                        Address = Convert.ToString(reader["Address"]),
                                        AdditionalAddress = Convert.ToString(reader["Additional"]).DeSerialize<List<string>>(),
                                        Id = Convert.ToString(reader["Id"]),
                                        Name = Convert.ToString(reader["Name"]),
                                        Image = Android.Graphics.BitmapFactory.DecodeByteArray(binaryImage,0,binaryImage.Length)
                                    });
                            }
                        }
                    }
                }
                return listFromDB;
            }
            set
            {
                using (SqliteConnection connection = new SqliteConnection(_connectionString))
                {
                    connection.Open();
                    using (SqliteCommand command = new SqliteCommand(connection))
                    {

                        // All existing rows are deleted first, so the table always mirrors the
                        // list that was assigned, including an empty list.
                        command.CommandText = "DELETE FROM Contacts;";
                        command.CommandType = System.Data.CommandType.Text;
                        command.ExecuteNonQuery();
                        foreach (Contact contact in value)
                        {
                            // One command object is reused for every row, so the previous row's
                            // parameters must be cleared before the next row is bound.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@Id", contact.Id);
                            command.Parameters.AddWithValue("@Address", contact.Address);
                            command.Parameters.AddWithValue("@Name", contact.Name);
                            command.Parameters.AddWithValue("@Additional", contact.AdditionalAddress.Serialize());
                            // When a contact has no image, both the Image parameter and the Image
                            // column are left out, so that column keeps its default for the row.
                            if (contact.Image != null)
                            {
                                command.Parameters.AddWithValue("@Image", ConvertImageToByte(contact.Image).ToBase64());
                                command.CommandText = "INSERT INTO Contacts (Id, Address, Name, Image, Additional)" +
                                             " VALUES (@Id, @Address, @Name, @Image, @Additional);";
                            }
                            else
                            {
                                command.CommandText = "INSERT INTO Contacts (Id, Address, Name, Additional)" +
                                             " VALUES (@Id, @Address, @Name, @Additional);";
                            }
                            command.CommandType = System.Data.CommandType.Text;
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        byte[] ConvertImageToByte(Android.Graphics.Bitmap bmp)
        {
            var stream = new MemoryStream();
            // The quality argument is ignored for PNG, which is lossless.
            bmp.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 0, stream);
            return stream.ToArray();
        }

        public static Contacts GetSingleton()
        {
            return _single ?? (_single = new Contacts(Android.App.Application.Context, Database.Singleton));
        }

        /// <summary>
        /// Calls made while a refresh is running are dropped rather than queued. The worker runs
        /// even when ReadContacts is false, but SynchronizingStarted is raised only when it is
        /// true. SynchronizingFinished is raised on every completion.
        /// </summary>
        public void RefreshContacts()
        {
            if (!_worker.IsBusy)
            {
                if (ReadContacts)
                    OnSynchronizingStarted();
                _worker.RunWorkerAsync();
            }
        }

        protected virtual void OnSynchronizingFinished()
        {
            if (SynchronizingFinished != null)
                SynchronizingFinished();
        }

        protected virtual void OnSynchronizingStarted()
        {
            if (SynchronizingStarted != null)
                SynchronizingStarted();
        }

        /// <summary>
        /// Replaces each entry with the first phone contact at the same Address, after copying the
        /// entry's Time, UnreadCount and MessageCount onto it. For example, a summary for a@x with
        /// Time T and 2 unread becomes the phone contact for a@x, now carrying T and 2. The shared
        /// PhoneContactList object is changed in place.
        /// </summary>
        private List<Contact> MergeWithPhoneContacts(List<Contact> list)
        {
            List<Contact> temp;
            for (int i = 0; i < list.Count; i++)
            {
                temp = PhoneContactList.Where(c => c.Address == list[i].Address).
               Select(c => c).ToList();

                if (temp.Count > 0)
                {
                    temp[0].Time = list[i].Time;
                    temp[0].UnreadCount = list[i].UnreadCount;
                    temp[0].MessageCount = list[i].MessageCount;
                    list[i] = temp[0];
                }
            }

            return list;
        }

        /// <summary>
        /// The name match is exact and case-sensitive, and only the first match is used. An empty
        /// string means no match.
        /// </summary>
        public string GetEmailAddressForName(string name)
        {
            var users = from msg in PhoneContactList.Where(
                 msg => msg.Name == name)
                        select msg.Address;

            List<string> result = users.ToList();
            if (result.Count > 0)
                return result[0];
            return string.Empty;
        }

        /// <summary>
        /// Returns null both when no contact has the address and when the matching contact has no
        /// image.
        /// </summary>
        public Android.Graphics.Bitmap GetAvatarForAddress(string address)
        {
            var avatars = from msg in PhoneContactList.Where(
                 msg => msg.Address == address)
                          select msg.Image;

            List<Android.Graphics.Bitmap> result = avatars.ToList();
            if (result.Count > 0)
                return result[0];
            return null;
        }

        public string GetNameForEmailAddress(string email)
        {
            var users = from msg in PhoneContactList.Where(
                 msg => msg.Address == email)
                        select msg.Name;

            List<string> result = users.ToList();
            if (result.Count > 0)
                return result[0];
            return string.Empty;
        }

        /// <summary>
        /// The Contacts filter returns Inbox summaries joined with phone contacts, ordered by Name
        /// and then Address. Any other filter returns message summaries ordered newest first.
        /// </summary>
        public Android.Runtime.JavaList<Contact> GetNamesAndDates(Utility.FilterType filterType)
        {
            if (filterType == Utility.FilterType.Contacts)
            {
                // The Inbox entries come first and the PhoneContactList entries follow, so the
                // first Count minus PhoneContactList.Count positions are the Inbox part.
                List<Contact> listOfNotContacts = GetNamesAndDates(Utility.FilterType.Inbox).Concat(PhoneContactList).ToList();

                // Remove phone contacts from listOfNotContacts when they are already there
                List<int> duplicatesIndex = new List<int>();
                //Loop through all elements left hand side of the union
                for (int i = 0; i < listOfNotContacts.Count - PhoneContactList.Count; i++)
				{
                    List<Contact> temp = PhoneContactList.Where(c => c.Address == listOfNotContacts[i].Address).
                        Select(c => c).ToList();

                    if(temp.Count > 0)
                    {
                        // IndexOf uses Contact equality and returns the first equal position in
                        // the combined list.
                        duplicatesIndex.Add(listOfNotContacts.IndexOf(temp[0]));
                        temp[0].UnreadCount = listOfNotContacts[i].UnreadCount;
                        listOfNotContacts[i] = temp[0];
                    }
                    else
                        duplicatesIndex.Add(i);
				}

                //Remove encounteried duplicates
                for (int i = 0; i < duplicatesIndex.Count; i++)
				{
                    // Each removal shifts later items left by one, so subtracting i, the number
                    // already removed, gives each recorded index its current position. This holds
                    // only while the recorded indexes are in ascending order. For example,
                    // recorded indexes 1 and 3 remove positions 1 and then 2.
                    listOfNotContacts.RemoveAt(duplicatesIndex[i] - i);
				}

                return new Android.Runtime.JavaList<Contact>(listOfNotContacts.OrderBy(o => o.Name).
                    ThenBy(o => o.Address));
            }
            else
            {
                EncryptedMessage encDB = new EncryptedMessage(Database.Singleton);
                var encMessages = encDB.GetNamesAndDates(filterType);
                List<Contact> list = encMessages.ToList();
                // SecureBag results come only from the encrypted store. Every other filter also
                // combines results from the decrypted store.
                if (filterType != Utility.FilterType.SecureBag)
                {
                    DecryptedMessage decDB = new DecryptedMessage(Database.Singleton);
                    var decMessages = decDB.GetNamesAndDates;
                    List<Contact> toFilter = new List<Contact>();
                    List<Contact> toFilter2 = new List<Contact>(); 
                    foreach (Contact decMessage in decMessages)
                    {
                        // Contains and IndexOf compare by Contact equality, so a decrypted summary
                        // matches an encrypted one for the same contact, not only the same object.
                        if (encMessages.Contains(decMessage))
                        {
                            // The entry with the newer Time wins. When the encrypted entry is
                            // newer, the decrypted one is dropped. Otherwise the encrypted one is
                            // dropped and its unread count carries over, so unread messages stay
                            // visible.
                            if (encMessages[encMessages.IndexOf(decMessage)].Time > decMessage.Time)
                                toFilter2.Add(decMessage);
                            else
                            {
                                toFilter.Add(decMessage);
                                decMessage.UnreadCount = encMessages[encMessages.IndexOf(decMessage)].UnreadCount;
                            }
                        }

                    }

                    // Removals are collected during the loop and applied afterwards, so
                    // decMessages is not changed while it is being enumerated.
                    foreach (Contact temp in toFilter2)
                    {
                        decMessages.Remove(temp);
                    }

                    foreach (Contact temp in toFilter)
                    {
                        list.Remove(temp);
                    }
                    list.AddRange(decMessages.Cast<Contact>());
                }
                if (ReadContacts)
                    list  = MergeWithPhoneContacts(list);

                return SortList(list);
            }
        }

        /// <summary>
        /// Matching is case-insensitive because both the search term and each Name and Address are
        /// lowered. A non-empty result is sorted newest first; an empty one becomes a single blank
        /// Contact.
        /// </summary>
        public Android.Runtime.JavaList<Contact> GetNamesAndDatesContains(string searchString, Utility.FilterType filterType)
        {
            searchString = searchString.ToLower();
            if (filterType == Utility.FilterType.Contacts)
            {
                List<Contact> contacts = PhoneContactList.Where(c => c.Address.ToLower().Contains(searchString) ||
                    c.Name.ToLower().Contains(searchString)).ToList();

                IList<Contact> encryptedContacts = new EncryptedMessage(Database.Singleton).
                    GetNamesAndDatesFromSearchText(searchString, filterType);
                foreach (Contact contact in encryptedContacts)
                {
                    if (contacts.Contains(contact))
                    {
                        // A contact found in both sources gets its counts added together. For
                        // example, 3 matching phone-contact messages plus 2 encrypted ones gives
                        // MessageCount 5. This changes the shared object from PhoneContactList in
                        // place.
                        contacts[contacts.IndexOf(contact)].MessageCount += contact.MessageCount;
                    }
                    else
                        contacts.Add(contact);
                }

                IList<Contact> decryptedContacts = new DecryptedMessage(Database.Singleton).
                    GetNamesAndDatesFromSearchText(searchString);
                foreach (Contact contact in decryptedContacts)
                {
                    if (contacts.Contains(contact))
                    {
                        contacts[contacts.IndexOf(contact)].MessageCount += contact.MessageCount;
                    }
                    else
                        contacts.Add(contact);
                }

                if (contacts.Count > 0)
                    return SortList(contacts);
                // The blank placeholder keeps the returned list from being empty. Callers can
                // detect it by its unset fields.
                contacts.Add(new Contact());
                return new Android.Runtime.JavaList<Contact>(contacts);
            }
            else
            {
                var encMessages = new EncryptedMessage(Database.Singleton).
                    GetNamesAndDatesFromSearchText(searchString, filterType);
                List<Contact> list = encMessages.ToList();
                if (filterType != Utility.FilterType.SecureBag)
                {
                    foreach (Contact contact in new DecryptedMessage(Database.Singleton).
                        GetNamesAndDatesFromSearchText(searchString))
                    {
                        if (list.Contains(contact))
                        {
                            list[list.IndexOf(contact)].MessageCount += contact.MessageCount;
                        }
                        else
                            list.Add(contact);
                    }
                    // Phone contacts that match the term but have no messages are appended, unless
                    // an equal contact is already in the list.
                    list.AddRange(PhoneContactList.Where(c => !list.Contains(c) && (c.Address.ToLower().Contains(searchString) ||
                    c.Name.ToLower().Contains(searchString))).ToList());
                }
                if (ReadContacts)
                    list = MergeWithPhoneContacts(list);

                if (list.Count > 0)
                    return SortList(list);
                list.Add(new Contact());
                return new Android.Runtime.JavaList<Contact>(list);
            }
        }

        /// <summary>
        /// Returns one flat list with addresses followed by names. A string that is both an address
        /// and a name appears only once.
        /// </summary>
        public Android.Runtime.JavaList<string> GetNames(Utility.FilterType filterType = Utility.FilterType.All)
        {
            if(filterType == Utility.FilterType.Contacts)
            {
                return new Android.Runtime.JavaList<string>((PhoneContactList.Select(msg => msg.Address).
                        Union(PhoneContactList.Select(msg => msg.Name)).Distinct()).ToList());
            }
            else
            {
                Android.Runtime.JavaList<Contact> dates = GetNamesAndDates(filterType);
                return new Android.Runtime.JavaList<string>(dates.Select(msg => msg.Address).
                Union(dates.Select(msg => msg.Name)).Distinct().ToList());
            }

        }

        /// <summary>
        /// Newest Time first. OrderByDescending is stable, so entries with equal times keep their
        /// incoming order.
        /// </summary>
        private Android.Runtime.JavaList<Contact> SortList(IEnumerable<Contact> list)
        {
            return new Android.Runtime.JavaList<Contact>(list.OrderByDescending(o => o.Time));
        }

        private class ContactObserver : ContentObserver
        {
            private readonly Contacts _contacts;

            /// <summary>
            /// This is the JNI handle constructor that Xamarin uses when the Java runtime creates
            /// the managed wrapper. No Contacts instance is attached in that case.
            /// </summary>
            public ContactObserver(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
            public ContactObserver(Handler handler, Contacts contacts)
                : base(handler)
            {
                _contacts = contacts;
            }

            public override void OnChange(bool selfChange)
            {
                base.OnChange(selfChange);
                // Many changes in a row lead to at most one new refresh while one is running,
                // because RefreshContacts drops calls when the worker is busy.
                _contacts.RefreshContacts();
            }
        }
    }
}
