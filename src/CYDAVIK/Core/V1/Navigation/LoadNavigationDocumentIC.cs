/*
 * Non-history command that loads a NavigationDocument for the model. When no subfolder is given,
 * it uses Facade.currentFolderNameABtesting. NavigationDocumentLoader returns the file path
 * through ref, and that path and the document then go to the base helper that builds the output
 * commands.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
  public class LoadNavigationDocumentIC : LoadDocumentIC
  {
  	public LoadNavigationDocumentIC() : base()
	{
	}
	
   public LoadNavigationDocumentIC(DocumentFolderType type, string documentName) : base(type, documentName, typeof(NavigationDocument))
    {
    }
	public override bool IsCommandForHistory()
	{
	  return false;
	}
	
    protected override List<OutputCommand> Execute(Model model)
    {
      string path = null;
      // The default is written into the command's own field, so later runs of the same instance
      // keep that folder.
      if (subFoldertName == null || subFoldertName == string.Empty)
        subFoldertName = CYDAVIK.Core.V1.Frameworks.MonoMVC.Facade.currentFolderNameABtesting;
      NavigationDocument document = NavigationDocumentLoader.LoadNavigationDocumenInFolder(documentFolderType, model.GetType().Name, subFoldertName, documentName, ref path);
      return GenerateDefaultOutputCommandsForDocument(model, path, document);
    }
  }

}
