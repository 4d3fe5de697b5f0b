// Stand-in for Mono.Android (Xamarin.Android): Android.Runtime interop types.
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Unlike Mono.Android, this interface declares no Handle property.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
