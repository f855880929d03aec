// Stand-in for iikoFront's plug-in API (Resto.Front.Api): the dialogs this plug-in shows.
namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        bool ShowYesNoPopup(string title, string message);

        string ShowKeyboard(string name, string initialText, bool isMultiline, int maxLength, bool capitalize, bool isPassword);
    }
}
