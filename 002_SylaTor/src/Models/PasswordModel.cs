/*
 * Holds a password and its repeated entry for a form, with each setter raising a property-change
 * notice through ModelBase so bound views update.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using RentaTec.Utils;
using System.Text;

namespace SylaTor.Models
{
    public class PasswordModel : ModelBase
    {
        

        public PasswordModel()
        {
            
        }

        /// <summary>
        /// Assigns the fields directly, so construction raises no notices even though both values
        /// are set.
        /// </summary>
        public PasswordModel(string password, string rePassword)
        {
            _password = password;
            _rePassword = rePassword;
        }


        private string _password;

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        private string _rePassword;

        public string RePassword
        {
            get
            {
                return _rePassword;
            }

            set
            {
                _rePassword = value;
                OnPropertyChanged("RePassword");
            }
        }

        /// <summary>
        /// Prints both entries with labels, one per line, reading the fields rather than the
        /// properties.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Password: " + _password);
            stringBuilder.AppendLine("RePassword: " + _rePassword);
            return stringBuilder.ToString();
        }
    }
}
