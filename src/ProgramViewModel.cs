/*
 * Programming page model that supplies only the name shown for this page.
 */
namespace EdgeProgrammerOne 
{
    public class ProgramViewModel: ObservableObject, PageViewModel
    {        
        public string Name => "Program";        
        public ProgramViewModel()
        {
        }       
    }
}
