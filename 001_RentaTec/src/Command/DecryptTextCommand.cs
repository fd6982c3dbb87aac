/*
 * Decodes _text from Base64, decrypts it with the ASCII bytes of Cryptography.PasswordFile as the
 * key, and stores the resulting string in Result.
 */
using System.Text;
using RentaTec.Utils;
using RentaTec.Utils.Security;

namespace RentaTec.Command
{
    public class DecryptTextCommand : Command
    {
        private readonly string _text;

        public DecryptTextCommand(string text)
        {
            _text = text;
        }

        #region implemented abstract members of Command

        public override bool CanExecute()
        {
            return true;
        }

        public override void Execute()
        {
            // The HttpManager is disposed when the block exits, even if decoding or decryption
            // throws.
            using (new HttpManager())
            {
                Result = Cryptography.DecryptToString(Transform.FromBase64(_text), Encoding.ASCII.GetBytes(Cryptography.PasswordFile));
            }
        }
		
        #endregion
    }
}
