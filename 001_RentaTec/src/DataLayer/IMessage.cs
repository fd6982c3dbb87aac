/*
 * Declares a stored message with read-only box, address, subject, text, file name and time.
 */
namespace RentaTec.DataLayer
{
    public interface IMessage : IDatabase
    {
        string Box { get; }
        string Address { get; }
        string Subject { get; }
        string Text { get; }
        string FileName { get; }
        long Time { get; }
    }
}
