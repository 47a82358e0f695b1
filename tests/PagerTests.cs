/*
 * Tests the Pager control and the lorvoRix bar by faking one web request at a time and reading
 * each control's page number and HTML. Request swaps in a new HttpContext and attaches a session,
 * so it must run before CurrentPageIndex is read or markup is rendered. Page state carries between
 * requests through that session, so each test's order of requests is part of what it checks.
 * Numbers pulls the page numbers out of the rendered links so the shown window can be compared as
 * a list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Xunit;

// The tests share one visitor's session, which keeps the page number, so no two may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace netPager.Tests
{
    public class PagerTests
    {
        // Reaches the view state members that Control keeps protected, as the page does.
        private class StatePager : Pager
        {
            /// <summary>
            /// TrackViewState has to run before a property is set, or ASP.NET leaves that change
            /// out of SaveViewState.
            /// </summary>
            public void Track() { TrackViewState(); }
            public object Save() { return SaveViewState(); }
            public void Restore(object state) { LoadViewState(state); }
        }

        /// <summary>
        /// Each call gives a new session with an empty item collection, so a second visitor starts
        /// with none of the first visitor's page state.
        /// </summary>
        private static HttpSessionStateContainer NewVisitor()
        {
            return new HttpSessionStateContainer("", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
        }

        /// <summary>
        /// Request uses this session when none is passed, and being static it keeps its items
        /// across every test in the class.
        /// </summary>
        private static readonly HttpSessionStateContainer visitor = NewVisitor();

        /// <summary>
        /// The request sits at the site root and carries only the given query, so
        /// Request("flag=next") leaves no pager value for the control to read.
        /// </summary>
        private static void Request(string query, HttpSessionStateContainer session = null)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", query), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, session ?? visitor);
        }

        private static string Render(Pager pager)
        {
            StringWriter writer = new StringWriter();
            pager.RenderControl(new HtmlTextWriter(writer));
            return writer.ToString();
        }

        /// <summary>
        /// Takes the number from each "?pager=N" link in order, allowing a minus sign so a negative
        /// page would show up; the first, previous, next and last links use "?flag=" and are
        /// skipped.
        /// </summary>
        private static string[] Numbers(string html)
        {
            return Regex.Matches(html, @"\?pager=(-?\d+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void PagerFollowsTheRequest()
        {
            Pager pager = new Pager { ID = "top", PageAll = 10 };
            Pager bottom = new Pager { ID = "bottom", PageAll = 10 };
            // Both pagers read the same context and session, so the page number comes from the
            // request, not from the instance.
            Request("pager=3");
            Assert.Equal(3, pager.CurrentPageIndex);
            Assert.Equal(3, bottom.CurrentPageIndex);
            Request("flag=next");
            // Two reads under one flag=next request both give 4, one past the stored 3.
            Assert.Equal(4, pager.CurrentPageIndex);
            Assert.Equal(4, bottom.CurrentPageIndex);
            string html = Render(pager);
            Assert.Contains("<span class=current>4</span>", html);
            Assert.Contains("<span><上一页</span>", html);
            Assert.Contains("<span>下一页></span>", html);

            // Another visitor's paging leaves this visitor's page alone.
            Request("pager=7", NewVisitor());
            Assert.Equal(7, pager.CurrentPageIndex);
            // The default visitor moves back from its own stored 4 to 3, untouched by the other
            // visitor's 7.
            Request("flag=pre");
            Assert.Equal(3, pager.CurrentPageIndex);
        }

        [Fact]
        public void PagerRendersItsSettings()
        {
            Pager pager = new Pager { PageAll = 10, CssClass = "blue", CssCurrent = "on", First = "Home", Pre = "Back", Next = "Forward", Last = "End", NumberCount = 3 };
            Request("pager=2");
            Assert.Equal(2, pager.CurrentPageIndex);
            string html = Render(pager);
            Assert.StartsWith("<div class=blue> <a href=\"?flag=first\"><span >Home</span></a><a href=\"?flag=pre\"><span>Back</span></a>", html);
            // With NumberCount 3 at page 2 the window starts at the current page and runs three
            // pages: 2, 3, 4.
            Assert.Equal(new[] { "2", "3", "4" }, Numbers(html));
            Assert.Contains("<span class=on>2</span>", html);
            Assert.EndsWith("<a href=\"?flag=next\"><span>Forward</span></a> <a href=\"?flag=last\"><span>End</span></a><input type=\"text\" value=\"1\"/><input  type=\"button\" value=\"Go\" onclick=\"go()\"/></div>", html);
        }

        [Fact]
        public void LorvoRixFollowsTheRequestAndRendersItsSettings()
        {
            lorvoRix bar = new lorvoRix { PageAll = 10, CssClass = "blue", Next = "Forward" };
            Request("pager=4");
            Assert.Equal(4, bar.CurrentPageIndex);
            string html = bar.rendHtml();
            Assert.StartsWith("<div class=blue>", html);
            // With no NumberCount set the bar shows five numbers from the current page, 4 through
            // 8.
            Assert.Equal(new[] { "4", "5", "6", "7", "8" }, Numbers(html));
            Assert.Contains("<span class=current>4</span>", html);
            Assert.Contains("<span>Forward</span>", html);
            Assert.Contains("onclick=\"go()\"", html);

            Request("pager=8", NewVisitor());
            Assert.Equal(8, bar.CurrentPageIndex);
            // The default visitor's last page was 4, so next gives 5, not 9.
            Request("flag=next");
            Assert.Equal(5, bar.CurrentPageIndex);
        }

        public static IEnumerable<object[]> Readers()
        {
            // Each read builds a fresh control, so anything carried between reads lives only in
            // the session.
            yield return new object[] { new Func<int>(() => new Pager { PageAll = 10 }.CurrentPageIndex) };
            yield return new object[] { new Func<int>(() => new lorvoRix { PageAll = 10 }.CurrentPageIndex) };
        }

        [Theory, MemberData(nameof(Readers))]
        public void PageNumberStaysWithinOneAndPageAll(Func<int> read)
        {
            Request("pager=2");
            Assert.Equal(2, read());
            Request("flag=pre");
            // Previous from page 2 gives 1, and a second read stays at 1 instead of going to 0.
            Assert.Equal(1, read());
            Assert.Equal(1, read());
            Request("pager=0");
            Assert.Equal(1, read());
            Request("pager=11");
            // Out-of-range numbers are clamped: 0 becomes 1 and 11 becomes PageAll, 10.
            Assert.Equal(10, read());
            Request("pager=9");
            Assert.Equal(9, read());
            Request("flag=next");
            Assert.Equal(10, read());
            Assert.Equal(10, read());
            Request("flag=first");
            Assert.Equal(1, read());
            Request("flag=last");
            Assert.Equal(10, read());
            // With neither pager nor flag in the query the page resets to 1, even though the
            // session last held 10.
            Request("");
            Assert.Equal(1, read());
            Request("pager=abc");
            // A pager value that is not a number is parsed without a guard, so the read throws.
            Assert.Throws<FormatException>(() => read());
        }

        [Fact]
        public void EachShowSwitchDropsItsPart()
        {
            Request("pager=2");
            Assert.DoesNotContain("?flag=first", Render(new Pager { IsShowFirst = false }));
            Assert.DoesNotContain("?flag=last", Render(new Pager { IsShowLast = false }));
            Assert.DoesNotContain("?pager=", Render(new Pager { IsShowNumber = false }));
            Assert.DoesNotContain("go()", Render(new Pager { IsShowGo = false }));
        }

        [Theory]
        [InlineData("flag=last", 10, 3, 10, "8 9 10")]
        [InlineData("pager=8", 9, 5, 8, "8 9")]
        [InlineData("pager=1", 2, 5, 1, "1 2")]
        [InlineData("pager=2", 2, 5, 2, "1 2")]
        [InlineData("pager=1", 1, 5, 1, "1")]
        public void NumberWindowLinksOnlyPagesFromOneToPageAll(string query, int pageAll, int numberCount, int current, string window)
        {
            // On the last page the window reaches back so it ends there (10 of 10 with three gives
            // 8 9 10; 2 of 2 gives 1 2). From an earlier page it starts at the current page and is
            // cut at PageAll (8 of 9 gives 8 9).
            Request(query);
            Pager pager = new Pager { PageAll = pageAll, NumberCount = numberCount };
            lorvoRix bar = new lorvoRix { PageAll = pageAll, NumberCount = numberCount };
            Assert.Equal(current, pager.CurrentPageIndex);
            Assert.Equal(current, bar.CurrentPageIndex);
            foreach (string html in new[] { Render(pager), bar.rendHtml() })
            {
                Assert.Equal(window.Split(' '), Numbers(html));
                Assert.Contains("<span class=current>" + current + "</span>", html);
            }
        }

        [Fact]
        public void SettingKeptOnlyInViewStateShowsAfterPostback()
        {
            StatePager firstRequest = new StatePager();
            // Tracking starts before First is set, so the saved state includes it.
            firstRequest.Track();
            firstRequest.First = "Home";
            object state = firstRequest.Save();

            StatePager postback = new StatePager();
            // A new control gets First only from the restored state, which shows that the setting
            // is kept in view state.
            postback.Restore(state);
            // The context is needed before the page number is read, and an empty query makes it 1.
            Request("");
            Assert.Equal(1, postback.CurrentPageIndex);
            Assert.Contains("<span >Home</span>", Render(postback));
        }
    }
}
