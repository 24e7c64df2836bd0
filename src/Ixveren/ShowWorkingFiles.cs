namespace Ixveren
{
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    // The workspace is an SVN working copy: what is saved is committed through the svn command.
    sealed class ShowWorkingFiles
    {
        static ShowWorkingFiles instance = new ShowWorkingFiles();
        public static ShowWorkingFiles I { get { return instance; } }

        public void commitAfterSave(string path)
        {
            var file = Path.GetFullPath(path);
            // --force keeps an already versioned file from failing, and --parents also adds the
            // unversioned folders above it.
            var added = RunExternalProgram.run("svn", "add --force --parents \"" + file + "\"");
            Unmanaged.I.print(added);
            // The folders that were added with the file are committed with it.
            var paths = Regex.Matches(added, @"^A\s+(.+?)\s*$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).Append(file).Distinct();
            // --depth empty commits only the listed paths, not the rest of the added folders.
            Unmanaged.I.print(RunExternalProgram.run("svn", "commit --depth empty -m \"" + Path.GetFileName(file) + "\" \"" + string.Join("\" \"", paths) + "\""));
        }

        // Commits the changed files of the working copy.
        public void commit(string logMessage)
        {
            // Double quotes become single ones so the message stays one argument.
            Unmanaged.I.print(RunExternalProgram.run("svn", "commit -m \"" + logMessage.Replace("\"", "'") + "\" \"" + Path.GetFullPath(@"..\..\..\..\..") + "\""));
        }
    }
}
