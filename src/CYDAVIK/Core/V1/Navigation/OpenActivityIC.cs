/*
 * Input command for opening an activity by id; its Execute returns null instead of a list of
 * output commands.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
  public class OpenActivityIC : InputCommand
  {
  	public OpenActivityIC()
	{
	}
	
    public OpenActivityIC(int activityId)
    {
 	
    }

    int activityId { get; set;}
   
    protected override List<OutputCommand> Execute(Model model)
    {
		return null;
    }
 }  
}
