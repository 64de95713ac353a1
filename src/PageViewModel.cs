/*
 * Contract for page view models: each exposes a display name.
 */
namespace EdgeProgrammerOne
{
    public interface PageViewModel
    {
        string Name { get; }
    }
}
