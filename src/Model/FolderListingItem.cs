namespace File_Query_Unix_Launcher.Model {
    /// <summary>
    /// One entry of the server browser's listing: a folder or a file of the current directory.
    /// </summary>
    public class FolderListingItem {
        public bool IsDirectory { get; set; }
        public string Name { get; set; }

        public FolderListingItem(bool isDirectory, string name) {
            IsDirectory = isDirectory;
            Name = name;
        }
    }
}
