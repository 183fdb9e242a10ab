/*
 * Checks that the app starts on the welcome page, which is still the page on top, and that tapping
 * Get started leads to the connection choice.
 */
using BrilaRo.Views;
using ConsoleHost;

namespace BrilaRo.App.Tests;

[Collection(AppCollection.Name)]
public class StartTests(AppFixture app)
{
    [Fact]
    public void StartsOnTheWelcomePageWhoseStartButtonOpensTheConnectionChoice()
    {
        Assert.IsType<WelcomePage>(app.StartPage);
        Assert.Same(app.StartPage, ConsolePlatform.CurrentPage);

        var start = ConsolePlatform.Find("Get started");
        // The rendered screen is the failure message, so a missing button shows what was on screen
        // instead.
        Assert.True(start > 0, ConsolePlatform.Render());
        Assert.Null(ConsolePlatform.Tap(start));

        Assert.True(AppFixture.WaitFor(() => ConsolePlatform.CurrentPage is ConnectionSelectionPage), ConsolePlatform.Render());
    }
}
