/*
 * Holds the text of a report's result file, milestone, purity and accuracy.
 */
namespace PolygonMatcher
{
    public class AnalysisReport
    {

        public string ResultFile { get; set; }
        public string Milestone { get; set; }
        public string Purity { get; set; }
        public string Accuracy { get; set; }
    }
}
