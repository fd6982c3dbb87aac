/*
 * Sign-in choices as flags in one byte; SavePass shares KeepMe's bit.
 */
using System;

namespace RentaTec.DataLayer
{
    [Flags]
    public enum UserOption : byte
    {
        Nothing = 0,
        KeepMe = 1,
        RememberMe = 2,

        SavePass = KeepMe
    }
}
