// Stand-in for Java.Lang of Mono.Android.
namespace Java.Lang
{
    public class Object
    {
    }

    public interface ICharSequence
    {
    }
}

