/*
 * Downloads a message's attachment using the descriptor obtained through DownloadCommand.
 */
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class DownloadFile : Command
    {
        private readonly string _sessionID;
        private readonly int _messageID;
        private readonly Download _downloadXml;
		private readonly string _fileName;
        /// <summary>
        /// When true, progress events are forwarded to Worker, which must then be assigned before
        /// Execute.
        /// </summary>
        private readonly bool _reportProgress;

        public DownloadFile(string sesID, int messageID, Download downloadXml, string fileName, bool reportProgress = true)
        {
            _sessionID = sesID;
            _messageID = messageID;
            _downloadXml = downloadXml;
			_fileName = fileName;
            _reportProgress = reportProgress;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
			using (var http = new HttpManager())
			{
                if (_reportProgress)
                {
                    http.DownloadProgressChanged += (sender, args) => Worker.ReportProgress(args.ProgressPercentage);
                }

				// The URL starts with the hex form of an MD5 of the hex form of an MD5 of the
				// message ID. UrlFile, Password and the session ID follow, separated by slashes.
				var url = Transform.Hexa(Transform.ToMD5(Transform.Hexa(Transform.ToMD5(_messageID.ToString())))) + "/" + _downloadXml.UrlFile + "/" + _downloadXml.Password + "/" + _sessionID;
				http.DownloadFileFromUrl(url, _fileName, _messageID);

				// Result is computed from the file name, the Download folder and the message ID,
				// not from the download outcome. Callers such as AutoCommand check that the file
				// exists.
				Result = new FileManager(_fileName, FileManager.BelnevikFolder.Download, _messageID).FullPath;
			}
        }
    }
}
