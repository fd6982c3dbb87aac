/*
 * Reports sign-in state as the string "true" or "false", read from the shared Cryptography
 * instance.
 */
using System;
using RentaTec.Utils.Security;

namespace RentaTec.Command
{
    public class CheckIfSignedInCommand : Command
    {
        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {

            // It is "true" only when the server public key is non-empty and the secret is not "0".
            Result = (string.IsNullOrEmpty(Cryptography.PublicKeyServer) || Cryptography.Secret == "0") ? "false" : "true";
        }
    }
}
