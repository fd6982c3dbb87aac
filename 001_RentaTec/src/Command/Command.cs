/*
 * Abstract base for the commands that derive from it, providing Result, an optional
 * BackgroundWorker and one static Cryptography instance.
 */
using System.ComponentModel;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using File = RentaTec.Utils.FileManager;

namespace RentaTec.Command
{
    public abstract class Command : ICommand
    {
        /// <summary>
        /// This instance is created once by the static constructor and shared by every Command
        /// subclass. A change made by one command, such as GeneratePasswordCommand setting
        /// PublicKeyServerFile, is visible to all the others.
        /// </summary>
        protected static Cryptography Cryptography
        {
            get; 
            private set;
        }

        public string Result { get; set; }
        public abstract bool CanExecute();
        public abstract void Execute();

        public BackgroundWorker Worker
        {
            get;
            set;
        }

        static Command()
        {
            Cryptography = new Cryptography();
        }
    }
}
