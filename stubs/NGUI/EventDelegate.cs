// Stand-in for NGUI's EventDelegate: a callback kept in the lists that tweens and the typewriter raise.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    // Runs every delegate of the list; a callback may change the list meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;

        List<EventDelegate> copy = new List<EventDelegate>(list);
        for (int i = 0; i < copy.Count; ++i)
        {
            copy[i].Execute();
        }
    }

    // Adds the callback unless the list already holds it.
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].mCallback == callback)
                return;
        }
        list.Add(new EventDelegate(callback));
    }
}
