using System;

namespace RentaTec.DataLayer
{
    /// <summary>
    /// The extra locks of a message, stored as a byte and sent as its number.
    /// </summary>
    [Flags]
    public enum CryptoMode : byte
    {
        None = 0,
        UserProvidedPassword = 1,
        Location = 2,
        Draw = 4,
        LockPattern = 8,
        Face = 16,

        Encrypted = None,
        Password = UserProvidedPassword,
        Dot = LockPattern,
        Timer = LockPattern,
        Decrypted = Face
    }
}
