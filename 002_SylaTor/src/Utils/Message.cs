/*
 * The protections a message can carry, as the CryptoMode flags of its Mode.
 */
using RentaTec.DataLayer;

namespace SylaTor.Utils
{
    public static class Message
    {
        public static class PasswordType
        {
            public const CryptoMode Password = CryptoMode.Password;
            public const CryptoMode Location = CryptoMode.Location;
            public const CryptoMode LockPattern = CryptoMode.LockPattern;
        }
    }
}
