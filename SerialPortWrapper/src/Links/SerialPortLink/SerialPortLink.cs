using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FunctionalExtensions;
using log4net;
using SerialPortWrapper.Interfaces;
using SerialPortWrapper.Response;

namespace SerialPortWrapper.Links.SerialPortLink
{
    public class SerialPortLink : ILink
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IReader<SerialPort> Reader => _configuration.Reader ?? new SerialPortDefaultReader();
        private IWriter<SerialPort> Writer => _configuration.Writer ?? new SerialPortDefaultWriter();

        private Result<SerialPort> _serialPort;
        private SerialPortLinkConfiguration _configuration;

        public SerialPortLink()
        {
            _serialPort = Result.Fail<SerialPort>("Not initialized");
        }

        public void Configure(IConfiguration linkConfiguration)
        {
            _configuration = linkConfiguration as SerialPortLinkConfiguration;
        }

        /// <summary>
        /// /Получить список доступных портов
        /// </summary>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Result содержащий список доступных портов для соединения</returns>
        public async Task<Maybe<List<string>>> GetAvaliablePorts(CancellationToken cancellationToken)
        {
            return await Task.Factory.StartNew(() =>
            {
                var portNames = SerialPort.GetPortNames();
                return portNames.Length > 0 ? portNames.ToList() : null;
            }, cancellationToken);
        }

        private Result<SerialPort> CreateSerialPort(SerialPortLinkConfiguration configuration)
        {
            var port = new SerialPort
            {
                PortName = configuration.SerialPortName,
                BaudRate = configuration.SerialPortBaudRate,
                Parity = configuration.SerialPortParity,
                StopBits = configuration.SerialPortStopBits,
                DtrEnable = configuration.SerialPortDtrEnable,
                RtsEnable = configuration.SerialPortRtsEnable,
                ReadTimeout = configuration.SerialPortReadTimeout,
                WriteTimeout = configuration.SerialPortWriteTimeout
            };

            return Result.Ok(port);
        }


        public async Task<Result> Connect(CancellationToken cancellationToken)
        {
            return await Task.Factory.StartNew(() =>
                _serialPort
                .OnFailure(() => _serialPort = CreateSerialPort(_configuration))
                .Ensure(port => port != null, "Serial port not configured")
                .Ensure(port => port.IsOpen == false, "Serial port already opened")
                .OnSuccess(port => ConnectInternal(port)), cancellationToken);
        }

        private Result ConnectInternal(SerialPort port)
        {
            try
            {
                port.Open();

                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat("Connected to : {0}", port.PortName);
                }

                return Result.Ok();
            }
            catch (Exception e)
            {
                return Result.Fail(e.Message, Log);
            }
        }

        public async Task<Result> Disconnect(CancellationToken cancellationToken)
        {
            return await Task.Factory.StartNew(() =>
                _serialPort
                         .Ensure(port => port != null, "Serial port not configured")
                         .Conditional(port => port.IsOpen, port => port.Close())
                         .OnSuccess(port => DisconnectInternal(port))
                         .OnSuccess(() => _serialPort = Result.Fail<SerialPort>("Not initialized")), cancellationToken);
        }

        private Result DisconnectInternal(SerialPort port)
        {
            port.Dispose();

            return Result.Ok();
        }


        /// <summary>
        /// Прочитать данные из соединения
        /// </summary>
        /// <returns>Класс, содержащий результат выполнения операции и прочитанные данные</returns>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Result содержащий результат выполнения и прочитанные данные</returns>
        public async Task<Maybe<ResponseBase>> ReadAsync(CancellationToken cancellationToken)
        {           
                return await _serialPort
                    .Conditional(port => port.IsOpen == false, port => ConnectInternal(port))
                    .OnSuccess(port => Reader.ReadAsync(port, cancellationToken));
        }

        /// <summary>
        /// Записать данные в соединение
        /// </summary>
        /// <param name="command">Команда принтеру, которую необходимо отправить</param>
        /// <param name="cancellationToken">Токен отмены</param>
        /// <returns>Task, содержащий Result - результат отправки данных</returns>
        public async Task<Result> WriteAsync(ICommand command, CancellationToken cancellationToken)
        {
            return await _serialPort
                .Conditional(port => port.IsOpen == false, port => ConnectInternal(port))
                .OnSuccess(port => Writer.WriteAsync(port, command, cancellationToken));
        }
    }
}
