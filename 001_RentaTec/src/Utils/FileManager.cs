/*
 * Builds paths under a data root and wraps simple file operations on one path. The root is the
 * SYLATOR_DATA environment variable, or a .sylator folder in the user profile when that is unset.
 * The category constructors map a BelnevikFolder to a subfolder, optionally with a message-id
 * subfolder below it, and create that folder at once. The full-path constructor creates nothing.
 * Name, Extension, Exists, Size, ReadWrite and Delete all act on FullPath.
 */
using System;
using System.IO;

namespace RentaTec.Utils
{
    /// <summary>
    /// A file or folder of the app's data folder, which the setting SYLATOR_DATA names.
    /// </summary>
    public class FileManager
    {
        public enum BelnevikFolder
        {
            Special,
            Send,
            Attachments,
            Download,
            External,
            Temp,
            XmlData,
            Cache,
            Record
        }

        /// <summary>
        /// Takes the path as given; the folder is only derived from it, and no directory is
        /// created.
        /// </summary>
        public FileManager(string fullPath)
        {
            FullPath = fullPath;
            Folder = Path.GetDirectoryName(fullPath);
        }

        public FileManager(string name, BelnevikFolder folder)
            : this(name, Path.Combine(Root, FolderName(folder)))
        {
        }

        public FileManager(string name, BelnevikFolder folder, int messageId)
            : this(name, Path.Combine(Root, FolderName(folder), messageId.ToString()))
        {
        }

        /// <summary>
        /// With an empty name, FullPath is the message folder itself: Download with id 42 gives
        /// Root/download/42.
        /// </summary>
        public FileManager(BelnevikFolder folder, int messageId)
            : this(string.Empty, folder, messageId)
        {
        }

        private FileManager(string name, string folder)
        {
            Folder = folder;
            FullPath = Path.Combine(folder, name);
            // Runs on every category construction; CreateDirectory does nothing when the folder
            // already exists.
            Directory.CreateDirectory(folder);
        }

        public static string SendPath
        {
            get { return Path.Combine(Root, FolderName(BelnevikFolder.Send)); }
        }

        private static string Root
        {
            get
            {
                return Environment.GetEnvironmentVariable("SYLATOR_DATA") ??
                       Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sylator");
            }
        }

        /// <summary>
        /// Decrypted downloads overwrite the encrypted ones, and they are the message's attachments.
        /// </summary>
        private static string FolderName(BelnevikFolder folder)
        {
            switch (folder)
            {
                case BelnevikFolder.Special:
                    // Special files sit directly in the root, because combining with an empty
                    // string adds no level.
                    return string.Empty;
                case BelnevikFolder.Send:
                    return "send";
                case BelnevikFolder.Attachments:
                case BelnevikFolder.Download:
                case BelnevikFolder.External:
                    return "download";
                default:
                    // Other categories use their lower-case enum name, so XmlData gives "xmldata"
                    // and Temp gives "temp".
                    return folder.ToString().ToLower();
            }
        }

        public string FullPath { get; private set; }

        public string Folder { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullPath); }
        }

        public string Extension
        {
            get { return Path.GetExtension(FullPath); }
        }

        public bool Exists
        {
            get { return File.Exists(FullPath); }
        }

        public long Size
        {
            // FileInfo.Length throws FileNotFoundException when the file is missing.
            get { return new FileInfo(FullPath).Length; }
        }

        public string ReadWrite
        {
            get { return File.ReadAllText(FullPath); }
            set { File.WriteAllText(FullPath, value); }
        }

        public void Delete()
        {
            // File.Delete raises no error for an absent file, which lets callers delete before
            // they create.
            File.Delete(FullPath);
        }
    }
}
