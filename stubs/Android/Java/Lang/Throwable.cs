// Stand-in for Mono.Android (Xamarin.Android): Java.Lang.Throwable and the exception classes the code catches.
using Android.Runtime;

namespace Java.Lang
{
    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }

        public void Dispose()
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException()
        {
        }

        public RuntimeException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Security
{
    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message)
            : base(message)
        {
        }
    }

    public class NoSuchAlgorithmException : GeneralSecurityException
    {
        public NoSuchAlgorithmException(string message)
            : base(message)
        {
        }
    }
}
