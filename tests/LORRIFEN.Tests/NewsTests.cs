using LORRIFEN.Models;
using LORRIFEN.Services;

namespace LORRIFEN.Tests;

public class NewsTests
{
    [Fact]
    public void News_StickyHeaderThenNewest_AndArticle()
    {
        var news = App.SignIn("jane.driver", "Driver2026");
        var header = news.IndexOf("Welcome to the new app");
        // header > 0 rules out a match at the very start of the screen, and the sticky header must
        // come before every dated post.
        Assert.True(header > 0 && header < news.IndexOf("Holiday schedule"));
        Assert.True(news.IndexOf("Holiday schedule") < news.IndexOf("Winter driving talk"));

        var article = App.TapItem("Holiday schedule");
        Assert.Contains("=== Holiday schedule ===", article);
        Assert.Contains("By Rachel Wong", article);
        Assert.Contains("December 10, 2026", article);
        Assert.Contains("#company", article);
        App.Do("back");
        // A refresh that first fails and then succeeds must leave the list exactly as it was.
        Assert.Equal(news, App.RefreshAfterAnOutage());
    }

    [Fact]
    public void Tags_AfterAFailedFetch_StillShowOnArticles()
    {
        App.SignIn("jane.driver", "Driver2026");
        var tags = DependencyService.Get<IDataStore<NewsTag>>();
        // The tag fetch fails while offline, and the later refresh must still turn tag ids into
        // names so the article shows #company.
        App.Offline(() => Assert.ThrowsAny<Exception>(() => App.Phone.Get(() => tags.GetItemsAsync(true)).GetAwaiter().GetResult()));
        App.Do("refresh");
        Assert.Contains("#company", App.TapItem("Holiday schedule"));
    }

    [Fact]
    public void SafetyTalkAndSafetyNews_ShowOnlyTheirTag()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab Safety First");
        var talk = App.Tap("Safety Talk");
        Assert.Contains("Winter driving talk", talk);
        Assert.Contains("Pre-trip inspection talk", talk);
        Assert.DoesNotContain("Road closure update", talk);
        Assert.Equal(talk, App.RefreshAfterAnOutage());
        App.Do("back");
        var safetyNews = App.Tap("Safety News");
        Assert.Contains("New safety award", safetyNews);
        Assert.Contains("Road closure update", safetyNews);
        Assert.DoesNotContain("Winter driving talk", safetyNews);
        Assert.Equal(safetyNews, App.RefreshAfterAnOutage());
    }
}
