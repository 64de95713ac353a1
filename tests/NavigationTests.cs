/*
 * Checks that the five pages come in a fixed order with the first one current, and that the
 * change-page command makes a given page current.
 */
using System.Linq;
using EdgeProgrammerOne;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void PagesInButtonOrderAndChangePageSwitchesThem()
    {
        AppViewModel app = new AppViewModel();

        Assert.Equal(new[] { "Program", "Batch Program", "Check OTP Sync", "Device Info", "About" },
                     app.PageViewModels.Select(page => page.Name));
        Assert.Same(app.PageViewModels[0], app.CurrentPageViewModel);

        // Index 3 is "Device Info" in the order asserted above.
        PageViewModel deviceInfo = app.PageViewModels[3];
        Assert.True(app.ChangePageCommand.CanExecute(deviceInfo));
        app.ChangePageCommand.Execute(deviceInfo);
        Assert.Same(deviceInfo, app.CurrentPageViewModel);
        // A null page is refused rather than made current.
        Assert.False(app.ChangePageCommand.CanExecute(null));
    }
}
