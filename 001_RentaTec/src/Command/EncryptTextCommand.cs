/*
 * Encrypts the stored text with Cryptography.EncryptText and stores the output in Result.
 */
namespace RentaTec.Command
{
    using RentaTec.Utils;
    public class EncryptTextCommand : Command
    {
        private readonly string _text;

        public EncryptTextCommand(string text)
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
            Result = Cryptography.EncryptText(_text);
            // This is sent only after Result is set, so 100 marks the finished work.
            Worker.ReportProgress(100);
        }

        #endregion
    }
}
