/*
 * Registers a new account. The password derived from email and password is stored in
 * Cryptography.UserPassword. It is also sent, with the email and the registration public key, in
 * Registration XML encrypted with the transformed shared secret and Base64-encoded under the
 * session ID. The reply becomes Result.
 */
using RentaTec.DataAccessLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;


namespace RentaTec.Command
{
    public class SignUpCommand : Command
    {
        private readonly string _sessionId;
        private readonly string _email;
        private readonly string _password;

        public SignUpCommand(string sesID, string email, string password)
        {
            _sessionId = sesID;
            _email = email;
            _password = password;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
            {
                Cryptography.UserPassword = Transform.Password(_email, _password);

                Result =
                    httpManager.UploadValue(DataLayer.XmlSendType.Registration,
                                            Cryptography.Encrypt(Xml.ToUTF8(Xml.SignUp(_email, Transform.Password(_email, _password), Cryptography.PublicKeyRegistration)),
												 Transform.Secret(Cryptography.Secret)).ToBase64(), _sessionId);
            }
        }
    }
}
