/*
 * Runs NameWorkClass.getName over short texts and checks which part names it collects in front of
 * the mark "12". It also checks their counts and the order the output properties hand them out.
 * The helper builds the object without its constructor and copies the settings lists from a fresh
 * PPProDataClass, so later edits to the settings XML change what the next search finds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

namespace EPPProLib.Tests
{
    public class NameWorkClassTests
    {
        /// <summary>
        /// Lines are split by "\r". The mark "12" appears as "(12)", "12-3", "12" and "12,", while
        /// 13 and 14 are other marks.
        /// </summary>
        const string Text =
            "The device has a base plate (12) and a cover 14.\r" +
            "In use. Lever 12-3 turns about a pin.\r" +
            "Springs 13 and 12 hold the base plate 12, firmly.";

        /// <summary>
        /// NameWorkClass's constructor needs the panel, so the fields it fills from the panel's
        /// PPProDataClass are filled here the same way, with the mark the host's getMarkStr makes.
        /// </summary>
        static async Task<NameWorkClass> SearchAsync(string text)
        {
            var data = new PPProDataClass();
            var mark = new MarkWorkClass(data.indifferentPair, data.indifferentTailString, data.conjunctionForMark);
            string front, rear;
            int frontLen, rearLen;
            mark.bothSideMarkPickUp("... the lever (1", "2), and ...", out front, out frontLen, out rear, out rearLen);

            // GetUninitializedObject skips the constructor, so every field getName reads must be
            // set below; any field left out stays null.
            var work = (NameWorkClass)FormatterServices.GetUninitializedObject(typeof(NameWorkClass));
            work.IndifferentPair = data.indifferentPair;
            work.IndifferentTailString = data.indifferentTailString;
            work.ConjunctionForMark = data.conjunctionForMark;
            work.hMarkWork = mark;
            work.StopWordArrayList = data.StopWordArrayList;
            work.wordTailStopString = data.wordTailStopString;
            work.forcedPickUpWordArrayList = data.forcedPickUpWordArrayList;
            work.wordCommentPair = data.wordCommentPair;
            // A new empty list makes the assertions see only this run's names.
            work.PartsNameLinkedList = new LinkedList<NameWorkClass.NameUnitClass>();
            work.TargetInternalText = text;
            await work.getName();
            return work;
        }

        [Fact]
        public async Task GetName_ListsTheNamesBeforeTheMarkInTextOrder()
        {
            using (new SettingsFolder())
            {
                NameWorkClass work = await SearchAsync(Text);

                Assert.True(work.threadEndFlag);
                Assert.Equal(NameWorkClass.KeyModeType.SearchEnd, work.KeyMode);
                // Names come in text order with repeats counted: "base plate" precedes both "(12)"
                // and "12,", so its count is 2. "a cover 14" adds nothing because 14 is not the
                // mark.
                Assert.Equal(new[] { "base plate", "Lever", "Springs" }, work.PartsNameLinkedList.Select(n => string.Join(" ", n.NameStr)));
                Assert.Equal(new[] { 2, 1, 1 }, work.PartsNameLinkedList.Select(n => n.NameCount));

                // Each read hands out the next name as its words. After the three names are read,
                // AllPathFromNameList gives "".
                Assert.Equal(new[] { "base", "plate" }, work.orderOutputName_AllPath_TitleFromNameList);
                Assert.Equal(new[] { "Lever" }, work.orderOutputName_AllPath_TitleFromNameList);
                Assert.Equal(new[] { "Springs" }, work.orderOutputName_AllPath_TitleFromNameList);
                Assert.Equal("", work.AllPathFromNameList);

                // A new search is run before the reverse reads, which start from the last name.
                work = await SearchAsync(Text);
                Assert.Equal(new[] { "Springs" }, work.reverseOutputName_AllPath_TitleFromNameList);
                Assert.Equal(new[] { "Lever" }, work.reverseOutputName_AllPath_TitleFromNameList);
                Assert.Equal(new[] { "base", "plate" }, work.reverseOutputName_AllPath_TitleFromNameList);

                // With the mark inside brackets, the names keep the bracket characters: "base
                // (near" and "here)".
                work = await SearchAsync("A base (near 12 here) 12 turns.");
                Assert.Equal(new[] { "base (near", "here)" }, work.PartsNameLinkedList.Select(n => string.Join(" ", n.NameStr)));

                // With no mark in the text, the list stays empty and KeyMode is Nothing, though
                // the search still ends.
                work = await SearchAsync("The device has a cover 14.");
                Assert.True(work.threadEndFlag);
                Assert.Empty(work.PartsNameLinkedList);
                Assert.Equal(NameWorkClass.KeyModeType.Nothing, work.KeyMode);

                XDocument doc = XDocument.Load(PPProDataClass.fileAllPath);
                // Switching off the list read into wordTailStopString means "." no longer ends a
                // name, so "In use. Lever" becomes one name.
                doc.Root.Element("nameSetTreeView").Element("ワード末尾ストップ文字列").SetAttributeValue("uidOfImage", "flagOff02");
                doc.Save(PPProDataClass.fileAllPath);
                work = await SearchAsync(Text);
                Assert.Equal(new[] { "base plate", "In use. Lever", "Springs" }, work.PartsNameLinkedList.Select(n => string.Join(" ", n.NameStr)));

                // An entry in the forced pick-up list keeps "a shaft" whole as a single name, even
                // though "a" is a stop word.
                doc.Root.Element("nameSetTreeView").Element("強制抽出ワード配列").Add(new XElement("Item", new XAttribute("uidOfImage", "flagOn02"), new XElement("Text", "a shaft")));
                doc.Save(PPProDataClass.fileAllPath);
                work = await SearchAsync("The bearing of a shaft 12, turns.");
                Assert.Equal(new[] { "a", "shaft" }, work.PartsNameLinkedList.Single().NameStr);
            }
        }
    }
}
