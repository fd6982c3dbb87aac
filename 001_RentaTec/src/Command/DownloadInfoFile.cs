/*
 * Downloads the info file for a message using the descriptor's UrlInfo, always reporting progress
 * through Worker.
 */
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;

namespace RentaTec.Command
{
    public class DownloadInfoFile : Command
    {
        private readonly string _sessionID;
        private readonly int _messageID;
        private readonly Download _downloadXml;
        
		public DownloadInfoFile(string sesID, int messageID, Download downloadXml)
        {
            _sessionID = sesID;
            _messageID = messageID;
            _downloadXml = downloadXml;
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
			using (var http = new HttpManager())
			{
				// Worker must be assigned before Execute, since this handler calls it
				// unconditionally.
				http.DownloadProgressChanged += (sender, args) => Worker.ReportProgress(args.ProgressPercentage);

				// The URL has the same form as in DownloadFile, but with UrlInfo in place of
				// UrlFile.
				var url = Transform.Hexa(Transform.ToMD5(Transform.Hexa(Transform.ToMD5(_messageID.ToString())))) + "/" + _downloadXml.UrlInfo + "/" + _downloadXml.Password + "/" + _sessionID;
				http.DownloadFileFromUrl(url );
				// Result is always empty, so callers get no path back.
				Result = string.Empty;
			}
        }
    }
}
