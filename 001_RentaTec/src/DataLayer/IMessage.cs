namespace RentaTec.DataLayer
{
    public interface IMessage : IDatabase
    {
        string Box { get; }
        string Address { get; }
        string FileName { get; }
        long Time { get; }
    }
}
