/*
 * Describes a device connection that is configured, lists available ports, connects and
 * disconnects, and reads responses and writes commands. Each call is asynchronous and cancellable,
 * and reports its outcome as a Result or a Maybe rather than throwing.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using SerialPortWrapper.Response;

namespace SerialPortWrapper.Interfaces
{
    public interface ILink
    {
        void Configure(IConfiguration linkConfiguration);
        Task<Maybe<List<string>>> GetAvaliablePorts(CancellationToken cancellationToken);
        Task<Result> Connect(CancellationToken cancellationToken);
        Task<Result> Disconnect(CancellationToken cancellationToken);
        Task<Maybe<ResponseBase>> ReadAsync(CancellationToken cancellationToken);
        Task<Result> WriteAsync(ICommand command, CancellationToken cancellationToken);
    }
}
