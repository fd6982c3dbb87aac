/*
 * Sends a plain log string to the server as a Log upload with an empty session argument; the
 * server's reply becomes Result, which the Invoker checks for errors.
 */
using System;
using RentaTec.DataLayer;
using RentaTec.Utils;

namespace RentaTec.Command
{
    public class LogCommand : Command
    {
        private readonly string _log;

        public LogCommand( string log)
        {
            _log = log;
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException();
        }

        public override void Execute()
        {
            using (var httpManager = new HttpManager())
                Result = httpManager.UploadValue(XmlSendType.Log, _log, string.Empty);
        }
    }
}
