/*
 * Builds a navigation state from a path of menu indexes and a page index, then wraps it in a
 * ShowNavigationDocumentStateOC. The parameterless base constructor is used, so nothing is loaded
 * here: it reads the document the model already holds.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
  public class ShowNavigationDocumentStateIC : LoadDocumentIC
  {
  	public ShowNavigationDocumentStateIC() : base()
	{
	}
	
    public ShowNavigationDocumentStateIC(List<int> menuIndexes, int pageIndex = 0) : base()
    {
      this.menuIndexes = menuIndexes;
      this.pageIndex = pageIndex;
    }

    public List<int> menuIndexes { get; set;}
    public int pageIndex { get; set;}
    protected override List<OutputCommand> Execute(Model model)
    {
        // The model must be a NavigationModel; otherwise the cast gives null and the next line
        // throws a NullReferenceException.
        NavigationModel navigationModel = model as NavigationModel;
        NavigationDocument document = navigationModel.GetNavigationDocument();
        NavigationDocumentState state = document.BuilNewCurrentState(menuIndexes, pageIndex);
        return new List<OutputCommand>() { new ShowNavigationDocumentStateOC(state) };
    }
    
      
 }  
}
