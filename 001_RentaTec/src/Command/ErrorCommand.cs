/*
 * Declares a command type derived from the shared Command base, inheriting Result, Worker and the
 * static Cryptography instance.
 */
using System;

namespace RentaTec.Command
{
    public class ErrorCommand : Command
    {

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            throw new NotImplementedException();
        }
    }
}
