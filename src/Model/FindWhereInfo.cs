namespace File_Query_Unix_Launcher.Model {
    /// <summary>
    /// The conditions entered in the Find Where dialog. The second and third conditions are
    /// optional and stay "" when unused.
    /// </summary>
    public class FindWhereInfo {
        public string Delimiter { get; set; } = "";
        public bool IsDelimited { get; set; }
        public bool HasHeader { get; set; }
        public string MaxResults { get; set; } = "";

        public string FieldIndex { get; set; } = "";
        public string FieldStart { get; set; } = "";
        public string FieldLength { get; set; } = "";
        public string MatchTo { get; set; } = "";

        public string FieldIndex2 { get; set; } = "";
        public string FieldStart2 { get; set; } = "";
        public string FieldLength2 { get; set; } = "";
        public string MatchTo2 { get; set; } = "";

        public string FieldIndex3 { get; set; } = "";
        public string FieldStart3 { get; set; } = "";
        public string FieldLength3 { get; set; } = "";
        public string MatchTo3 { get; set; } = "";
    }
}
