/// <summary>
/// One instance of a plain class, made on first use and reached as T.getInst, e.g.
/// CallNative.getInst.
/// </summary>
public class CkSingleton<T> where T : class, new()
{
    private static T _inst;

    public static T getInst
    {
        get
        {
            if (_inst == null)
                _inst = new T();
            return _inst;
        }
    }
}
