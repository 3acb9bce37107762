/*
 * Drives MarkWorkClass.bothSideMarkPickUp with the text on either side of a cursor. It uses the
 * pair, tail and conjunction lists of a PPProDataClass read in a temporary settings folder, and
 * checks the returned length, the out pieces and the mark properties each call leaves behind.
 */
using System.Collections.Generic;
using Xunit;

namespace EPPProLib.Tests
{
    public class MarkWorkClassTests
    {
        /// <summary>
        /// The mark job behind IPPProCOM.getMarkStr, with the lists PPProMainClass hands on.
        /// </summary>
        [Fact]
        public void BothSideMarkPickUp_JoinsTheRunsAroundTheCursorIntoTheMark()
        {
            using (new SettingsFolder())
            {
                var data = new PPProDataClass();
                var mark = new MarkWorkClass(data.indifferentPair, data.indifferentTailString, data.conjunctionForMark);
                string front, rear;
                int frontLen, rearLen;

                // Front "(1" (2 chars) plus rear "2)," (3 chars) gives 5 and the whole mark
                // "(12),". originalMark drops the "()" pair and the "," tail to leave "12", which
                // counts as a numeral.
                Assert.Equal(5, mark.bothSideMarkPickUp("... the lever (1", "2), and ...", out front, out frontLen, out rear, out rearLen));
                Assert.Equal("(1", front);
                Assert.Equal(2, frontLen);
                Assert.Equal("2),", rear);
                Assert.Equal(3, rearLen);
                Assert.Equal("(12),", mark.wholeOfMark);
                Assert.Equal(5, mark.wholeLenOfMark);
                Assert.Equal("12", mark.originalMark);
                Assert.True(mark.NumeralState);
                Assert.Contains("(12)", mark.indifferenceMarks);

                // Two bracketed numbers joined by "-" come out as "3-4", while indifferenceMarks
                // keeps the bracketed form "(3)-(4)".
                mark.bothSideMarkPickUp("the arms (3)-(4", "),", out front, out frontLen, out rear, out rearLen);
                Assert.Equal("3-4", mark.originalMark);
                Assert.True(mark.NumeralState);
                Assert.Contains("(3)-(4)", mark.indifferenceMarks);

                Assert.Equal(3, mark.bothSideMarkPickUp("A1", "b", out front, out frontLen, out rear, out rearLen));
                Assert.Equal("A1b", mark.wholeOfMark);
                Assert.Equal("A1b", mark.originalMark);
                Assert.False(mark.NumeralState);

                // An empty front and a null rear return 0 with an empty front, yet wholeOfMark and
                // its length still hold the previous mark "A1b".
                Assert.Equal(0, mark.bothSideMarkPickUp("", null, out front, out frontLen, out rear, out rearLen));
                Assert.Equal("", front);
                Assert.Equal(0, frontLen);
                Assert.Equal("A1b", mark.wholeOfMark);
                Assert.Equal(3, mark.wholeLenOfMark);

                // The assignment reaches the list this MarkWorkClass was built with, so the bars
                // are taken as a pair and "|1" with "2|" gives "12".
                data.indifferentPair = new List<string> { "|" };
                mark.bothSideMarkPickUp("the bar |1", "2|", out front, out frontLen, out rear, out rearLen);
                Assert.Equal("12", mark.originalMark);
                Assert.True(mark.NumeralState);
            }
        }
    }
}
