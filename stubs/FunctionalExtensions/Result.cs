// Stand-in for the FunctionalExtensions library's Result types, written from their callers.
using log4net;

namespace FunctionalExtensions
{
    public class Result
    {
        protected Result(bool isSuccess, string error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; }
        public bool IsFailure => !IsSuccess;
        public string Error { get; }

        public static Result Ok() => new Result(true, null);
        public static Result<T> Ok<T>(T value) => new Result<T>(true, null, value);
        public static Result Fail(string error) => new Result(false, error);
        public static Result<T> Fail<T>(string error) => new Result<T>(false, error, default(T));

        public static Result Fail(string error, ILog log)
        {
            log.Error(error);
            return Fail(error);
        }

        public static Result<T> Fail<T>(string error, ILog log)
        {
            log.Error(error);
            return Fail<T>(error);
        }
    }

    public class Result<T> : Result
    {
        private readonly T _value;

        internal Result(bool isSuccess, string error, T value) : base(isSuccess, error)
        {
            _value = value;
        }

        public T Value => IsSuccess ? _value : throw new System.InvalidOperationException("No value for a failed result: " + Error);
    }
}
