/*
 * Holds the state of a message screen: the message list, an optional grouping of messages by key,
 * the open encrypted message, the contact address and session id, a pending download, and the
 * unlock inputs entered to decrypt a message. Properties with explicit setters raise
 * property-change notices through ModelBase. Auto properties change silently, so bound views see
 * their new values only when they read them again. Messages is a JavaList so the same list object
 * can be handed to the Java side.
 */
using System.Collections.Generic;

using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using Android.Runtime;

namespace SylaTor.Models
{
    public class MessagesModel : ModelBase
    {
        public bool IsEncrypt
        {
            get;
            set;
        }
        private JavaList<IMessage> _messages;

        private string _sesId;
        private string _address;
        private EncryptedMessage _message;

        string _passwordDecrypt;
        /// <summary>
        /// Nullable flags: null is the state before any value is assigned, kept apart from true and
        /// false.
        /// </summary>
        bool? _locationDecrypt;
        bool? _lockpatternDecrypt;

        private Download _downloadFile;
        

        /// <summary>
        /// Keeps a reference to a view; the model neither creates nor releases it.
        /// </summary>
        public SylaTor.Views.ProgressBarView ProgressBar
        {
            get; set;
        }

        public MessagesModel()
        {
        }

        public EncryptedMessage Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public RentaTec.Utils.Utility.FilterType FilterType
        {
            get;
            set;
        }

        public bool IsTemporary
        {
            get;
            set;
        }

        public Info InfoXml
        {
            get;
            set;
        }
        

        

        public string PasswordDecrypt
        {
            get
            {
                return _passwordDecrypt;
            }

            set
            {
                _passwordDecrypt = value;
                OnPropertyChanged("PasswordDecrypt");
            }
        }

        

        public bool ? LocationDecrypt
        {
            get
            {
                return _locationDecrypt;
            }

            set
            {
                _locationDecrypt = value;
                OnPropertyChanged("LocationDecrypt");
            }
        }

        

        public bool ? LockpatternDecrypt
        {
            get
            {
                return _lockpatternDecrypt;
            }

            set
            {
                _lockpatternDecrypt = value;
                OnPropertyChanged("LockpatternDecrypt");
            }
        }
        


        /// <summary>
        /// Only assigning a new list raises the notice; changing items in the current list does
        /// not.
        /// </summary>
        public JavaList<IMessage> Messages
        {
            get
            {
                return _messages;
            }
            set
            {
                _messages = value;
                OnPropertyChanged("Messages");
            }
        }

        /// <summary>
        /// Each key maps to its own JavaList. The dictionary is null until assigned, and assigning
        /// it raises no notice.
        /// </summary>
        public Dictionary<string, JavaList<IMessage>> SeparatedMessages
        {
            get;
            set;
        }

        public string SesId
        {
            get
            {
                return _sesId;
            }
            set
            {
                _sesId = value;
                OnPropertyChanged("SesId");
            }
        }


        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                OnPropertyChanged("Address");
            }
        }

        public Download DownloadFile
        {
            get
            {
                return _downloadFile;
            }
            set
            {
                _downloadFile = value;
                OnPropertyChanged("DownloadFile");
            }
        }
    

        /// <summary>
        /// Adds nothing to the base ToString.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
