/*
 * Packs files into a single temporary archive, files.zip in the Temp folder, and unpacks an
 * archive into its own folder, overwriting files with the same name. Entries keep only their file
 * names, so paths are flattened.
 */
using System.IO;
using System.IO.Compression;

namespace RentaTec.Utils
{
    public class Zip
    {
        public Zip()
        {
        }

        public Zip(FileManager file)
        {
            File = file;
        }

        public FileManager File { get; private set; }

        public void Zipping(string[] fullPaths)
        {
            File = new FileManager("files.zip", FileManager.BelnevikFolder.Temp);
            // The old archive is removed first, because ZipFile.Open in Create mode fails on an
            // existing file.
            File.Delete();

            using (var archive = ZipFile.Open(File.FullPath, ZipArchiveMode.Create))
            {
                foreach (var path in fullPaths)
                    archive.CreateEntryFromFile(path, Path.GetFileName(path));
            }
        }

        public void Unzipping(FileManager zip)
        {
            ZipFile.ExtractToDirectory(zip.FullPath, zip.Folder, true);
        }

        public void Delete()
        {
            File.Delete();
        }
    }
}
