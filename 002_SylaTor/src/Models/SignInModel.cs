/*
 * Holds the user name and the chosen UserOption for signing in, with each setter raising a
 * property-change notice through ModelBase.
 */
using System.Text;
using RentaTec.DataLayer;

namespace SylaTor.Models
{
    public class SignInModel : ModelBase
    {
        public SignInModel()
        {
            
        }

        /// <summary>
        /// Sets the fields directly, so construction raises no notices.
        /// </summary>
        public SignInModel(string userName, UserOption option)
        {
            _userName = userName;
            _option = option;
        }

        private string _userName;
        private UserOption _option;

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
        public UserOption UserOption
        {
            get
            {
                return _option;
            }
            set
            {
                _option = value;
                OnPropertyChanged("UserOption");
            }
        }

        /// <summary>
        /// UserOption is written with its default ToString.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("UserName: " + _userName);
            stringBuilder.AppendLine("UserOption: " + _option);
            return stringBuilder.ToString();
        }
    }
}
