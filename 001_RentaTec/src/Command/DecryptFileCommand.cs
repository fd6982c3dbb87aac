/*
 * Decrypts a downloaded file into the External folder under its message ID, and unpacks it when it
 * is a zip archive.
 */
using RentaTec.Utils;
using RentaTec.Utils.Security;
using File = RentaTec.Utils.FileManager;

namespace RentaTec.Command
{
    public class DecryptFileCommand : Command
    {
        readonly File _file;
        readonly string _oldPath;
        Zip _zip;

        public DecryptFileCommand(string filePath, int messageId)
        {
            _oldPath = filePath;
            // The target keeps only the source file name, placed under the External folder for
            // this message ID.
            _file = new File(System.IO.Path.GetFileName(filePath), File.BelnevikFolder.External, messageId);
        }

        public override bool CanExecute()
        {
            throw new System.NotImplementedException();
        }

        public override void Execute()
        {
			// Result is the decrypted file path on success and an empty string on failure;
			// AutoCommand treats an empty Result as failure.
			if (Cryptography.DecryptFile(_oldPath, _file.FullPath))
			{
				Result = _file.FullPath;
			}
			else
			{
				Result = string.Empty;
			}

            // A ".zip" result is unzipped and the archive is then deleted, so Result can name a
            // file that no longer exists.
            if (Result != string.Empty && _file.Extension == ".zip")
            {
                _zip = new Zip(_file);
                _zip.Unzipping(_file);
                _zip.Delete();
            }
        }
    }
}
