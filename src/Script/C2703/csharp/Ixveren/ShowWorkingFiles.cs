namespace Ixveren
{
    using System.IO;

    // The workspace is an SVN working copy: what is saved is committed through the svn command.
    sealed class ShowWorkingFiles
    {
        static ShowWorkingFiles instance = new ShowWorkingFiles();
        public static ShowWorkingFiles I { get { return instance; } }

        public void commitAfterSave(string path)
        {
            var file = Path.GetFullPath(path);
            Unmanaged.I.print(RunExternalProgram.run("svn", "add --force --parents \"" + file + "\""));
            Unmanaged.I.print(RunExternalProgram.run("svn", "commit -m \"" + Path.GetFileName(file) + "\" \"" + file + "\""));
        }

        // Commits the changed files of the working copy.
        public void commit(string logMessage)
        {
            Unmanaged.I.print(RunExternalProgram.run("svn", "commit -m \"" + logMessage.Replace("\"", "'") + "\" \"" + Path.GetFullPath(@"..\..\..\..\..") + "\""));
        }
    }
}
