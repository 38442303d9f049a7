/*
 * Holds a null-to-new-instance helper and the post status enum.
 */
namespace SharedKernel.Global
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Never returns null: a null value is replaced by a fresh instance.
        /// </summary>
        public static T YesIf<T>(this T value) where T : class, new() => value ?? new T();
    }
}

namespace SharedKernel.Global.Enums
{
    public enum RequestStatusEnum { Pendding, Success }
}
