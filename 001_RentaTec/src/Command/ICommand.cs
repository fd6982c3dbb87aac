/*
 * Declares a runnable command with a readiness check, a result string and a background worker.
 */
using System.ComponentModel;

namespace RentaTec.Command
{
    public interface ICommand
    {
        bool CanExecute();
        void Execute();
        string Result { get; set; }
        BackgroundWorker Worker { get; set; }
    }
}
