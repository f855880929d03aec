/*
 * Turns a Guid into an int read from its first four bytes.
 */
namespace Clients.SailPlay.Extensions
{
    using System;

    public static class GuidExtensions
    {
        public static int ToInt32(this Guid guid) => BitConverter.ToInt32(guid.ToByteArray(), 0);
    }
}
