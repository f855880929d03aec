/*
 * Marks the start and end of a check-in by writing a custom variable for a user's phone through
 * the user client.
 */
namespace Plugin.SailPlay.App.Extensions
{
    using System;
    using System.Globalization;

    using Clients.SailPlay.Interfaces;

    public static class UserClientExtensions
    {
        private const string CheckinStartKey = "check-in start";

        public static void CheckinStart(this IUserClient userClient, string phone)
        {
            // The start time is stored in UTC with the round-trip "O" format under the invariant
            // culture. CheckinStop clears the same key by writing an empty string.
            userClient.AddCustomVar(phone, CheckinStartKey, DateTimeOffset.UtcNow.ToString("O", CultureInfo.InvariantCulture));
        }

        public static void CheckinStop(this IUserClient userClient, string phone)
        {
            userClient.AddCustomVar(phone, CheckinStartKey, string.Empty);
        }
    }
}
