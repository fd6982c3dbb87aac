/*
 * Holds sign-up form input (user name, password and the repeated password) plus a session id. Each
 * setter raises a property-change notice named after its property through ModelBase.
 */
using System.Text;

namespace SylaTor.Models
{
    public class SignUpModel : ModelBase
    {
        public SignUpModel()
        {
        }

        /// <summary>
        /// Sets the fields directly, so no notices fire and SesId stays null until it is assigned.
        /// </summary>
        public SignUpModel(string userName, string password, string rePassword)
        {
            _userName = userName;
            _password = password;
            _rePassword = rePassword;
        }

        private string _userName;

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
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

        #region [ Private fields ] 

        private string _sesid;
        #endregion [ Private fields ]

        #region [ Property Values] 
     
      
        /// <summary>
        /// Assigning the session id raises its own notice, separate from the form fields.
        /// </summary>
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
        #endregion [ End of Property Values]


        /// <summary>
        /// Lists the three form fields one per line; SesId is left out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("UserName: " + UserName);
            stringBuilder.AppendLine("Password: " + Password);
            stringBuilder.AppendLine("RePassword: " + RePassword);
            return stringBuilder.ToString();
        }
    }
}
