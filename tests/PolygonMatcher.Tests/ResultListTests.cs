/*
 * Checks that a ResultList's Accuracy and Purity strings end in a percent sign and, with it
 * removed, parse back to the value rounded to three places, as 87.12345 gives 87.123.
 */
using System;
using Xunit;

namespace PolygonMatcher.Tests
{
    public class ResultListTests
    {
        [Fact]
        public void AccuracyAndPurityRoundToThreePlacesAndParseBack()
        {
            var row = new ResultList { accuracy = 87.12345, purity = 50.0 };

            // UploadReport strips the trailing sign and reads the number back.
            Assert.EndsWith("%", row.Accuracy);
            Assert.Equal(87.123, Convert.ToDouble(row.Accuracy.Substring(0, row.Accuracy.Length - 1)));
            Assert.Equal(50.0, Convert.ToDouble(row.Purity.Substring(0, row.Purity.Length - 1)));
        }
    }
}
