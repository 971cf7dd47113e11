/*
 * Output command that carries a NavigationDocumentState in documentState; its Execute leaves the
 * view untouched and returns 0.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
  public class ShowNavigationDocumentStateOC : OutputCommand
  {
	public ShowNavigationDocumentStateOC() : base()
	{
	}
	
    public ShowNavigationDocumentStateOC(NavigationDocumentState documentState) : base()
    {
      this.documentState = documentState;
    }

     public NavigationDocumentState documentState {get;set;} 

    protected override float Execute(View view)
    {
        return 0f;
    }
  }
}
