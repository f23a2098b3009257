namespace Common
{
    /// <summary>
    /// The notes of the installer on a version of a module.
    /// </summary>
    public class InstallerNoteDS : TypedDataSet
    {
        public InstallerNoteDS()
        {
            addTable("InstallerNote", "InstallerNoteId", "Dt", "ModuleId", "Version", "Note", "EDt", "MId");
        }
    }
}
