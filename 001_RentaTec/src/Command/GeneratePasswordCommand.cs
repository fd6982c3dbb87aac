/*
 * Stores the given value as PublicKeyServerFile on the Cryptography instance shared by all Command
 * subclasses.
 */
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class GeneratePasswordCommand : Command
    {
        private readonly string _publicKeyAddressee;

        public GeneratePasswordCommand(string publicKeyAddressee)
        {
            _publicKeyAddressee = publicKeyAddressee;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
            // Because the instance is static, every command that runs after this one uses the new
            // value.
            Cryptography.PublicKeyServerFile = _publicKeyAddressee;
            this.Result = string.Empty;
        }
    }
}
