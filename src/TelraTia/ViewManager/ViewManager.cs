// The framework's view namespace, named by VideoView; its classes (View, FlowManager) stand in the global namespace here.
namespace TelraTia.ViewManager
{
}
