// Stand-in for the FunctionalExtensions library's extension methods: the meaning each call site reads as.
using System;
using System.Threading.Tasks;
using log4net;

namespace FunctionalExtensions
{
    public static class ResultExtensions
    {
        public static Result<T> Ok<T>(this T value) => Result.Ok(value);
        public static Result<T> Fail<T>(this string error) => Result.Fail<T>(error);

        public static Result<T> ToResult<T>(this T value) where T : class =>
            value != null ? Result.Ok(value) : Result.Fail<T>(typeof(T).Name + " is null");

        public static Result<T> ToResult<T>(this Maybe<T> maybe, string error) =>
            maybe.HasValue ? Result.Ok(maybe.Value) : Result.Fail<T>(error);

        public static Result<T> ToResult<T>(this Result<T> result, string error) where T : class =>
            result.IsSuccess && result.Value == null ? Result.Fail<T>(error) : result;

        public static Result<T> Ensure<T>(this Result<T> result, Func<T, bool> predicate, string error)
        {
            if (result.IsFailure) return result;
            return predicate(result.Value) ? result : Result.Fail<T>(error);
        }

        public static Result<T> Ensure<T>(this Result<T> result, Func<T, bool> predicate, string error, ILog log)
        {
            if (result.IsFailure || predicate(result.Value)) return result;
            return Result.Fail<T>(error, log);
        }

        public static Result<K> OnSuccess<T, K>(this Result<T> result, Func<T, K> func) =>
            result.IsSuccess ? Result.Ok(func(result.Value)) : Result.Fail<K>(result.Error);

        public static Result<T> OnSuccess<T>(this Result<T> result, Action<T> action)
        {
            if (result.IsSuccess) action(result.Value);
            return result;
        }

        public static Result OnSuccess<T>(this Result<T> result, Func<T, Result> func) =>
            result.IsSuccess ? func(result.Value) : result;

        public static Result<K> OnSuccess<T, K>(this Result<T> result, Func<T, Result<K>> func) =>
            result.IsSuccess ? func(result.Value) : Result.Fail<K>(result.Error);

        public static Result<K> OnSuccess<K>(this Result result, Func<K> func) =>
            result.IsSuccess ? Result.Ok(func()) : Result.Fail<K>(result.Error);

        public static Result OnSuccess(this Result result, Func<Result> func) =>
            result.IsSuccess ? func() : result;

        public static async Task<Result> OnSuccess<T>(this Result<T> result, Func<T, Task<Result>> func) =>
            result.IsSuccess ? await func(result.Value) : result;

        public static async Task<Maybe<K>> OnSuccess<T, K>(this Result<T> result, Func<T, Task<Maybe<K>>> func) =>
            result.IsSuccess ? await func(result.Value) : default(Maybe<K>);

        public static async Task<Result> OnSuccess(this Task<Result> task, Func<Task<Result>> func)
        {
            var result = await task;
            return result.IsSuccess ? await func() : result;
        }

        /// <summary>On failure gives the function's result in place of this one.</summary>
        public static Result<T> OnFailure<T, R>(this Result<T> result, Func<R> func) where R : Result<T> =>
            result.IsFailure ? func() : result;

        /// <summary>Gives the value on success and the function's value on failure.</summary>
        public static T OnFailure<T>(this Result<T> result, Func<T> func) =>
            result.IsSuccess ? result.Value : func();

        public static Result<T> OnBoth<T>(this Result<T> result, Action action)
        {
            action();
            return result;
        }

        public static Result<T> OnBoth<T>(this Result<T> result, Action<T> action)
        {
            action(result.IsSuccess ? result.Value : default(T));
            return result;
        }

        /// <summary>Runs the branch that the predicate picks and keeps the value.</summary>
        public static Result<T> Conditional<T>(this Result<T> result, Func<T, bool> predicate, Action<T> branch, Action<T> elseBranch = null)
        {
            if (result.IsFailure) return result;
            if (predicate(result.Value)) branch(result.Value);
            else elseBranch?.Invoke(result.Value);
            return result;
        }

        /// <summary>Runs the branch that the predicate picks and keeps the value, or passes on the branch's failure.</summary>
        public static Result<T> Conditional<T>(this Result<T> result, Func<T, bool> predicate, Func<T, Result> branch, Func<T, Result> elseBranch = null)
        {
            if (result.IsFailure) return result;
            var chosen = predicate(result.Value) ? branch : elseBranch;
            var outcome = chosen?.Invoke(result.Value);
            return outcome == null || outcome.IsSuccess ? result : Result.Fail<T>(outcome.Error);
        }

        /// <summary>When the predicate holds, the branch's result replaces this one.</summary>
        public static Result<T> Conditional<T>(this Result<T> result, Func<bool> predicate, Func<T, Result<T>> branch) =>
            result.IsSuccess && predicate() ? branch(result.Value) : result;
    }
}
