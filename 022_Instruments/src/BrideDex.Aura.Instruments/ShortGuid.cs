/*
 * Wraps a Guid in a 22-character URL-safe text form, such as the session tokens sign-in hands out.
 */
using System;

namespace BrideDex.Aura.Instruments
{
    /// <summary>
    /// A Guid written in 22 URL-safe characters.
    /// </summary>
    public struct ShortGuid
    {
        public ShortGuid(Guid guid)
        {
            Guid = guid;
            // 16 bytes make 24 Base64 characters ending in ==, so taking 22 drops only that
            // padding.
            Value = Convert.ToBase64String(guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        public Guid Guid { get; }

        public string Value { get; }

        public static ShortGuid NewGuid() => new ShortGuid(Guid.NewGuid());

        public override string ToString() => Value;
    }
}
