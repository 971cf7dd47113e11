/*
 * The plain web-services controller that PersistentManager keeps for requests to a full URL: it
 * posts form fields and reads the JSON reply, with nothing added on top of the base controller.
 */
namespace CYDAVIK.WebServices.V1
{
    public class WebServicesController : BaseWebServicesController
    {
    }
}
