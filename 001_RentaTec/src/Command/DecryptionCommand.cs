/*
 * Reverses the Base64 and encryption steps that other commands apply to their outgoing XML, and
 * returns plain text.
 */
using RentaTec.Utils.Security;

namespace RentaTec.Command
{
    public class DecryptionCommand : Command
    {
        string _encryptedText
        {
            get; set;
        }

        public DecryptionCommand(string encryptedText)
        {
            _encryptedText = encryptedText;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
			// The key comes from the same Transform.Secret(Cryptography.Secret) derivation used
			// when encrypting requests.
			Result = Cryptography.DecryptToString(Transform.FromBase64(_encryptedText), Transform.Secret(Cryptography.Secret));
        }
    }
}
