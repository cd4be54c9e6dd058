namespace PrototyperMenuRCL.Classes
{
    public class PathSplit
    {
        public string Path { get; set; } = "";
        public string Start { get; set; } = "";
        public string LastPanel { get; set; } = "";
    }

    public class FileDetails
    {
        public string Path { get; set; } = "";
    }

    public static class SystemIO
    {
        /// <summary>
        /// Splits a path at its last '\' or '/': Start is what stands before it, LastPanel what follows.
        /// </summary>
        public static PathSplit StripLastPanel(string path)
        {
            int last = path.LastIndexOfAny(new[] { '\\', '/' });
            return new PathSplit { Path = path, Start = last < 0 ? "" : path[..last], LastPanel = path[(last + 1)..] };
        }
    }
}
