using Xunit;

namespace PolygonMatcher.Tests
{
    public class MilestoneResourceTests
    {
        [Fact]
        public void EveryOfferedMilestoneHasOneEmbeddedReferenceFile()
        {
            var names = typeof(ResultList).Assembly.GetManifestResourceNames();
            var milestones = new ResultList().Milestones;

            // Index 0 is the blank entry; DoAnalyze reads Milestone{index}.txt for the others,
            // and PolygonFormatCheck looks it up with Single.
            for (int index = 1; index < milestones.Count; index++)
                Assert.Single(names, name => name.EndsWith($"Milestone{index}.txt"));
        }
    }
}
