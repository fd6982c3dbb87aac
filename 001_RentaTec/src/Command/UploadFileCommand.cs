/*
 * Uploads an info file and optional attachments to the given URL. Several files are zipped into
 * one archive first, while a single file is used as it is. The chosen file is encrypted by
 * Cryptography.EncryptFile and referenced through a FileManager in the Send folder. It is sent
 * with the info file and an encrypted request, then deleted along with the zip.
 */
using System.Collections.Generic;
using System.Linq;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;


namespace RentaTec.Command
{
    public class UploadFileCommand : Command
    {
		private readonly string _sessionID;
		private readonly string _url;
		private readonly FileManager _infoFile;
		private readonly IList<FileManager> _files;
		private readonly Zip _zip;

		public UploadFileCommand(string sesID, string url, FileManager infoFile = null, IList<FileManager> files = null)
		{
			_sessionID = sesID;
			_url = url;
			_infoFile = infoFile;
			_files = files;
			_zip = new Zip();
		}

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

		public override void Execute()
		{
			FileManager fileManager = null;
			
			// Two or more files take the zip path; with none, fileManager stays null and only the
			// info file is passed to the upload.
			bool willZip = _files != null && _files.Count > 1;
				
			if (willZip)
			{
				_zip.Zipping(_files.Select(file => file.FullPath).ToArray());
				Cryptography.EncryptFile(_zip.File.FullPath);
				fileManager = new FileManager(_zip.File.Name, FileManager.BelnevikFolder.Send);
			}
			else if (_files != null && _files.Count > 0)
			{
				Cryptography.EncryptFile(_files[0].FullPath);
				fileManager = new FileManager(_files[0].Name, FileManager.BelnevikFolder.Send);
			}

			using (var httpManager = new HttpManager())
			{
				httpManager.NotifyProgressEvent += progress =>
				{
					Worker.ReportProgress(progress);
				};


				Result =
					httpManager.UploadValue(DataLayer.XmlSendType.Upload, _url,
					                        Cryptography.Encrypt(Xml.ToUTF8(Xml.Download(1)), Transform.Secret(Cryptography.Secret))
					                           .ToBase64(), _sessionID, _infoFile, fileManager);
				
			}

			// Cleanup runs only after UploadValue returns; if it throws, the encrypted file and
			// the zip are left in place.
			if (fileManager != null)
				fileManager.Delete();

			if (willZip)
				_zip.Delete();
		}
    }
}
