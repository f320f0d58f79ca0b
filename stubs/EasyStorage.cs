// Small working replacement for the EasyStorage save library: a save device that writes and reads
// files in a folder per container, under the user's data folder unless another folder is given.
// It does its work at once, so SaveAsync returns when the file is written. A folder or file that
// can't be reached is reported as InvalidOperationException, the failure its callers catch.
using System;
using System.IO;

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);

    public class SaveDevice
    {
        string rootFolder;

        public SaveDevice() : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "testGameScreens"))
        {
        }

        public SaveDevice(string rootFolder)
        {
            this.rootFolder = rootFolder;
        }

        public bool IsReady
        {
            get { return true; }
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            try
            {
                Directory.CreateDirectory(Path.Combine(rootFolder, containerName));
                using (Stream stream = File.Create(Path.Combine(rootFolder, containerName, fileName)))
                    saveAction(stream);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new InvalidOperationException(e.Message, e);
            }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(rootFolder, containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            try
            {
                using (Stream stream = File.OpenRead(Path.Combine(rootFolder, containerName, fileName)))
                    loadAction(stream);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new InvalidOperationException(e.Message, e);
            }
        }
    }
}
