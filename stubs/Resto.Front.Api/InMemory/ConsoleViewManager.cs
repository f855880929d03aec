// Stand-in for the iikoFront host: its dialogs and log on the console.
namespace Resto.Front.Api.InMemory
{
    using System;

    using Resto.Front.Api.UI;

    public class ConsoleViewManager : IViewManager
    {
        public bool ShowYesNoPopup(string title, string message)
        {
            Console.Write($"{title}. {message} (y/n): ");
            return Console.ReadLine()?.Trim() == "y";
        }

        public string ShowKeyboard(string name, string initialText, bool isMultiline, int maxLength, bool capitalize, bool isPassword)
        {
            Console.Write($"{name} [{initialText}]: ");
            var line = Console.ReadLine();
            return string.IsNullOrEmpty(line) ? null : line;
        }
    }

    public class ConsoleLog : ILog
    {
        public void InfoFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }
}
