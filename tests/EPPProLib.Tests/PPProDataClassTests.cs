/*
 * Checks how PPProDataClass reads the settings XML copied into a temporary folder. It covers the
 * lists the constructor fills and which flagOff entries or sections are left out. It also checks
 * that entries come longest first and that readDataFromXML reads a file at another path. The
 * second test shows that setting the lists after propertyAllClear changes the same list objects a
 * MarkWorkClass was built with.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace EPPProLib.Tests
{
    public class PPProDataClassTests
    {
        [Fact]
        public void ReadDataFromXML_FillsTheListsLongestFirstAndLeavesFlaggedOffEntriesOut()
        {
            using (var folder = new SettingsFolder())
            {
                var shipped = new PPProDataClass();
                Assert.Equal(new[] { "()" }, shipped.indifferentPair);
                Assert.Equal(new[] { "," }, shipped.indifferentTailString);
                Assert.Equal(new[] { "and" }, shipped.conjunctionForMark);
                Assert.Equal(new[] { "the", "a", "an", "and", "of" }, shipped.StopWordArrayList.Select(w => string.Join(" ", w)));
                Assert.Equal(new[] { "." }, shipped.wordTailStopString);
                Assert.Equal(new[] { "()" }, shipped.wordCommentPair);
                // With no entries in the shipped file, the forced pick-up list is null rather than
                // empty.
                Assert.Null(shipped.forcedPickUpWordArrayList);

                XDocument doc = XDocument.Load(PPProDataClass.fileAllPath);
                XElement names = doc.Root.Element("nameSetTreeView");
                // flagOff02 on one item drops only that item, so "of" leaves the stop words.
                names.Element("ストップワード配列").Elements("Item").Single(i => (string)i.Element("Text") == "of").SetAttributeValue("uidOfImage", "flagOff02");
                names.Element("ワード末尾ストップ文字列").Add(new XElement("Item", new XAttribute("uidOfImage", "flagOn02"), new XElement("Text", "etc.")));
                names.Element("強制抽出ワード配列").Add(new XElement("Item", new XAttribute("uidOfImage", "flagOn02"), new XElement("Text", "end")));
                names.Element("強制抽出ワード配列").Add(new XElement("Item", new XAttribute("uidOfImage", "flagOn02"), new XElement("Text", "front end")));
                // flagOff01 on the section element leaves the whole conjunction list empty, which
                // differs from the null seen for a list with no entries.
                doc.Root.Element("markSetTreeView").Element("符号接続詞文字列").SetAttributeValue("uidOfImage", "flagOff01");
                doc.Save(PPProDataClass.fileAllPath);

                var edited = new PPProDataClass();
                Assert.Empty(edited.conjunctionForMark);
                Assert.Equal(new[] { "the", "a", "an", "and" }, edited.StopWordArrayList.Select(w => string.Join(" ", w)));
                // "etc." was added after "." but comes first, and "front end" comes before "end",
                // which was added earlier: longer entries lead.
                Assert.Equal(new[] { "etc.", "." }, edited.wordTailStopString);
                Assert.Equal(new[] { new[] { "front", "end" }, new[] { "end" } }, edited.forcedPickUpWordArrayList);

                string otherFile = System.IO.Path.Combine(folder.Path, "Other.xml");
                // Once the file is moved away, the constructor finds nothing at fileAllPath and
                // leaves wordTailStopString null, until readDataFromXML reads the moved file.
                System.IO.File.Move(PPProDataClass.fileAllPath, otherFile);
                var other = new PPProDataClass();
                Assert.Null(other.wordTailStopString);
                other.readDataFromXML(otherFile);
                Assert.Equal(new[] { "etc.", "." }, other.wordTailStopString);
            }
        }

        /// <summary>
        /// The settings editor clears the lists and sets each entry again, as setDataFromTreeView
        /// does; the MarkWorkClass and NameWorkClass made from the lists hold them by reference.
        /// </summary>
        [Fact]
        public void EditedSettings_ReachTheListsAMarkWorkClassHolds()
        {
            using (new SettingsFolder())
            {
                var data = new PPProDataClass();
                var mark = new MarkWorkClass(data.indifferentPair, data.indifferentTailString, data.conjunctionForMark);
                // Keeps the original list object, so the check at the end can tell whether
                // assignment replaced it or refilled it.
                List<string[]> stopWords = data.StopWordArrayList;

                data.propertyAllClear();
                data.indifferentPair = new List<string> { "[]" };
                data.indifferentTailString = new List<string> { ";" };
                data.StopWordArrayList = new List<string[]> { new[] { "with" } };

                string front, rear;
                int frontLen, rearLen;
                // The MarkWorkClass now takes "[]" as a pair and ";" as a tail, so "[1" with "2];"
                // gives "12".
                mark.bothSideMarkPickUp("the lever [1", "2];", out front, out frontLen, out rear, out rearLen);
                Assert.Equal("12", mark.originalMark);
                // The old reference holds only "with", so the assignment refilled the existing
                // list rather than swapping in the new one.
                Assert.Equal(new[] { "with" }, stopWords.Single());
            }
        }
    }
}
