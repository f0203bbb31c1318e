// Stand-in for the editor's tool library DalviTraTools: the file manager works on a presentation
// folder of this machine, its open-file dialog reads the picked path from standard input, and the
// loading indicator writes its text to standard output.
using System;
using System.IO;

namespace DalviTraTools
{
    public static class FileManager
    {
        public enum LocalFileType
        {
            LOCAL_FILE_TYPE_LOTTIE
        }

        /// <summary>
        /// The folder of the open presentation, where its media files are stored.
        /// </summary>
        public static string PresentationFolder { get; set; } = Path.Combine(Path.GetTempPath(), "DalviTraPresentation");

        /// <summary>
        /// The open-file dialog: the path typed on standard input, "" when the pick is cancelled.
        /// </summary>
        public static string ImportFileByType(LocalFileType type, bool multiSelect)
        {
            Console.Write("打开文件: ");
            return (Console.ReadLine() ?? "").Trim();
        }

        /// <summary>
        /// Copies the file into the presentation folder and returns the name it is stored under.
        /// </summary>
        public static string CopyFileToPresentation(string file)
        {
            string name = Guid.NewGuid().ToString("N") + Path.GetExtension(file);
            Directory.CreateDirectory(PresentationFolder);
            File.Copy(file, GetPresentationPath(name));
            return name;
        }

        public static string GetPresentationPath(string name)
        {
            return Path.GetFullPath(Path.Combine(PresentationFolder, name));
        }
    }

    public static class LoadingManager
    {
        public static void Show(string text)
        {
            Console.WriteLine(text);
        }

        public static void HideDelay(string text)
        {
            Console.WriteLine(text);
        }
    }
}
