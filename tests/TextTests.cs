/*
 * Checks localized text: LocalizeData parsing its XML into a text list and writing it back with
 * GetXML, TextManager returning the key itself when no text matches, and the flash news line
 * switching between a shop notice and a gem count. Each body runs inside World.Run, so statics and
 * saved data start fresh per test.
 */
using System.Collections.Generic;
using System.Linq;
using NorriLix;
using Xunit;

namespace Tests
{
    public class TextTests
    {
        [Fact]
        public void LocalizeDataReadsAndWritesItsXml()
        {
            World.Run(() =>
            {
                var data = new LocalizeData();
                // The "Bye" entry has no TH element, so nothing follows the last space in its
                // joined line.
                data.Init("<LocalizeData><List><Text id=\"Hi\"><EN>Hello</EN><TH>สวัสดี</TH></Text>"
                    + "<Text id=\"Bye\"><EN>Bye</EN></Text></List></LocalizeData>");
                Assert.Equal(new[] { "Hi Hello สวัสดี", "Bye Bye " }, data.textList.Select(t => t.id + " " + t.EN + " " + t.TH));
                var copy = new LocalizeData();
                // Round trip: the XML from GetXML must parse back to the same ids and texts, the
                // missing TH included.
                copy.Init(data.GetXML());
                Assert.Equal(new[] { "Hi Hello สวัสดี", "Bye Bye " }, copy.textList.Select(t => t.id + " " + t.EN + " " + t.TH));
            });
        }

        [Fact]
        public void AMissingTextShowsItsKey()
        {
            World.Run(() =>
            {
                Assert.Equal("No such text", TextManager.GetText("No such text"));
                // After switching to TH an unknown key still comes back unchanged, while "No news"
                // resolves to its TH entry.
                TextManager.SetCurrentLang(Language.TH);
                Assert.Equal("No such text", TextManager.GetText("No such text"));
                Assert.Equal("ไม่มีข่าว", TextManager.GetText("No news"));
            });
        }

        [Fact]
        public void FlashNewsShowsGemNoticesFirstEveryThirtySeconds()
        {
            World.Run(() =>
            {
                using var game = new GameRun();
                var boxes = (Local.GetConfig(typeof(BoxConfig)) as BoxConfig).boxs;
                // Only gem-reward boxes are kept, so the parcel opened below can only come from a
                // gem box.
                boxes.RemoveAll(b => b.reward != "gem");
                boxes[0].luck = 100;
                Assert.Equal("No news", game.Text("FlashNew/flashNewText"));
                FlashNew.Instance.SetFlashNew(new List<string> { "tool" });
                // Setting the news list does not change the line at once: it still reads "No news"
                // after 29.5 seconds.
                game.Run("wait 29.5");
                Assert.Equal("No news", game.Text("FlashNew/flashNewText"));
                game.Run("wait 11", "click ParcelScript.OpenPopup", "swipe", "wait 2.5");
                Assert.Equal("Tool Shop", game.Text("FlashNew/flashNewText"));
                game.Run("wait 17");
                // Once a parcel has been opened, the gem count notice appears after the shop
                // notice, then the line returns to the shop notice.
                Assert.Equal("<color=#50FF92FF>Today's Unboxed Gems: 2/25</color>", game.Text("FlashNew/flashNewText"));
                game.Run("wait 30");
                Assert.Equal("Tool Shop", game.Text("FlashNew/flashNewText"));
            });
        }
    }
}
