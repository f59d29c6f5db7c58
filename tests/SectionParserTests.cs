/*
 * Tests section searches by building a parser, parsing and then querying, the order the parser
 * needs; each range is a zero-based first and last line, both inclusive.
 */
using System.Collections.Generic;
using Xunit;
using ZalreLia.PostProcess;

namespace ZalreLia.Tests
{
    public class SectionParserTests
    {
        private static List<int[]> Search(List<string> lines, string text)
        {
            var parser = new SectionParser(lines, '{', '}');
            parser.ParseFileLines();
            return parser.GetAllSectionStartAndEndLinesContainingString(text);
        }

        [Fact]
        public void FindsOnlyTheSectionWhoseOwnTextHoldsTheString()
        {
            var ranges = Search(new List<string> { "a = {", "  b = { x; };", "}" }, "x");

            Assert.Equal(new[] { new[] { 1, 1 } }, ranges);
        }

        [Fact]
        public void MatchInParentTextReportsParentRangeSpanningChildrenButNotChild()
        {
            var ranges = Search(new List<string> { "a = { x", "  b = { y; };", "}" }, "x");

            Assert.Equal(new[] { new[] { 0, 2 } }, ranges);
        }

        [Fact]
        public void ReconfiguredParserReadsNewLinesWithNewDelimiters()
        {
            var parser = new SectionParser(new List<string> { "a = { z; }" }, '{', '}');
            parser.ParseFileLines();

            // After reconfiguring, braces are plain text, the z after ')' lies outside every
            // section, and nothing from the first file may survive.
            parser.ReconfigureParserSettings(new List<string> { "call(", "  inner(z)", ") { z }" }, '(', ')');
            parser.ParseFileLines();

            Assert.Equal(new[] { new[] { 1, 1 } }, parser.GetAllSectionStartAndEndLinesContainingString("z"));
        }

        [Fact]
        public void ClosingDelimiterBeforeAnyOpeningIsPassedOver()
        {
            var lines = new List<string> { "} x", "{ y }" };

            Assert.Equal(new[] { new[] { 1, 1 } }, Search(lines, "y"));
            Assert.Empty(Search(lines, "x"));
        }
    }
}
