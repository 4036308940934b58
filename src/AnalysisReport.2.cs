namespace PolygonMatcher
{
    public class AnalysisReport
    {
        public string ResultFile { get; set; }
        public string Milestone { get; set; }
        public string Accuracy { get; set; }
        public string Purity { get; set; }
    }
}
