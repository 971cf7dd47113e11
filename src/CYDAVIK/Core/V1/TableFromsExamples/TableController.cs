/*
 * Button handlers that run ShowNextTableIC through the facade. Next passes false and previous
 * passes true.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using UnityEngine;

    public class TableController : BindedObject
    {
        public void HandleButtonNextClick()
        {
            Debug.Log("Handle next ");
            Facade.instance.Run(new ShowNextTableIC(false));
        }

        public void HandleButtonPrevClick()
        {
            Debug.Log("Handle prev");
            Facade.instance.Run(new ShowNextTableIC(true));
        }
    }
}
