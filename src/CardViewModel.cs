/*
 * Device-info page model whose only behavior is its display name.
 */
namespace EdgeProgrammerOne
{
    internal class CardViewModel: ObservableObject, PageViewModel
    {
        public string Name => "Device Info";
        public CardViewModel()
        {
        }        
    }
}
