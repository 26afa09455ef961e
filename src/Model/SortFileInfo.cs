namespace File_Query_Unix_Launcher.Model {
    /// <summary>
    /// The zero-based field entered in the Sort File dialog.
    /// </summary>
    public class SortFileInfo {
        public string FieldIndex { get; set; } = "";
    }
}
