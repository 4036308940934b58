/*
 * Checks the StreamReader NextToken extension and Polygon sorting against in-memory text and
 * hand-built point lists. Reader wraps a string as UTF-8 so each token test runs without files.
 * Sorted builds a sorted polygon, and the last test compares polygons by hash and point sequence
 * after sorting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PolygonMatcher.Tests
{
    public class ParsingTests
    {
        static StreamReader Reader(string text)
        {
            return new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void NextTokenSplitsOnWhitespaceRunsAndEndsWithEmpty()
        {
            var reader = Reader("  boundary\r\n\tlayer 5\n\txy  2 10 20\n");
            var tokens = new List<string>();
            string token;
            // An empty string marks the end of input, so the loop stops there instead of on null.
            while ((token = reader.NextToken()) != "")
                tokens.Add(token);

            Assert.Equal(new[] { "boundary", "layer", "5", "xy", "2", "10", "20" }, tokens);
            Assert.Equal("", reader.NextToken());
        }

        [Fact]
        public void NextTokenCountsLinesByLineFeedOnly()
        {
            // The lone carriage return still separates layer from xy but adds no line.
            var reader = Reader("boundary\r\nlayer\rxy\n\nendel");
            int line = 0;

            Assert.Equal("boundary", reader.NextToken(ref line));
            Assert.Equal("layer", reader.NextToken(ref line));
            Assert.Equal(1, line);
            Assert.Equal("xy", reader.NextToken(ref line));
            // The count reaches 2 on the call that returns xy, so the line feed ending a token
            // counts in that same call.
            Assert.Equal(2, line);
            Assert.Equal("endel", reader.NextToken(ref line));
            Assert.Equal(3, line);
            Assert.Equal("", reader.NextToken(ref line));
        }

        /// <summary>
        /// Takes flat x,y pairs; an odd count throws IndexOutOfRangeException at xy[i + 1].
        /// </summary>
        static Polygon Sorted(int layer, params int[] xy)
        {
            var p = new Polygon { layer = layer };
            for (int i = 0; i < xy.Length; i += 2)
                p.points.Add(new Point(xy[i], xy[i + 1]));
            p.Sort();
            return p;
        }

        [Fact]
        public void SortedPolygonsMatchAsDoAnalyzeComparesThem()
        {
            var read = Sorted(2, 0, 0, 40, 0, 40, 30, 0, 30);
            // Same rectangle listed from another corner, so it only matches after sorting.
            var reference = Sorted(2, 40, 30, 0, 30, 0, 0, 40, 0);
            var otherLayer = Sorted(3, 0, 0, 40, 0, 40, 30, 0, 30);
            // One y is off by one, so the point sequences must differ.
            var otherPoint = Sorted(2, 0, 0, 40, 0, 40, 31, 0, 30);

            Assert.Equal(read.hashCode, reference.hashCode);
            Assert.True(read.points.SequenceEqual(reference.points));
            Assert.NotEqual(read.hashCode, otherLayer.hashCode);
            Assert.False(read.points.SequenceEqual(otherPoint.points));

            // 3000 points in the hundreds and thousands: their hashes sum past int.MaxValue.
            var xy = Enumerable.Range(0, 3000).SelectMany(i => new[] { 800 + i % 200, 1200 + i / 200 }).ToArray();
            var reversed = Enumerable.Range(0, 3000).Reverse().SelectMany(i => new[] { 800 + i % 200, 1200 + i / 200 }).ToArray();
            // The reversed list must give the same hash, so the sum cannot depend on point order
            // even once it overflows.
            Assert.Equal(Sorted(4, xy).hashCode, Sorted(4, reversed).hashCode);
        }
    }
}
