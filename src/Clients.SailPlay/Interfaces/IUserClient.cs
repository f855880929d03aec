/*
 * Declares SailPlay's one user call, which sets a custom variable for a phone.
 */
namespace Clients.SailPlay.Interfaces
{
    public interface IUserClient
    {
        void AddCustomVar(string phone, string key, string value);
    }
}
