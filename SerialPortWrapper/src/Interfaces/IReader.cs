/*
 * Reads a response from a connection of type T. The Maybe lets a read yield no response, and T is
 * contravariant.
 */
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using SerialPortWrapper.Response;

namespace SerialPortWrapper.Interfaces
{
    public interface IReader<in T> where T : class
    {
        Task<Maybe<ResponseBase>> ReadAsync(T connection, CancellationToken cancellationToken);
    }
}
