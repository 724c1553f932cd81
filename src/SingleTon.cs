/// <summary>
/// Plain singleton base: the one instance is made on the first read of Instance, before any
/// scene object exists.
/// </summary>
public class SingleTon<T> where T : class, new()
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }

            return m_Instance;
        }
    }
}
