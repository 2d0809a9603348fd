// Stand-in for the standalone file browser (SFB): a console dialog. It prints the title and filter on
// standard output and reads one line from Input: paths separated by '|', each made absolute, only the
// first unless multiselect. An empty line or the end of input cancels.
using System;
using System.IO;
using System.Linq;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>Where the answers come from; Console.In unless set.</summary>
        public static TextReader Input;

        static string[] Ask(string title, string filter, bool multiselect)
        {
            Console.WriteLine(title + " (" + filter + ")");
            var line = (Input ?? Console.In).ReadLine();
            if (string.IsNullOrWhiteSpace(line)) return new string[0];
            var paths = line.Split('|').Select(p => Path.GetFullPath(p.Trim()));
            return (multiselect ? paths : paths.Take(1)).ToArray();
        }

        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) =>
            Ask(title, "open *." + extension.TrimStart('.') + " in " + directory, multiselect);

        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) =>
            Ask(title, "folder in " + directory, multiselect);

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension) =>
            Ask(title, "save " + defaultName + "." + extension + " in " + directory, false).FirstOrDefault() ?? "";
    }
}
