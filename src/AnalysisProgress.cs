/*
 * AnalysisProgress is a plain data holder for analysis progress: which file, how many polygons in
 * total and matched, the result polygon count, and whether the match is full, plus details of an
 * invalid file. Argument wraps a single source string.
 */
namespace PolygonMatcher
{
    public class AnalysisProgress
    {
        public bool full;
        public bool invalidFile;
        public string invalidFileName;
        public string invalidLineNo;
        public int fileIndex;
        public int totalPolygons;
        public int matchedPolygons;
        public int resultPolygonsCount;
        public AnalysisProgress() { }
        /// <summary>
        /// Sets the counters and the full flag only; invalidFile stays false and the invalid file
        /// name and line stay null.
        /// </summary>
        public AnalysisProgress(int fileIndex, int totalPolygons, int matchedPolygons, int resultPolygonsCount, bool full)
        {
            this.fileIndex = fileIndex;
            this.totalPolygons = totalPolygons;
            this.matchedPolygons = matchedPolygons;
            this.resultPolygonsCount = resultPolygonsCount;
            this.full = full;
        }
    }
    public class Argument
    {
        public string source;
        public Argument(string source)
        {
            this.source = source;
        }
    }
}
