/*
 * Declares a stored record identified by a read-only integer id.
 */
namespace RentaTec.DataLayer
{
    public interface IDatabase
    {
        int Id { get; }
    }
}
