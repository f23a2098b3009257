namespace Common
{
    /// <summary>
    /// The mode of an entry. The names of one meaning share one value,
    /// so every caller's spelling is treated alike.
    /// </summary>
    public enum EntryEnum
    {
        Insert = 1, INSERT = Insert, New = Insert, NEW = Insert, Newmode = Insert,
        Add = Insert, ADD = Insert, add = Insert, CREATE = Insert, ADDMODE = Insert,
        Update = 2, UPDATE = Update, Modify = Update, MODIFY = Update, Modi = Update, Modified = Update,
        Edit = Update, EDIT = Update, edit = Update, Editmode = Update, UPDMODE = Update,
        Delete = 3, DELETE = Delete, delete = Delete, Deleted = Delete, DELMODE = Delete,
        Save = 4, SAVE = Save, Entry = Save,
        Cancel = 5
    }
}
